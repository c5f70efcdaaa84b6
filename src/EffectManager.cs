/*
 * Keeps a growing pool of clones of one EffectController prefab, parented under this object. Awake
 * makes five clones. PlayEffect takes the first clone whose GameObject is inactive, or a new clone
 * when none is free, then moves it and starts it. Because a clone's own Finish hides it,
 * activeSelf is what marks it as free. The reset, height-cull and pause methods all walk the same
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
    #region SerializeField

    //----------------------------------------
    // SerializeField

    /** 自分のパーティクル */
    [SerializeField]
    private EffectController m_BaseParticle = null;

    #endregion

    #region private object

    private List<EffectController> m_Particles = null;

    #endregion

    // Use this for initialization
    void Awake()
    {
        m_Particles = new List<EffectController>();

        EffectController particle = null;
        for (int i = 0; i < 5; i++)
        {
            particle = GameObject.Instantiate(m_BaseParticle) as EffectController;
            particle.transform.parent = this.transform;
            m_Particles.Add(particle);
        }
    }

    /// <summary>
    /// エフェクト開始
    /// </summary>
    /// <param name="playPos">エフェクト座標</param>
    /// <param name="dulation">演出時間</param>
    public void PlayEffect(Vector3 playPos, float dulation)
    {
        var particle = GetParticle();
        particle.transform.position = playPos;
        particle.StartEffect(dulation);
    }

    /// <summary>
    /// 使用可能なパーティクル取得
    /// </summary>
    /// <returns>使用可能なパーティクル</returns>
    public EffectController GetParticle()
    {
        // Linear scan in creation order. The list never shrinks, so clones added during busy
        // moments stay available for reuse.
        for (int i = 0; i < m_Particles.Count; i++)
        {
            if (false == m_Particles[i].gameObject.activeSelf)
            {
                return m_Particles[i];
            }
        }

        // No inactive clone: the pool grows by one. The new clone copies the prefab's active state
        // and is started by the caller.
        EffectController result = GameObject.Instantiate(m_BaseParticle) as EffectController;
        result.transform.parent = this.transform;
        m_Particles.Add(result);
        return result;
    }

    /// <summary>
    /// エフェクト初期化
    /// </summary>
    public void AllReset()
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Reset();
        }
    }

    /// <summary>
    /// 置いていかれたエフェクトの判定
    /// </summary>
    /// <param name="hight">置いていかれたかどうかの高さ</param>
    public void CheckLeftBehindCharacters(float hight)
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            // Only active clones strictly below the height are hidden. Deactivation runs
            // EffectController.OnDisable, which cancels that clone's pending EndEffect and Finish.
            if (m_Particles[i].transform.position.y < hight && m_Particles[i].gameObject.activeSelf)
            {
                m_Particles[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnPause(bool isPouse)
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            // Inactive clones are skipped, so a clone hidden while paused is not touched when play
            // resumes.
            if (m_Particles[i].gameObject.activeSelf)
            {
                m_Particles[i].OnPause(isPouse);
            }
        }
    }
}
