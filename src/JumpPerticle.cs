/*
 * Wraps one ParticleSystem as a fixed 0.5 s burst. EffectOn plays it and marks it busy, and a
 * scheduled EffectStop halts it and marks it free again for JumpEffect's pools.
 */
using UnityEngine;

public class JumpPerticle : MonoBehaviour
{
    #region SerializeField

    //----------------------------------------
    // SerializeField

    /** 自分のパーティクル */
    [SerializeField]
    private ParticleSystem m_JumpParticle = null;

    #endregion

    #region private object

    /** 足場エフェクト */
    private bool m_IsOn = false;

    #endregion

    #region プロパティ

    public bool IsOn {
        get { return m_IsOn; }
    }

    #endregion

    // Use this for initialization
    void Awake()
    {
        // Stopped on Awake so new clones start idle and count as free.
        m_JumpParticle.Stop();
        m_IsOn = false;
    }

    /// <summary>
    /// エフェクト開始
    /// </summary>
    public void EffectOn()
    {
        m_IsOn = true;
        m_JumpParticle.Play();
        // A second EffectOn before the stop schedules another stop, but the first one still halts
        // the burst 0.5 s after the first call.
        Invoke("EffectStop", 0.5f);
    }

    /// <summary>
    /// エフェクト終了
    /// </summary>
    private void EffectStop()
    {
        m_JumpParticle.Stop();
        m_IsOn = false;
    }
}
