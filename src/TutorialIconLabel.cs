/*
 * Shows a tutorial text next to at most one of three icon objects. Start finds the icons among the
 * direct children by name and hides them; ShowLabel then sets the text and turns on the icon
 * chosen by IconKind, while Hide turns the label and every icon off.
 */
using UnityEngine;

public class TutorialIconLabel : MonoBehaviour
{
    /**************************************************************************
     * public enum
     *************************************************************************/
    public enum IconKind
    {
        None,
        BatchyIcon,
        Batchy,
        Banana,
    }

    /**************************************************************************
     * private field
     *************************************************************************/
    [SerializeField]
    private UILabel m_Label = null;                     // テキスト.
    private IconKind m_Kind = IconKind.None;            // アイコンの種類.
    private GameObject m_BananaObject = null;           // バナナオブジェクト.
    private GameObject m_BatchyIconObject = null;       // バッチーアイコンオブジェクト.
    private GameObject m_BatchyObject = null;           // バッチーオブジェクト.

    /**************************************************************************
     * MonoBehaviour method
     *************************************************************************/
    /// <summary>
    /// 開始
    /// </summary>
    private void Start()
    {
        // アイコン表示用のオブジェクトを取得.
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Children named "Banana", "Icon" and "Bat" fill the banana, batchy-icon and batchy
            // fields; a missing child leaves its field null, which ShowObject ignores.
            Transform child = transform.GetChild(i);

            if (child.name == "Banana")
            {
                m_BananaObject = child.gameObject;
                ShowObject(child.gameObject, false);
            }
            else if(child.name == "Icon")
            {
                m_BatchyIconObject = child.gameObject;
                ShowObject(child.gameObject, false);
            }
            else if(child.name == "Bat")
            {
                m_BatchyObject = child.gameObject;
                ShowObject(child.gameObject, false);
            }
        }
    }
    
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {

    }
    /// <summary>
    /// Accepts null and calls SetActive only when the state actually changes.
    /// </summary>
    private void ShowObject(GameObject go, bool show)
    {
        if(go != null && go.activeSelf != show)
        {
            go.SetActive(show);
        }
    }

    /// <summary>
    /// ラベルを表示開始
    /// </summary>
    /// <param name="text"></param>
    public void ShowLabel(string text, IconKind kind)
    {
        // If this runs before Start has found the children, the icon fields are still null and
        // only the text changes.
        if (m_Label != null)
        {
            ShowObject(m_Label.gameObject, true);
            m_Label.text = text;
        }

        // Banana, BatchyIcon and Batchy each show exactly one icon, for example Batchy turns on
        // only the "Bat" child; None or any other value hides all three while the text stays
        // visible.
        if(kind == IconKind.Banana)
        {
            ShowObject(m_BananaObject, true);
            ShowObject(m_BatchyIconObject, false);
            ShowObject(m_BatchyObject, false);
        }
        else if(kind == IconKind.BatchyIcon)
        {
            ShowObject(m_BananaObject, false);
            ShowObject(m_BatchyIconObject, true);
            ShowObject(m_BatchyObject, false);
        }
        else if(kind == IconKind.Batchy)
        {
            ShowObject(m_BananaObject, false);
            ShowObject(m_BatchyIconObject, false);
            ShowObject(m_BatchyObject, true);
        }
        else
        {
            ShowObject(m_BananaObject, false);
            ShowObject(m_BatchyIconObject, false);
            ShowObject(m_BatchyObject, false);
        }
    }

    public void Hide()
    {
        ShowObject(m_Label.gameObject, false);
        ShowObject(m_BananaObject, false);
        ShowObject(m_BatchyIconObject, false);
        ShowObject(m_BatchyObject, false);
    }
}
