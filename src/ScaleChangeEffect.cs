/*
 * Animates a target's local scale from a start value to an end value over a duration, in visible
 * steps rather than smoothly. Every 0.06 s it snaps to the interpolated scale for the time
 * elapsed. SetStart begins the effect. EffectFinish sets the exact end scale and fires the
 * one-shot finish callback, and Reset stops the effect without touching the scale.
 */
using UnityEngine;

public class ScaleChangeEffect : MonoBehaviour {
    public delegate void FinishEvent();
    public FinishEvent H_FinishEvent;

    private const float DEFAULT_SWITCH_TIME = 0.06f;
    private const float MINIMUM_SWITCH_TIME = 0.01f;

    [HideInInspector]
    public GameObject m_tObj;     //変化させるオブジェクト

    private bool m_ScaleChange = false;

    /// <summary>
    /// The initial 0.1 is replaced by 0.06 in SetStart.
    /// </summary>
    private float m_SwitchTime = 0.1f;              // サイズ切替の間隔
    private float m_SwitchTimeCnt = 0.0f;           // サイズ切替の経過時間
    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_MidstreamScale;

    private float m_ScaleRatio;                     // 差分
    private float m_ScaleDuration;                  // サイズ変更時間
    private float m_ScaleDurationCnt = 0.0f;        // サイズ変更時間
    
	// Update is called once per frame
	void Update () {
        if( m_ScaleChange == true )
        {
            // サイズ変更開始
            // 時間計測開始
            m_ScaleDurationCnt += Time.deltaTime;

            // 変更切替処理
            // モコモコバウンド部
            m_SwitchTimeCnt += Time.deltaTime;

            if (m_SwitchTimeCnt >= m_SwitchTime)
            {
                // モコモコバウンド部
                if (m_tObj.transform.localScale == m_MidstreamScale)
                {
                    // Example: a time of 1 gives a ratio of 1, so at 0.48 s elapsed the scale is
                    // 48% of the way from start to end.
                    m_tObj.transform.localScale = Vector3.Lerp(m_StartScale, m_EndScale, m_ScaleRatio * m_ScaleDurationCnt);
                    m_MidstreamScale = m_tObj.transform.localScale;
                }
               
                m_SwitchTimeCnt = 0.0f;
            }

             // サイズ変更終了
            if (m_ScaleDurationCnt >= m_ScaleDuration)
            {
                // Finishing depends only on elapsed time, so it can happen between steps.
                EffectFinish();
            }
        }
	}

    /// <summary>
    /// ゴリオ拡大縮小処理開始
    /// </summary>
    public void SetStart(GameObject target, Vector3 startScale, Vector3 changeScale, float time = 1)
    {
        if(null != target)
         {
            m_tObj = target;

            m_tObj.transform.localScale = startScale;
            m_StartScale = startScale;
            m_EndScale = changeScale;
            m_MidstreamScale = startScale;

            m_ScaleDuration = time;
            // A time of 0 gives an infinite ratio, and the effect finishes on the first Update.
            m_ScaleRatio = 1f / time;

            m_ScaleDurationCnt = 0.0f;

            // 変更切替処理
            m_SwitchTime = DEFAULT_SWITCH_TIME;
            
            m_SwitchTimeCnt = 0.0f;

            m_ScaleChange = true;
        }
    }

    public void EffectFinish()
    {
        m_ScaleChange = false;
        m_tObj.transform.localScale = m_EndScale;

        if (H_FinishEvent != null)
        {
            H_FinishEvent();
            // The handler is cleared after it is invoked, so it fires once. Any handler assigned
            // inside the callback is discarded.
            H_FinishEvent = null;
        }
    }

    public void Reset()
    {
        // The target keeps whatever scale it had reached.
        m_ScaleChange = false;
        H_FinishEvent = null;
    }
}
