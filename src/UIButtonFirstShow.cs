/*
 * Shows a "new" mark on a button until it has been clicked once, keeping that state in PlayerPrefs
 * under m_SaveName as 0 (not yet) or 1 (clicked). Awake loads the value and subscribes OnClick to
 * the button; OnEnable and the first click both go through Setup, which may disable the button by
 * play mode, toggles the mark and writes the value back.
 */
using UnityEngine;

public class UIButtonFirstShow : MonoBehaviour
{
    /**************************************************************************
     * private serialized property
     *************************************************************************/
    [SerializeField]
    private PlayCounterManager.PlayMode m_UnlockMode = PlayCounterManager.PlayMode.Tutorial1;   // アンロックのゲームモード
    [SerializeField]
    private GameObject m_NewIcon = null;    // なんかマークの画像
    [SerializeField]
    private string m_SaveName = null;       // セーブ用の名前

    /**************************************************************************
     * private field
     *************************************************************************/
    private int m_iClick = 0;               // セーブ値
    private UIButton m_Button = null;       // ボタンのコンポーネント

    /**************************************************************************
     * MonoBehaviour method
     *************************************************************************/
    void Awake()
    {
        // セーブ名が空の場合削除しちゃう.
        if(string.IsNullOrEmpty(m_SaveName))
        {
            // Destroy is deferred until the end of the frame, so the rest of Awake still runs on
            // this component.
            Destroy(this);
        }
        // セーブの値の取得.
        m_iClick = PlayerPrefs.GetInt(m_SaveName, 0);

        // ボタンがあったらコールバックを登録
        m_Button = GetComponent<UIButton>();
        if (m_Button != null)
        {
            EventDelegate.Add(m_Button.onClick, OnClick);
        }
    }

    /// <summary>
    /// セットする
    /// </summary>
    void OnEnable()
    {
        Setup(true);
    }

    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="update"></param>
    public void Setup(bool update = true)
    {
        // OnClick passes false so the in-memory 1 is kept rather than replaced by the stored
        // value.
        if(update)
        {
            m_iClick = PlayerPrefs.GetInt(m_SaveName, 0);
        }


        // アンロックモードに比較して無効.
        if (StatusManager.Instance != null &&
            StatusManager.Instance.PlayCounterManager != null && 
            StatusManager.Instance.PlayCounterManager.LockPlayCounter == -1)
        {
            // Locking applies only when LockPlayCounter is -1: a mode earlier in the enum than
            // m_UnlockMode disables the button and resets the click to 0, which is then saved, so
            // the mark returns once the mode is unlocked.
            if(StatusManager.Instance.PlayCounterManager.Mode < m_UnlockMode)
            {
                m_iClick = 0;
                m_Button.enabled = false;
            }
            else
            {
                m_Button.enabled = true;
            }
        }

        // 新しマークのアイコンを表示トグル.
        if (m_NewIcon != null)
        {
            // 新しマークのアイコンを表示トグル.
            if (m_iClick == 0 && m_Button.enabled)
            {
                if (m_NewIcon.activeSelf == false)
                {
                    m_NewIcon.SetActive(true);
                }
            }
            else
            {
                if (m_NewIcon.activeSelf)
                {
                    m_NewIcon.SetActive(false);
                }
            }
        }

        // セーブ.
        PlayerPrefs.SetInt(m_SaveName, m_iClick);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// クリックされた
    /// </summary>
    public void OnClick()
    {
        // first click
        if(m_iClick == 0)
        {
            m_iClick = 1;
            Setup(false);
        }
    }
}
