/*
 * Plays scaffold contact effects chosen by ground type and by contact from below or above. The
 * inspector array m_Variations holds one prefab per ground and contact pair. Awake makes one
 * inactive clone of each, wrapped in a new Variation that copies the pair, and PlayEffect reuses
 * an inactive clone with the same pair or adds a new one. A pair with no configured entry falls
 * back to Rock with the same contact type. CheckLeftBehindCharacters resets clones at or below a
 * given height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScaffoldEffectManager : MonoBehaviour
{
    #region SerializeField

    //----------------------------------------
    // SerializeField

    /** エフェクト設定 */
    [SerializeField]
    private Variation[] m_Variations = null;

    /// <summary>
    /// Contact from below or from above; together with the ground type it is the key used to pick
    /// an effect.
    /// </summary>
    public enum ContactType
    {
        Lower,
        Upper
    }

    [Serializable]
    public class Variation
    {
        [SerializeField]
        private EffectController m_EffectController;
        [SerializeField]
        private StageScaffold.GroundTypes m_GroundType = StageScaffold.GroundTypes.Rock;
        [SerializeField]
        private ContactType m_ContactType;
        /// <summary>
        /// Set only for pooled copies in m_Particles; entries in m_Variations are only read as
        /// prefab sources.
        /// </summary>
        private GameObject m_GameObject;
        public EffectController EffectController
        {
            get { return m_EffectController; }
            set { m_EffectController = value; }
        }

        public StageScaffold.GroundTypes GroundType
        {
            get { return m_GroundType; }
            set { m_GroundType = value; }
        }

        public ContactType ContactType
        {
            get { return m_ContactType; }
            set { m_ContactType = value; }
        }

        public GameObject GameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        public void CheckLeftBehind(float height)
        {
            // Inclusive: an effect exactly at the height is also reset, which hides it and cancels
            // its scheduled calls.
            if (height >= m_EffectController.transform.position.y)
            {
                Reset();
            }
        }

        public void Reset()
        {
            m_EffectController.Reset();
        }
    }

    #endregion

    #region private object

    //----------------------------------------
    // オブジェクト

    /** 足場エフェクト */
    private List<Variation> m_Particles = null;

    #endregion

    // Use this for initialization
    void Awake()
    {
        m_Particles = new List<Variation>();

        EffectController particle = null;
        for (int index = 0; index < m_Variations.Length; index++)
        {
            // The inner loop runs once, so each configured pair starts with a single pooled clone.
            for (int i = 0; i < 1; i++)
            {
                Variation var = new Variation();
                particle = GameObject.Instantiate(m_Variations[index].EffectController) as EffectController;
                var.EffectController = particle;
                var.GameObject = var.EffectController.gameObject;
                var.GameObject.transform.parent = this.transform;
                // Clones start inactive because the pool treats an inactive GameObject as free.
                var.GameObject.SetActive(false);
                var.GroundType = m_Variations[index].GroundType;
                var.ContactType = m_Variations[index].ContactType;
                m_Particles.Add(var);
            }
        }
    }

    /// <summary>
    /// エフェクト開始
    /// </summary>
    /// <param name="playPos">エフェクト座標</param>
    /// <param name="dulation">演出時間</param>
    public void PlayEffect(Vector3 playPos, float dulation, StageScaffold.GroundTypes groundType, ContactType contactType)
    {
        EffectController tempEffectController = null;
        Variation variation = null;

        for (int index = 0; index < m_Variations.Length; index++)
        {
            if (m_Variations[index].GroundType == groundType && m_Variations[index].ContactType == contactType)
            {
                variation = m_Variations[index];
                break;
            }
        }

        // No configured entry for this pair: switch to Rock with the same contact type. An
        // unconfigured Ice with Upper then plays the Rock with Upper effect.
        if (variation == null)
        {
            groundType = StageScaffold.GroundTypes.Rock;
        }

        for (int i = 0; i < m_Particles.Count; i++)
        {
            // The first inactive pooled copy with the exact pair wins; active copies are still
            // running.
            if (m_Particles[i].GroundType == groundType && m_Particles[i].ContactType == contactType && false == m_Particles[i].GameObject.activeSelf)
            {
                tempEffectController = m_Particles[i].EffectController;
                break;
            }
        }

        if (null != tempEffectController)
        {
            tempEffectController.transform.position = playPos;
            tempEffectController.StartEffect(dulation);
            return;
        }

        // After the fallback, the lookup runs again with Rock to find the prefab for a new clone.
        if (variation == null)
        {
            for (int index = 0; index < m_Variations.Length; index++)
            {
                if (m_Variations[index].GroundType == groundType && m_Variations[index].ContactType == contactType)
                {
                    variation = m_Variations[index];
                    break;
                }
            }
        }

        // If Rock has no entry for this contact type either, nothing is played and the pool is
        // unchanged.
        if (variation != null)
        {
            // Every matching copy is busy: a new copy is built as in Awake and started at once,
            // growing that pair's pool by one.
            Variation var = new Variation();
            var item = GameObject.Instantiate(variation.EffectController) as EffectController;
            var.EffectController = item;
            var.GameObject = var.EffectController.gameObject;
            var.GameObject.transform.parent = this.transform;
            var.GameObject.SetActive(false);
            var.GroundType = variation.GroundType;
            var.ContactType = variation.ContactType;
            m_Particles.Add(var);
            tempEffectController = var.EffectController;
            tempEffectController.transform.position = playPos;
            tempEffectController.StartEffect(dulation);
        }
    }

    /// <summary>
    /// エフェクト初期化
    /// </summary>
    public void AllReset()
    {
        // Each copy's Reset cancels its scheduled calls and hides it, returning every copy to the
        // free state.
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Reset();
        }
    }

    /// <summary>
    /// 置いていかれたエフェクトの判定
    /// </summary>
    /// <param name="height">置いていかれたかどうかの高さ</param>
    public void CheckLeftBehindCharacters(float height)
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].CheckLeftBehind(height);
        }
    }
}
