/*
 * Drives the player's power-up sequence as a small state machine. StartEffect plays a gather
 * effect and, 0.5 s later, passes the player to ScaleChangeEffect with PowerUpRunStart as the
 * finish handler. The run phase then counts down the accumulated duration in Update and fires the
 * run-end handler when it reaches zero. EndEffectStart hands the shrink to ScaleChangeEffect with
 * EndEffect as the finish handler, and EndEffect schedules Finish, which hides this object and
 * returns to End. A separate glitter path only switches the shining particles on and off.
 */
using UnityEngine;

public class PowerUpEffect : MonoBehaviour
{

    public delegate void FinishEvent();
    public FinishEvent H_RunStartEvent;
    public FinishEvent H_RunEndEvent;
    public FinishEvent H_FinishEvent;

    //----------------------------------------
    // SerializeField
    [SerializeField]
    private PlayerCharacter m_Player = null;
    [SerializeField]
    private ParticleSystem m_ShiningEffect = null;
    [SerializeField]
    private ScaleChangeEffect m_ScaleChangeEffect = null;
    [SerializeField]
    private FlashingEffect m_FlashingEffect = null;
    [SerializeField]
    private EffectController m_ForceGather = null;
    [SerializeField]
    private EffectController m_ForceDiffusing = null;

    //----------------------------------------
    // ステート

    private State m_CurrentState = State.End;

    //----------------------------------------
    // エフェクトタイム

    private float SMALLER_EFFECT_DURATION = 1.0f;	// 小さくなるエフェクト時間

    //----------------------------------------
    // プレイヤーデータ

    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_MidstreamScale;
    private float m_PowUpDulation;

    /// <summary>
    /// Order matters: StartEffect treats Smoler, Flash and End as states from which a new growth
    /// may start.
    /// </summary>
    enum State
    {
        Larger,	// 大きくなっている
        Run,	// パワーアップ時の走り
        Smoler,	// 小さくなっている
        Flash,	// 点滅
        End,	// 終了
    }

    // Use this for initialization
    void Awake()
    {
        if (null == m_ScaleChangeEffect)
        {
            m_ScaleChangeEffect = GetComponent<ScaleChangeEffect>();
        }
        if (null == m_FlashingEffect)
        {
            m_FlashingEffect = GetComponent<FlashingEffect>();
        }
    }

    void Start()
    {
        if (null == m_Player)
        {
            m_Player = GameManager.Instance.Player as PlayerCharacter;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only the run phase uses up time, measured with GameManager's DeltaTime rather than
        // Time.deltaTime.
        if (m_CurrentState == State.Run)
        {
            // A remainder of zero is left alone, so the run ends only through a countdown that
            // started above zero.
            if (0 < m_PowUpDulation)
            {
                m_PowUpDulation -= GameManager.Instance.DeltaTime;
                if (m_PowUpDulation <= 0)
                {
                    PowerRunTimeEnd();
                }
            }
        }
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="dulation">演出時間</param>
    public void StartEffect(float dulation)
    {
        // Durations under one second are raised to one, so 0.4 becomes 1.
        if (1 > dulation)
        {
            dulation = 1f;
        }
        // Growth restarts only from Smoler, Flash or End. During Larger or Run the call only adds
        // time below, so 2 s left plus 0.5 (raised to 1) gives 3 s.
        if ((int)State.Smoler <= (int)m_CurrentState)
        {
            gameObject.SetActive(true);
            m_ShiningEffect.enableEmission = false;
            m_ForceGather.StartEffect(1.5f);

            CancelInvoke();
            // CancelInvoke first drops a pending Finish or GiantStart, so a restart during
            // shrinking or fade-out is not followed by the object hiding.
            Invoke("GiantStart", 0.5f);
        }
        m_PowUpDulation += dulation;
    }

    /// <summary>
    /// 巨大化開始
    /// </summary>
    private void GiantStart()
    {
        m_CurrentState = State.Larger;
        m_ScaleChangeEffect.Reset();
        // The handler is replaced before SetStart, with the player's default scale, power-up scale
        // and 1.0 s as arguments.
        m_ScaleChangeEffect.H_FinishEvent = new ScaleChangeEffect.FinishEvent(PowerUpRunStart);
        m_ScaleChangeEffect.SetStart(m_Player.gameObject, m_Player.DefaultScale, m_Player.PowerUpModeScale, 1.0f);
    }

    private void PowerUpRunStart()
    {
        // H_RunStartEvent is called below without a null check, so it must be assigned before this
        // handler runs.
        m_CurrentState = State.Run;
        m_ShiningEffect.enableEmission = true;

        // 走り開始
        H_RunStartEvent();
    }

    /// <summary>
    /// パワーアップ時間終了
    /// </summary>
    private void PowerRunTimeEnd()
    {
        m_CurrentState = State.Smoler;
        // Zeroing the time means a later StartEffect counts only its own duration. H_RunEndEvent
        // is called below without a null check. Shrinking does not start here; it begins when
        // EndEffectStart is called.
        m_PowUpDulation = 0f;

        // 走り終了
        H_RunEndEvent();
    }

    public void EndEffectStart()
    {
        m_ForceDiffusing.StartEffect(1f);
        SmallerStart();
    }

    /// <summary>
    /// 縮小演出開始
    /// </summary>
    private void SmallerStart()
    {
        m_ScaleChangeEffect.H_FinishEvent = new ScaleChangeEffect.FinishEvent(EndEffect);
        m_ScaleChangeEffect.SetStart(m_Player.gameObject, m_Player.PowerUpModeScale, m_Player.DefaultScale, SMALLER_EFFECT_DURATION);
    }

    public void EndEffect()
    {
        m_Player.transform.localScale = m_Player.DefaultScale;
        m_ShiningEffect.enableEmission = false;
        // A pending GiantStart means StartEffect was called during shrinking. Finish is then left
        // unscheduled so the new growth is not hidden.
        if (!IsInvoking("GiantStart"))
        {
            CancelInvoke();
            Invoke("Finish", 1f);
        }

        // 終了通知
        if (H_FinishEvent != null)
        {
            // Not cleared after firing; Reset is what clears all three handlers.
            H_FinishEvent();
        }
    }

    private void Finish()
    {
        gameObject.SetActive(false);
        m_CurrentState = State.End;
        m_PowUpDulation = 0f;

    }

    /// <summary>
    /// 演出の初期化
    /// </summary>
    public void Reset()
    {
        m_PowUpDulation = 0f;
        m_CurrentState = State.End;
        H_RunStartEvent = null;
        H_RunEndEvent = null;
        H_FinishEvent = null;
        CancelInvoke();
        m_ForceGather.Reset();
        m_ForceDiffusing.Reset();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 多段ジャンプ時の演出
    /// </summary>
    /// <param name="time">特殊演出時間（1秒以上は補填する）</param>
    public void GlitterEffectStart(float time)
    {
        // Raised to at least 1 s. Shining lasts time plus 0.5 s, then fades 0.5 s before Finish:
        // 0.3 becomes 1, emission stops at 1.5 s and the object hides at 2.0 s.
        if (1 > time)
        {
            time = 1f;
        }

        gameObject.SetActive(true);
        m_ShiningEffect.enableEmission = true;

        // This also cancels any pending GiantStart or Finish from the power-up path.
        CancelInvoke();
        Invoke("GlitterEffectEnd", time + 0.5f);
    }

    public void GlitterEffectEnd()
    {
        m_ShiningEffect.enableEmission = false;
        CancelInvoke();
        Invoke("Finish", 0.5f);
    }
}
