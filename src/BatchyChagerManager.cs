/*
 * Keeps a pool of BatchyChager items and an array of collected slots, one slot per base prefab,
 * indexed by type value. Awake clones each base into the pool and clears the slots.
 * GetBatchyChager then reuses an inactive pooled item or clones a new one, giving it the
 * uncollected type that has the fewest active items. PushGetChager fills a slot, notifies the
 * listener and reports whether every slot is filled, after which CheckChagerCompReset can clear
 * the slots for another round.
 */
using UnityEngine;
using System.Collections.Generic;   // リストを使う

public class BatchyChagerManager : MonoBehaviour {


    [SerializeField]
    private BatchyChager[] m_BatchyChagerBases;
    
    private List<BatchyChager> m_BatchyChagerItems = new List<BatchyChager>();


    private BatchyChager.Type[]  m_CollectedChager;

    public BatchyChager.Type[] Collecteds
     {
        get 
        { 
            return m_CollectedChager;
        }
    }

    public delegate void SendCollectedChager(BatchyChager.Type[] types);

    public SendCollectedChager H_SendCollectedChager;

	private void Awake()
    {

        for(int i = 0; i < m_BatchyChagerBases.Length; i++)
        {
            // The base is deactivated before cloning, so every clone, including those made later
            // in GetBatchyChager, starts hidden until it is placed.
            m_BatchyChagerBases[i].gameObject.SetActive(false);
            BatchyChager _item = Instantiate(m_BatchyChagerBases[i]);
            _item.transform.parent = transform;

            m_BatchyChagerItems.Add(_item);
        }

        m_CollectedChager = new BatchyChager.Type[m_BatchyChagerBases.Length];

        Reset();
    }

	// Update is called once per frame
	void Update ()
    {
        //画面下に行ったら削除
        for (int i = 0; i < m_BatchyChagerItems.Count; i++)
        {
            if (m_BatchyChagerItems[i].gameObject.activeSelf)
            {
                // Items more than 20 units below the player's ground position are hidden, which
                // makes them reusable by GetChagerAbsent.
                if (m_BatchyChagerItems[i].transform.position.y <= (GameManager.Instance.Player.GroundPos.y - 20.0f))
                {
                    m_BatchyChagerItems[i].gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// Among the uncollected slots, picks the type with the fewest active items, and ties keep the
    /// lower index. Example: if slots 1 and 2 are empty and there are two active A items and one
    /// active T item, this returns T. Returns Empty once every slot is filled.
    /// </summary>
    BatchyChager.Type SetBachyChagerType()
    {
        BatchyChager.Type _num = BatchyChager.Type.Empty;

        int _sum = 0;
        int _lise = 0;

        for(int i = 0; i < m_CollectedChager.Length; i++ )
        {
            if(m_CollectedChager[i] == BatchyChager.Type.Empty)
            {
                _lise = 0;
                for(int j = 0; j < m_BatchyChagerItems.Count; j++)
                {
                    if(i == (int)m_BatchyChagerItems[j].ChagerType)
                    {
                        if(m_BatchyChagerItems[j].gameObject.activeSelf)
                        {
                            _lise++;
                        }
                    }
                }

                // The first clause holds only for the first uncollected slot, which seeds the
                // minimum before later slots can undercut it.
                if((_sum == 0 && _num == BatchyChager.Type.Empty) || (_sum > _lise))
                {
                    _sum = _lise;
                    _num = (BatchyChager.Type)i;
                }
            }
        }

        return _num;
    }

    public BatchyChager GetBatchyChager()
    {
        BatchyChager _items = GetChagerAbsent();
        if(_items != null)
        {
            return _items;
        }
        else
        {
            BatchyChager _item = Instantiate(m_BatchyChagerBases[0]);
            _item.transform.parent = transform;

            m_BatchyChagerItems.Add(_item);
            _item.ChagerType = SetBachyChagerType();
            return _item;
        }
    }

    /// <summary>
    /// A slot stores the type at its own index. Duplicates, and out-of-range values such as Empty
    /// when there are six slots or fewer, leave the array unchanged. The listener still receives
    /// the whole array.
    /// </summary>
    public bool PushGetChager(BatchyChager.Type type)
    {
        int _type = (int)type;

        if(m_CollectedChager.Length > _type)
        {
            if(m_CollectedChager[_type] == BatchyChager.Type.Empty)
            {
                m_CollectedChager[_type] = type;
            }
        }

        if(H_SendCollectedChager != null)
        {
            H_SendCollectedChager(m_CollectedChager);
        }

        return CheckChagerComplete();
    }

    public BatchyChager GetChagerAbsent()
    {
        for (int i = 0; i < m_CollectedChager.Length; i++)
        {
            if (m_CollectedChager[i] == BatchyChager.Type.Empty)
            {
                for (int j = 0; j < m_BatchyChagerItems.Count; j++)
                {
                    if (i == (int)m_BatchyChagerItems[j].ChagerType)
                    {
                        if (!m_BatchyChagerItems[j].gameObject.activeSelf)
                        {
                            // The reused item is inactive, so SetBachyChagerType does not count it
                            // when choosing its new type.
                            m_BatchyChagerItems[j].ChagerType = SetBachyChagerType();
                            return m_BatchyChagerItems[j];
                        }

                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With no slots at all, this reports complete.
    /// </summary>
    public bool CheckChagerComplete()
    {
        for (int i = 0; i < m_CollectedChager.Length; i++)
        {
            if (m_CollectedChager[i] == BatchyChager.Type.Empty)
            {
                return false;
            }
        }
        return true;
    }

    public void CollectedChagerReset()
    {
        for (int i = 0; i < m_CollectedChager.Length; i++)
        {
            m_CollectedChager[i] = BatchyChager.Type.Empty;
        }
    }

    public void ChagerHide()
    {
        for (int i = 0; i < m_BatchyChagerItems.Count; i++)
        {
            if (m_BatchyChagerItems[i].gameObject.activeSelf)
                m_BatchyChagerItems[i].gameObject.SetActive(false);
        }
    }

    public void CheckChagerCompReset()
    {
        if (CheckChagerComplete())
        {
            CollectedChagerReset();
        }
    }

    public void Reset()
    {
        CollectedChagerReset();
    }

    public void DebugChagerSet(Vector3 pos)
    {
        for(int i = 0; i < m_BatchyChagerItems.Count; i++)
        {
            // Shows every pooled item in a row along the stage, at 5, 7, 9 and so on steps from
            // pos, 2 units higher.
            Vector3 _set = GameManager.Instance.Stage.GetMovedPosition(pos, 5 + (i * 2));
            _set.y += 2.0f;
            m_BatchyChagerItems[i].gameObject.SetActive(true);
            m_BatchyChagerItems[i].transform.position = _set;
        }
    }

    public void OnPause(bool isPause)
    {
        for (int i = 0; i < m_BatchyChagerItems.Count; i++)
        {
            if (m_BatchyChagerItems[i].gameObject.activeSelf)
                m_BatchyChagerItems[i].OnPause(isPause);
        }
    }
}
