/*
 * Builds the page indicator for a paged scroll view: InitPaging clones m_PageingLabel once per
 * child of m_CenterOnChild, names the clones "Page1", "Page2" and so on, and lays them out in a
 * centred row. UpdatePage checks only the toggle at a given zero-based index, and
 * Paging_ValueChange turns a toggle's name back into that index and passes it, with the toggle's
 * value, to OnChangeToggleValue.
 */
using UnityEngine;

/// <summary>
///  ページング
/// </summary>
public class UIScrollViewPaging : MonoBehaviour
{
    public delegate void ChangeToggleValue(int index, bool value);

    /**************************************************************************
     * private serialized property
     *************************************************************************/
    [SerializeField] private GameObject m_PageingLabel = null;      // ページング表示の元オブジェクト
    [SerializeField] private UICenterOnChild m_CenterOnChild = null;                                                // 子要素にアタッチしているUICenterOnChild
    // private field
    private GameObject[]  m_PagingObjects = null;                  // ゲームオブジェクトの配列
    private ChangeToggleValue m_OnChangeToggleValue = null;         // 値の変更コールバック

    /// <summary>
    /// プロパティ--値の変更コールバック
    /// </summary>
    public ChangeToggleValue OnChangeToggleValue
    {
        get
        {
            return m_OnChangeToggleValue;
        }
        set
        {
            m_OnChangeToggleValue = value;
        }
    }
    /// <summary>
    /// 初期化
    /// </summary>
	void Start () 
    {
	
	}
	
    /// <summary>
    /// 毎フレーム処理
    /// </summary>
	void Update () 
    {
	
	}

    /// <summary>
    /// ページ数の初期化
    /// </summary>
    public void InitPaging()
    {
        // Each call instantiates a new set of clones; UpdatePage has no effect until this has run.
        if (m_CenterOnChild != null)
        {
            //ページングオブジェクトの配列を作る
            m_PagingObjects = new GameObject[m_CenterOnChild.transform.childCount];
            //ある程度場所合わせ
            float offset = (-30 * m_CenterOnChild.transform.childCount) / 2 + 15;

            for (int i = 0; i < m_CenterOnChild.transform.childCount; i++)
            {
                GameObject paging = Object.Instantiate(m_PageingLabel) as GameObject;
                
                // After parenting, the template's local height, depth, rotation and scale are
                // copied so each clone matches it relative to this object.
                paging.transform.parent = transform;
                paging.name = "Page" + (i+1);
                // Clones are activated even if the template itself is inactive.
                paging.SetActive(true);
                paging.transform.localPosition = new Vector3(offset + (30 * i), m_PageingLabel.transform.localPosition.y, m_PageingLabel.transform.localPosition.z);
                paging.transform.localRotation = m_PageingLabel.transform.localRotation;
                paging.transform.localScale = m_PageingLabel.transform.localScale;
                m_PagingObjects[i] = paging;
            }
            // 0番目のページングを表示する
            UpdatePage(0);
        }
    }

    /// <summary>
    /// ページングによって選択中のボタンを交代
    /// </summary>
    /// <param name="index">現在のインデックス</param>
    public void UpdatePage(int index)
    {
        //選択中のパネルのトグルにチェックを付ける
        if (m_PagingObjects != null && index >= 0 &&index < m_PagingObjects.Length)
        {
            for (int i = 0; i < m_PagingObjects.Length; i++)
            {
                
                // Each indicator's UIToggle is set, true only at index; clones without a UIToggle
                // are skipped.
                UIToggle toggle = m_PagingObjects[i].GetComponent<UIToggle>();

                if(toggle != null)
                {
                    if(i == index)
                    {
                        toggle.value = true;
                    }
                    else
                    {
                        toggle.value = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// トグルの値の変更
    /// </summary>
    /// <param name="toggle"></param>
    public void Paging_ValueChange(UIToggle toggle)
    {
        string str =  toggle.name;
        string s = str.Replace("Page", string.Empty);

        int n = 0;
        if(int.TryParse(s, out n))
        {
            // Names are one-based, so "Page2" becomes index 1; a name that does not parse is
            // ignored and no callback runs.
            n = n - 1;

            // コールバック呼出し.
            if (m_OnChangeToggleValue != null)
            {
                m_OnChangeToggleValue(n, toggle.value);
            }
        }
    }
}
