/*
 * Runs one particle effect whose visibility is tied to its GameObject. StartEffect activates the
 * object, turns emission on and schedules EndEffect and Finish through Invoke, so emission stops
 * shortly before the object hides. Reset, Stop or deactivation end a run early, and OnDisable
 * cancels pending scheduled calls so an earlier run's calls do not fire after the object is
 * hidden.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    #region SerializeField

    //----------------------------------------
    // SerializeField

    /** 自分のパーティクル */
    [SerializeField]
    private ParticleSystem m_ParticleSystem = null;

    #endregion

    // Use this for initialization
    void Awake()
    {
        if (null == m_ParticleSystem)
        {
            m_ParticleSystem = GetComponent<ParticleSystem>();
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="dulation">演出時間</param>
    public void StartEffect(float dulation)
    {
        gameObject.SetActive(true);
        m_ParticleSystem.enableEmission = true;
        // Under 0.2 s nothing is scheduled, and the object stays active and emitting until Reset
        // or Stop. For 1.0 s, emission stops at 0.9 s and the object hides at 1.0 s, leaving 0.1 s
        // for live particles to fade.
        if (0.2f <= dulation)
        {
            CancelInvoke();
            Invoke("EndEffect", dulation - 0.1f);
            Invoke("Finish", dulation);
        }
    }

    private void EndEffect()
    {
        m_ParticleSystem.enableEmission = false;
    }

    void Finish()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// エフェクト止める
    /// </summary>
    public void Stop()
    {
        m_ParticleSystem.enableEmission = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 演出中かどうか
    /// </summary>
    public bool Displayed
    {
        // Reads emission, not activeSelf, so an object in the last 0.1 s of a run is still active
        // but reads false here.
        get { return m_ParticleSystem.enableEmission; }
        set { m_ParticleSystem.enableEmission = value; }
    }

    public void OnPause(bool isPause)
    {
        if (isPause)
        {
            m_ParticleSystem.Pause();
        }
        else
        {
            m_ParticleSystem.Play();
        }
    }
}
