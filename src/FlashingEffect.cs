/*
 * Blinks a set of GameObjects by flipping each one's active state at a fixed interval from Update
 * while the component is enabled. SetStart supplies the targets and timings and enables the
 * component. When the total time has passed, or only through an explicit Finish call when the time
 * is negative, Finish disables the component, makes every target active again and fires the finish
 * handler once.
 */
using UnityEngine;

public class FlashingEffect : MonoBehaviour
{
    public delegate void FinishEvent();

    /// <summary>
    /// Cleared after it fires, so a handler must be assigned again for each run.
    /// </summary>
    public FinishEvent H_FinishEvent;

    private GameObject[] m_FlashTarget = null;
    private float m_FlashTime = 0;
    private float m_FlashTimeCnt = 0;
    private float m_SwitchTime = 0;
    private float m_SwitchTimeCnt = 0;
    private bool m_Start = false;
    private bool m_loop = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (false == m_Start)
        {
            return;
        }

        m_FlashTimeCnt += Time.deltaTime;
        m_SwitchTimeCnt += Time.deltaTime;
        // The counter restarts at zero instead of subtracting the interval, so leftover frame time
        // is dropped. With 0.1 s switches and 1.0 s total this gives about ten toggles, fewer on
        // long frames.
        if (m_SwitchTimeCnt >= m_SwitchTime)
        {
            for (int i = 0; i < m_FlashTarget.Length; i++)
            {
                // Each target flips on its own, so targets that started in different states stay
                // out of step.
                m_FlashTarget[i].SetActive(!m_FlashTarget[i].activeSelf);
            }
            m_SwitchTimeCnt = 0;
        }

        // Finish restores every target to active, whatever the last toggle left it in.
        if (m_FlashTimeCnt >= m_FlashTime && !m_loop)
        {
            Finish();
        }
    }

    /// <summary>
    /// 開始
    /// </summary>
    /// <param name="target">対象のゲームオブジェクト</param>
    /// <param name="flashTime">演出時間</param>
    /// <param name="switchTime">切り替え時間</param>
    public void SetStart(GameObject[] target, float flashTime = 1.0f, float switchTime = 0.1f)
    {
        m_FlashTarget = target;
        // A negative total time means loop. m_loop is cleared only by Reset, which runs inside
        // Finish.
        if (flashTime < 0)
        {
            m_loop = true;
        }
        m_FlashTime = flashTime;
        m_SwitchTime = switchTime;
        m_FlashTimeCnt = 0;
        m_SwitchTimeCnt = 0;
        m_Start = true;
        this.enabled = true;
    }

    public void Finish()
    {
        Reset();
        // 演出終了
        for (int i = 0; i < m_FlashTarget.Length; i++)
        {
            m_FlashTarget[i].SetActive(true);
        }

        // 終了通知
        if (H_FinishEvent != null)
        {
            H_FinishEvent();
            H_FinishEvent = null;
        }
    }

    private void Reset()
    {
        this.enabled = false;
        m_Start = false;
        m_loop = false;
    }

    /// <summary>
    /// ゲームオブジェクトを探索
    /// </summary>
    /// <param name="tObj">対象のゲームオブジェクト</param>
    /// <param name="path">パス</param>
    /// <returns>見つけたゲームオブジェクト</returns>
    public GameObject FindChildObj(GameObject tObj, string path)
    {
        GameObject childObj = null;
        // FindChild accepts a slash-separated path below tObj. If nothing matches, childObj stays
        // null and null is returned.
        Transform trans = tObj.transform.FindChild(path);
        if (null != trans)
        {
            childObj = trans.gameObject;
        }
        return childObj;
    }
}
