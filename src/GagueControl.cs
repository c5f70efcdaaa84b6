/*
 * Drains a UISprite fill from 1 to 0 over m_UseTime seconds and exposes the time left, whether it
 * is running and whether it ran out. StartAnim, also called on enable when m_isAutoPlay is set,
 * records the start time, and Update then recomputes the fill each frame.
 */
using UnityEngine;

public class GagueControl : MonoBehaviour
{
    [SerializeField]
    UISprite m_Sprite;

    [SerializeField]
    bool m_isAutoPlay;

    [SerializeField]
    float m_UseTime;
    private float m_fStartTime;

    private bool m_isAnimationEnd;
    public bool IsAnimationEnd
    {
        get { return m_isAnimationEnd; }
    }

    private bool m_isPlaying;
    public bool IsPlaying
    {
        get { return m_isPlaying; }
    }

    private float m_fTimeLeft;
    public float TimeLeft
    {
        get { return m_fTimeLeft; }
    }

    void OnEnable()
    {
        m_Sprite.fillAmount = 1.0f;
        if (m_isAutoPlay)
        {
            StartAnim();
        }
        else
        {
            m_isPlaying = false;
            m_fStartTime = 0.0f;
            m_isAnimationEnd = false;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void ShowGague(bool show)
    {
        if (show)
        {
            if (m_Sprite.fillAmount != 1.0f)
            {
                m_Sprite.fillAmount = 1.0f;
            }
        }
        else
        {
            // Hides the gauge by emptying the fill only when it is full; a partly drained gauge is
            // left as it is.
            if (m_Sprite.fillAmount == 1.0f)
            {
                m_Sprite.fillAmount = 0.0f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isPlaying)
        {
            // Uses realtimeSinceStartup, so Time.timeScale does not slow the drain. With m_UseTime
            // 10 and 2.5 s used, the fill is 0.75 and TimeLeft is 7.5.
            float use = Time.realtimeSinceStartup - m_fStartTime;
            this.m_fTimeLeft = this.m_UseTime - use;
            if (this.m_fTimeLeft < 0.0f)
            {
                this.m_fTimeLeft = 0.0f;
            }

            if (use >= m_UseTime)
            {
                m_isPlaying = false;
                m_Sprite.fillAmount = 0;
                m_isAnimationEnd = true;
            }
            else
            {
                m_Sprite.fillAmount = 1.0f - (use / m_UseTime);
            }
        }
    }

    public void StartAnim()
    {
        this.ShowGague(true);
        this.m_fTimeLeft = this.m_UseTime;
        m_fStartTime = Time.realtimeSinceStartup;
        m_isPlaying = true;
        m_isAnimationEnd = false;
    }
}
