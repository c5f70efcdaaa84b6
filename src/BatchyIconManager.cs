using UnityEngine;
using System.Collections.Generic;   // リストを使う

/// <summary>
/// バッチーアイコンのマネージャー
/// Pool of BatchyIconController copies placed on the stage by StageSet. Each icon picked up fills
/// the next check; the collection is complete once five are filled, and it is kept between plays
/// until then.
/// </summary>
public class BatchyIconManager : MonoBehaviour
{
    /// <summary>
    /// Icons to collect: five, as the tutorial's caption says and places.
    /// </summary>
    private const int ICON_KIND_NUM = 5;

    [SerializeField]
    private BatchyIconController m_BatchyIconBase;

    private List<BatchyIconController> m_BatchyIcons = new List<BatchyIconController>();

    /// <summary>取った文字 (取った順)</summary>
    private List<BatchyChager.Type> m_CollectedIcons = new List<BatchyChager.Type>();

    public int CollectedIconNum
    {
        get { return m_CollectedIcons.Count; }
    }

    private void Awake()
    {
        // The base only serves as the template.
        m_BatchyIconBase.gameObject.SetActive(false);
        for (int i = 0; i < ICON_KIND_NUM; i++)
        {
            BatchyIconController icon = Instantiate(m_BatchyIconBase) as BatchyIconController;
            icon.transform.name = "BatchyIcon_" + i;
            icon.transform.parent = this.transform;
            m_BatchyIcons.Add(icon);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //画面下に行ったら削除
        for (int i = 0; i < m_BatchyIcons.Count; i++)
        {
            if (m_BatchyIcons[i].gameObject.activeSelf)
            {
                // Same rule as BatchyChagerManager: 20 units below the player's ground goes back
                // to the pool, and that letter can be placed again.
                if (m_BatchyIcons[i].transform.position.y <= (GameManager.Instance.Player.GroundPos.y - 20.0f))
                {
                    m_BatchyIcons[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns an unused icon, or null when the icons on the stage already cover every letter
    /// still missing.
    /// </summary>
    public BatchyIconController GetBatchyIcon()
    {
        int activeNum = 0;
        BatchyIconController result = null;
        for (int i = 0; i < m_BatchyIcons.Count; i++)
        {
            if (m_BatchyIcons[i].gameObject.activeSelf)
            {
                activeNum++;
            }
            else if (null == result)
            {
                result = m_BatchyIcons[i];
            }
        }

        // The pool holds one icon per letter, so a free one exists whenever a letter is left.
        if (ICON_KIND_NUM <= m_CollectedIcons.Count + activeNum)
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// 取ったアイコンを登録する (次の文字を埋める)
    /// </summary>
    public void PushGetIcon(BatchyIconController icon)
    {
        if (m_CollectedIcons.Count < ICON_KIND_NUM)
        {
            m_CollectedIcons.Add((BatchyChager.Type)m_CollectedIcons.Count);
        }
    }

    public bool CheckIconComplete()
    {
        return ICON_KIND_NUM <= m_CollectedIcons.Count;
    }

    public void CollectedIconReset()
    {
        m_CollectedIcons.Clear();
    }

    public void IconsHide()
    {
        for (int i = 0; i < m_BatchyIcons.Count; i++)
        {
            if (m_BatchyIcons[i].gameObject.activeSelf)
            {
                m_BatchyIcons[i].Reset();
            }
        }
    }

    /// <summary>
    /// Places every letter still missing ahead of pos, two units apart.
    /// </summary>
    public void DebugChagerSet(Vector3 pos)
    {
        IconsHide();
        for (int i = 0; i < ICON_KIND_NUM - m_CollectedIcons.Count; i++)
        {
            BatchyIconController icon = GetBatchyIcon();
            Vector3 _set = GameManager.Instance.Stage.GetMovedPosition(pos, 5 + (i * 2));
            _set.y += 2.0f;
            icon.transform.position = _set;
            icon.gameObject.SetActive(true);
        }
    }

    public void OnPause(bool isPause)
    {
        for (int i = 0; i < m_BatchyIcons.Count; i++)
        {
            if (m_BatchyIcons[i].gameObject.activeSelf)
            {
                m_BatchyIcons[i].OnPause(isPause);
            }
        }
    }
}
