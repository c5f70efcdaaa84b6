/*
 * Drives a tutorial caption box whose "Background" child opens and closes by scaling its height,
 * through a four-state machine advanced in Update. StartShow shows plain text, StartIconLabelShow
 * passes text and an icon to TutorialIconLabel, and ShowEnglishData shows one image from
 * m_EnglishDatas; each clears the other two kinds of content. Opening calls are accepted only
 * while hidden or closing and StopShow only while shown or opening, so a caption on screen must be
 * closed before another can open.
 */
using UnityEngine;

public class TutorialTelop : MonoBehaviour
{
    /**************************************************************************
     * private enum
     *************************************************************************/
    private enum Status
    {
        Hide,
        ShowAnim,
        HideAnim,
        Show,
    }

    /**************************************************************************
     * private serialized property
     *************************************************************************/
    [SerializeField]
    private UILabel m_Infomation = null;                                // テキスト
    [SerializeField]
    private float m_AnimTime           = 0.5f;                          // アニメーションの時間
    [SerializeField]
    private TutorialIconLabel m_IconLabel = null;                       // テキスト(アイコン付き).
    [SerializeField]
    private GameObject[] m_EnglishDatas = null;                         // 英語用の画像リスト.

    /**************************************************************************
     * private field
     *************************************************************************/
    private GameObject m_Background = null;                             // 背景画像
    /// <summary>
    /// Shared by both animations and reset to 0 whenever one starts, so switching from closing to
    /// opening restarts the timing.
    /// </summary>
    private float m_Time                = 0.0f;                         // 経過時間
    private Status m_Status             = Status.Hide;                  // 開始時のモード

    /**************************************************************************
     *MonoBehaviour method
     *************************************************************************/
    /// <summary>
    /// 開始時の処理の実行
    /// </summary>
    private void Start()
    {
        m_Status = Status.Hide;
        
        // 背景のオブジェクトを取得.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);

            if (child.name == "Background")
            {
                m_Background = child.gameObject;
            }
        }
    }

    /// <summary>
    /// 更新されたときの処理
    /// </summary>
    private void Update()
    {
        // Hide, and any unexpected value, keeps the background inactive every frame and Show keeps
        // it active; the animated states advance one step per frame.
        switch (m_Status)
        {
            default:
            case Status.Hide:
                {
                    ShowObject(m_Background, false);
                }
                break;

            case Status.Show:
                {
                    ShowObject(m_Background, true);
                }
                break;


            case Status.HideAnim:
                {
                    HideAnim();
                }
                break;
            case Status.ShowAnim:
                {
                    ShowAnim();
                }
                break;
        }
    }

    /// <summary>
    /// アニメーションで表示
    /// </summary>
    private void ShowAnim()
    {
        ShowObject(m_Background, true);

        // Opening eases in with the square of progress: with m_AnimTime 0.5 and 0.25 s elapsed,
        // rate is 0.5 and the height scale 0.25.
        m_Time += Time.deltaTime;
        if (m_Time < m_AnimTime)
        {
            float rate = m_Time / m_AnimTime;
            SetScaleY(rate * rate);
        }
        else
        {
            // Snapping to 1 avoids ending a frame short of full height.
            SetScaleY(1.0f);
            m_Time = 0.0f;
            if (m_Status == Status.ShowAnim)
            {
                m_Status = Status.Show;
            }
        }
    }
    /// <summary>
    /// アニメーションで隠す
    /// </summary>
    private void HideAnim()
    {
        ShowObject(m_Background, true);

        m_Time += Time.deltaTime;
        if (m_Time < m_AnimTime)
        {
            float rate = m_Time / m_AnimTime;
            // Closing is linear: 0.25 s into a 0.5 s close the height scale is 0.5. Once it
            // reaches 0 the state becomes Hide, and the next Update deactivates the background.
            SetScaleY(1.0f - rate);
        }
        else
        {
            SetScaleY(0.0f);
            m_Time = 0.0f;
            if (m_Status == Status.HideAnim)
            {
                m_Status = Status.Hide;
            }
        }
    }

    private void SetScaleY(float scale)
    {
        if (m_Background != null)
        {
            // X and Z are forced to 1, overwriting any other scale the background had.
            Vector3 vec = new Vector3(1.0f, scale, 1.0f);
            m_Background.transform.localScale = vec;
        }
    }
    private void ShowObject(GameObject go, bool show)
    {
        if (go != null && go.activeSelf != show)
        {
            go.SetActive(show);
        }
    }

    /// <summary>
    /// アイコンに文字表示
    /// </summary>
    /// <param name="text"></param>
    /// <param name="kind"></param>
    /// <param name="anim"></param>
    public void StartIconLabelShow(string text, TutorialIconLabel.IconKind kind, bool anim)
    {
        if (m_Status != Status.Hide && m_Status != Status.HideAnim)
            return;

        if(m_IconLabel != null)
        {
            m_IconLabel.ShowLabel(text, kind);
        }

        // Clearing the plain text leaves only the icon label visible.
        m_Infomation.text = string.Empty;
            
        for(int i = 0; i < m_EnglishDatas.Length; ++i)
        {
            ShowObject(m_EnglishDatas[i], false);
        }

        // アニメーションの場合.
        if (anim)
        {
            m_Time = 0.0f;
            m_Status = Status.ShowAnim;
        }
        else
        {
            // Without animation the height is set to 1 at once, since an earlier close leaves it
            // at 0.
            SetScaleY(1.0f);
            m_Status = Status.Show;
        }
    }

    /// <summary>
    /// 表示開始
    /// </summary>
    /// <param name="text"></param>
    /// <param name="anim"></param>
    public void StartShow(string text, bool anim)
    {
        if (m_Status != Status.Hide && m_Status != Status.HideAnim)
            return;

        m_Infomation.text = text;
        if (m_IconLabel != null)
        {
            m_IconLabel.Hide();
        }

        for (int i = 0; i < m_EnglishDatas.Length; ++i)
        {
            ShowObject(m_EnglishDatas[i], false);
        }

        // アニメーションの場合.
        if (anim)
        {
            m_Time = 0.0f;
            m_Status = Status.ShowAnim;
        }
        else
        {
            SetScaleY(1.0f);
            m_Status = Status.Show;
        }
    }

    /// <summary>
    /// 英語用の画像表示
    /// </summary>
    /// <param name="index"></param>
    public void ShowEnglishData(int index)
    {
        if (m_Status != Status.Hide && m_Status != Status.HideAnim)
            return;
        
        // An index outside the list, such as -1, hides every image; this path always opens with
        // the animation.
        for(int i = 0; i < m_EnglishDatas.Length; ++i)
        {
            if(i == index)
            {
                ShowObject(m_EnglishDatas[i], true);
            }
            else
            {
                ShowObject(m_EnglishDatas[i], false);
            }
        }
        
        m_Infomation.text = string.Empty;
        if (m_IconLabel != null)
        {
            m_IconLabel.Hide();
        }
        m_Time = 0.0f;
        m_Status = Status.ShowAnim;

    }

    /// <summary>
    /// 隠し始める
    /// </summary>
    /// <param name="anim"></param>
    public void StopShow(bool anim)
    {
        if(m_Status != Status.Show && m_Status != Status.ShowAnim)
            return;

        if (anim)
        {
            m_Time = 0.0f;
            m_Status = Status.HideAnim;
        }
        else
        {
            // An immediate hide leaves the height scale as it is; the next opening sets it again.
            ShowObject(m_Background, false);
            m_Status = Status.Hide;
        }
    }
}
