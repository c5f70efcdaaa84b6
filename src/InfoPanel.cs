/*
 * Presents one of two views, play-info or continue, with an entrance animation while a lock
 * collider blocks input. Show stores the requested InfoKind in m_Kind, switches the view objects
 * and restarts the matching coroutine. HideInfoPanel later reads m_Kind to choose which
 * StatusManager flag to set, deactivates the panel and re-activates the lock collider. For the
 * continue view, Update waits for the "GameOver" clip to stop and then starts "GameResult".
 */
using UnityEngine;
using System.Collections;

public class InfoPanel : MonoBehaviour
{
    /**************************************************************************
     * public enum
     *************************************************************************/
    public enum InfoKind
    {
        None,
        PlayInfo,
        Continue,
    }

    /**************************************************************************
     * private serialized property
     *************************************************************************/
    [SerializeField] 
    private GameObject m_PlayInfo = null;
    [SerializeField]
    private GameObject m_PlayerInfoFront = null;
    [SerializeField]
    private GameObject m_ContinueInfo = null;
    [SerializeField]
    private Vector3 m_ContinueStartPos = new Vector3(225.0f, -359.0f, -0.5f);
    [SerializeField] 
    private UISprite m_FadeInPanel = null;      // フェードイン用のパネル
    [SerializeField] 
    private GameObject m_LockCollider = null;
    [SerializeField]
    private GameObject m_ContinueGorio = null;  // 継続時のゴリオ.

    /**************************************************************************
     * private field
     *************************************************************************/
    InfoPanel.InfoKind m_Kind = InfoKind.None;
    /// <summary>
    /// Set by Show(Continue) and cleared once "GameResult" has started or the panel is hidden, so
    /// that clip plays at most once per showing.
    /// </summary>
    private bool m_isContinueSoundMonitor = false;  // 継続時の演出のサウンドモニター.

    // Use this for initialization
	void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update()
    {
        if(m_isContinueSoundMonitor)
        {
            if(m_Kind == InfoKind.Continue)
            {
                // Polled every frame, so "GameResult" begins on the first frame after "GameOver"
                // is no longer playing.
                if (!GameManager.Instance.AudioManager.IsPlayAudio("GameOver"))
                {
                    m_isContinueSoundMonitor = false;
                    GameManager.Instance.AudioManager.PlayAudio("GameResult");
                }
            }
        }
	}

    /// <summary>
    /// Returns true for Continue and PlayInfo, including when the play-info view was already
    /// dismissed and nothing changes, and false for any other kind.
    /// </summary>
    public bool Show(InfoKind kind)
    {
        m_Kind = kind;

        if (m_Kind == InfoKind.Continue)
        {
            if(m_PlayInfo.activeSelf)
            {
                m_PlayInfo.SetActive(false);
            }
            if (!m_ContinueInfo.activeSelf)
            {
                m_ContinueInfo.SetActive(true);
            }
            m_isContinueSoundMonitor = true;

            // Stopping by name first makes a repeated Show restart the animation instead of
            // running two coroutines that both write the alpha; the panel's GameObject must be
            // active for StartCoroutine to work.
            StopCoroutine("_ShowContinueInfoPanel");
            StartCoroutine("_ShowContinueInfoPanel");

            return true;
        }
        else if(m_Kind == InfoKind.PlayInfo)
        {
            // HideInfoPanel sets this flag, so once the play-info view has been closed, later
            // requests skip the objects and the animation.
            if(StatusManager.Instance.IsShowPlayInfoPanel == false)
            {
                if (!m_PlayInfo.activeSelf)
                {
                    m_PlayInfo.SetActive(true);
                }
                if (m_ContinueInfo.activeSelf)
                {
                    m_ContinueInfo.SetActive(false);
                }

                // 開始演出のコルーチンをスタート.
                StopCoroutine("_ShowInfoPanel");
                StartCoroutine("_ShowInfoPanel");
                return true;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fades the whole UIPanel from alpha 0 to 1 over 0.5 s, then shows the character and slides it
    /// in over 0.2 s; realtimeSinceStartup keeps both timings independent of Time.timeScale.
    /// </summary>
    IEnumerator _ShowContinueInfoPanel()
    {
        if(m_LockCollider.activeSelf == false)
        {
            m_LockCollider.SetActive(true);
        }
        float st = Time.realtimeSinceStartup;
        float wTime = 0.5f;

        GetComponent<UIPanel>().alpha = 0.0f;
        m_ContinueGorio.SetActive(false);

        Vector3 pos = m_ContinueGorio.transform.localPosition;

        while(true)
        {
            if((Time.realtimeSinceStartup - st) > wTime)
            {
                break;
            }

            // For example, 0.2 s after the start f = 0.2 / 0.5 = 0.4, so the panel alpha is 0.4.
            float f = (Time.realtimeSinceStartup - st) / wTime;
            if(f > 1.0f)
                f = 1.0f;

            GetComponent<UIPanel>().alpha = f;

            yield return null;
        }
        // The exit test runs before the alpha is written, so the loop can end short of 1; this
        // sets the final value.
        GetComponent<UIPanel>().alpha = 1.0f;
        yield return null;
        m_ContinueGorio.SetActive(true);

        st = Time.realtimeSinceStartup;
        wTime = 0.2f;
        while (true)
        {
            // Here the position is written before the exit test, so the last frame has f clamped
            // to 1 and places the character exactly at pos.
            float f = (Time.realtimeSinceStartup - st) / wTime;
            if (f > 1.0f)
                f = 1.0f;

            // Vector3.Slerp interpolates direction and length about the origin, so the path is an
            // arc rather than a straight line.
            m_ContinueGorio.transform.localPosition = Vector3.Slerp(m_ContinueStartPos, pos, f);

            if ((Time.realtimeSinceStartup - st) > wTime)
            {
                break;
            }

            yield return null;
        }

        if(m_LockCollider.activeSelf == true)
        {
            m_LockCollider.SetActive(false);
        }
    }

    /// <summary>
    /// Holds the fade sprite opaque for 0.5 s of scaled time, then lowers its alpha to 0 over 0.5 s
    /// of real time and finally shows the front object.
    /// </summary>
    IEnumerator _ShowInfoPanel()
    {
        if (m_LockCollider.activeSelf == false)
        {
            m_LockCollider.SetActive(true);
        }
        m_FadeInPanel.gameObject.SetActive(true);
        m_FadeInPanel.alpha = 1.0f;

        yield return new WaitForSeconds(0.5f);

        float st = Time.realtimeSinceStartup;
        float wTime = 0.5f;
        
        // フェードの動き
        while(true)
        {
            if ((Time.realtimeSinceStartup - st) > wTime)
            {
                break;
            }
            
            float f = (Time.realtimeSinceStartup - st) / wTime;
            if(f > 1.0f)
            {
                f = 1.0f;
            }

            // At 0.1 s, f = 0.2 and the sprite alpha is 0.8.
            m_FadeInPanel.alpha = 1.0f - f;

            yield return null;
        }

        m_FadeInPanel.alpha = 0.0f;
        m_PlayerInfoFront.gameObject.SetActive(true);

        if (m_LockCollider.activeSelf == true)
        {
            m_LockCollider.SetActive(false);
        }
    }
    /// <summary>
    /// パネル閉じる
    /// </summary>
    public void HideInfoPanel()
    {
        // Deactivating the GameObject also stops any coroutine still running on this component, so
        // an unfinished entrance ends here; the lock collider is left active afterwards.
        if (m_Kind == InfoKind.Continue)
        {
            StatusManager.Instance.IsShowContinue = true;

            this.gameObject.SetActive(false);

            // ゲームステータス変更
            GameManager.Instance.SetStatus(GameManager.GameStatus.Continue);

            if (m_LockCollider.activeSelf == false)
            {
                m_LockCollider.SetActive(true);
            }

            // Resetting m_Kind makes a second call, such as a double tap, do nothing.
            m_Kind = InfoKind.None;
            m_isContinueSoundMonitor = false;
        }
        else if(m_Kind == InfoKind.PlayInfo)
        {
            StatusManager.Instance.IsShowPlayInfoPanel = true;
            m_PlayerInfoFront.gameObject.SetActive(false);
            this.gameObject.SetActive(false);

            if (m_LockCollider.activeSelf == false)
            {
                m_LockCollider.SetActive(true);
            }

            m_Kind = InfoKind.None;
            m_isContinueSoundMonitor = false;
        }
    }

    #region ボタン用
    /// <summary>
    /// Both buttons end in HideInfoPanel, which acts on m_Kind rather than on which button was
    /// pressed.
    /// </summary>
    public void OnClickPlayInfoButton()
    {
        HideInfoPanel();
    }
    public void OnClickContinueInfoButton()
    {
        HideInfoPanel();
    }
    #endregion
}
