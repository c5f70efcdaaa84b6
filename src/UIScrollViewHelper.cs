/*
 * Keeps a paged NGUI scroll view, its page indicator and its back/next buttons in step. The
 * current page is m_iIndex, a zero-based position among the children of m_CenterOnChild's
 * transform; button clicks and Index move there with the centring animation, SetPosition jumps
 * directly, and Update reads back a page reached by dragging from the centred object's name. Each
 * page change enables colliders on the current page only and updates the paging toggles, and
 * Update shows Back except on the first page and Next except on the last.
 */
using UnityEngine;

/// <summary>
/// Scroll View Helper
/// </summary>
public class UIScrollViewHelper : MonoBehaviour
{
    /**************************************************************************
     * private serialized property
     *************************************************************************/
    [SerializeField]
    private UIPanel m_ClipPanel = null;               // クリップに使われるパネル
    [SerializeField]
    private UIScrollView m_ScrollView = null;         // スクロールビュー
    [SerializeField]
    private UICenterOnChild m_CenterOnChild = null;   // センターの制御
    [SerializeField] 
    private UIScrollViewPaging m_Paging = null;        // ページング
    [SerializeField] 
    private UIButton m_BackButton = null;             // <ボタン
    [SerializeField] 
    private UIButton m_NextButton = null;             // >ボタン

    /**************************************************************************
     * private field
     *************************************************************************/
    private int m_iIndex = 0;                         // インデックス

    /// <summary>
    /// プロパティ--インデックス
    /// </summary>
    public int Index
    {
        get
        {
            return m_iIndex;
        }
        set
        {
            // Ignores the current value and anything out of range: with three pages, Index = 3 or
            // -1 changes nothing.
            if (m_iIndex != value && value >= 0 && value < m_CenterOnChild.transform.childCount)
            {
                m_iIndex = value;
                MoveContent(m_iIndex);
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // ページングのコールバック登録
        m_Paging.OnChangeToggleValue = Paging_OnChageValue;
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
        // スクロールによってインデックスが変わった
        if (m_CenterOnChild.centeredObject != null && m_CenterOnChild.centeredObject.name != "Page" + (m_iIndex + 1))
        {
            int nIndex = 0;
            // A name without a number after removing "Page" fails TryParse and is ignored.
            if (int.TryParse(m_CenterOnChild.centeredObject.name.Replace("Page", string.Empty), out nIndex))
            {
                m_iIndex = nIndex - 1;
                for (int i = 0; i < m_CenterOnChild.transform.childCount; ++i)
                {
                    Transform trans = m_CenterOnChild.transform.GetChild(i);

                    if (i == m_iIndex)
                    {
                        SetColiderEnabled(trans, true);
                    }
                    else
                    {
                        SetColiderEnabled(trans, false);
                    }
                }

                m_Paging.UpdatePage(m_iIndex);
            }
        }


        // ボタンの表示.
        if (m_iIndex == 0)
        {
            if (m_NextButton.gameObject.activeSelf != true)
            {
                m_NextButton.gameObject.SetActive(true);
            }
            if (m_BackButton.gameObject.activeSelf == true)
            {
                m_BackButton.gameObject.SetActive(false);
            }
        }
        else if (m_iIndex == m_CenterOnChild.transform.childCount - 1)
        {
            if (m_NextButton.gameObject.activeSelf == true)
            {
                m_NextButton.gameObject.SetActive(false);
            }
            if (m_BackButton.gameObject.activeSelf != true)
            {
                m_BackButton.gameObject.SetActive(true);
            }
        }
        else
        {
            if (m_NextButton.gameObject.activeSelf != true)
            {
                m_NextButton.gameObject.SetActive(true);
            }
            if (m_BackButton.gameObject.activeSelf != true)
            {
                m_BackButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ポジションをリセットする
    /// </summary>
    public void ResetPosition()
    {
        SetPosition(0);
    }
    /// <summary>
    /// 指定したポジションにスクロールビューの位置を移動させる
    /// </summary>
    /// <param name="index"></param>
    public void SetPosition(int index)
    {
        if (index >= 0 && index < m_CenterOnChild.transform.childCount && m_ScrollView.panel != null)
        {
            // Corners 0 and 2 are opposite corners of the panel, so their midpoint is the centre
            // of the visible area.
            Vector3[] worldCorners = m_ScrollView.panel.worldCorners;
            Vector3 worldCenter = (worldCorners[2] + worldCorners[0]) * 0.5f;
            Transform currentOnTransform = m_CenterOnChild.transform.GetChild(index);
            Transform panelTransform = m_ScrollView.panel.cachedTransform;
            Vector3 localCurrent = panelTransform.InverseTransformPoint(currentOnTransform.position);
            Vector3 localCenter = panelTransform.InverseTransformPoint(worldCenter);
            // Moving the panel by -offset while adding offset to clipOffset shifts the content
            // without moving the clipped window; a page 600 units right of centre moves the panel
            // by -600 and the clip offset by +600.
            Vector3 offset = localCurrent - localCenter;
            panelTransform.localPosition -= offset;
            Vector4 clipOffset = m_ScrollView.panel.clipOffset;
            clipOffset.x += offset.x;
            clipOffset.y += offset.y;
            m_ScrollView.panel.clipOffset = clipOffset;

            // Unlike MoveContent, this method stores the index itself.
            m_iIndex = index;
            m_Paging.UpdatePage(index);
            for (int i = 0; i < m_CenterOnChild.transform.childCount; ++i)
            {
                Transform trans = m_CenterOnChild.transform.GetChild(i);

                if (i == index)
                {
                    SetColiderEnabled(trans, true);
                }
                else
                {
                    SetColiderEnabled(trans, false);
                }
            }
        }
    }

    #region ボタン用コールバック
    // >ボタンのクリック
    public void NextScrollButton_OnClick()
    {
        // Stops at the last page; m_iIndex is advanced here because MoveContent does not store it.
        if (m_iIndex + 1 < m_CenterOnChild.transform.childCount)
        {
            m_iIndex += 1;
            MoveContent(m_iIndex);
        }
    }
    // <ボタンのクリック
    public void BackScrollButton_OnClick()
    {
        if (m_iIndex > 0)
        {
            m_iIndex -= 1;
            MoveContent(m_iIndex);
        }
    }
    /// <summary>
    /// 指定したインデックスに移動する
    /// </summary>
    public void MoveContent(int index, bool updatePaging = true)
    {
        if (index >= 0 && index < m_CenterOnChild.transform.childCount)
        {
            for (int i = 0; i < m_CenterOnChild.transform.childCount; ++i)
            {
                Transform trans = m_CenterOnChild.transform.GetChild(i);

                if (i == index)
                {
                    SetColiderEnabled(trans, true);
                }
                else
                {
                    SetColiderEnabled(trans, false);
                }
            }

            // UICenterOnChild animates the scroll to the page, while the paging toggles change at
            // once.
            m_CenterOnChild.CenterOn(m_CenterOnChild.transform.GetChild(index));
            m_Paging.UpdatePage(index);
        }
    }

    #endregion

    /// <summary>
    /// ボタンの選択状態を変更する
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="flag"></param>
    private void SetColiderEnabled(Transform obj, bool flag)
    {
        // ボタンの選択状態を変更
        for (int j = 0; j < obj.childCount; ++j)
        {
            // Only direct children of the page and only their BoxCollider components are switched;
            // disabled colliders stop those controls receiving touches.
            Transform child = obj.GetChild(j);

            BoxCollider col = child.GetComponent<BoxCollider>();
            if(col != null)
            {
                if (col.enabled != flag)
                {
                    col.enabled = flag;
                }
            }
        }
    }

    /// <summary>
    /// ページング
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void Paging_OnChageValue(int index, bool value)
    {
    }
}
