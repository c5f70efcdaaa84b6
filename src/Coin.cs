using UnityEngine;

/// <summary>
/// ステージのコイン
/// Pooled by CoinManager; a coin counts as free while its GameObject is inactive. Picking it up
/// adds one coin of MedalType and hides it again.
/// </summary>
public class Coin : StageItem
{
    /// <summary>
    /// Copper, Silver and Gold are 0, 1 and 2: the same numbers as a character's Reality, the
    /// gacha rarity and the index into m_TypeObjects. Non is -1, no coin.
    /// </summary>
    public enum Type
    {
        Non = -1,
        Copper = 0,     // 銅
        Bronze = Copper,
        Silver,         // 銀
        Gold,           // 金
    }

    /// <summary>コインの種類</summary>
    [SerializeField]
    private Type m_MedalType = Type.Silver;

    /// <summary>種類ごとの見た目 ((int)Type 順: 銅, 銀, 金)</summary>
    [SerializeField]
    private GameObject[] m_TypeObjects;

    public Type MedalType
    {
        get { return m_MedalType; }
        set
        {
            m_MedalType = value;
            ChangeType(m_MedalType);
        }
    }

    /// <summary>
    /// 表示切り替え (非表示はプールに戻る)
    /// </summary>
    public bool IsDisplay
    {
        get { return gameObject.activeSelf; }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    void Awake()
    {
        ChangeType(m_MedalType);
    }

    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        player.GetCoin(this);
        IsDisplay = false;
    }

    /// <summary>
    /// Shows only the child object of this type; Non shows none.
    /// </summary>
    private void ChangeType(Type type)
    {
        if (null == m_TypeObjects)
        {
            return;
        }
        for (int i = 0; i < m_TypeObjects.Length; i++)
        {
            bool show = (i == (int)type);
            if (null != m_TypeObjects[i] && m_TypeObjects[i].activeSelf != show)
            {
                m_TypeObjects[i].SetActive(show);
            }
        }
    }
}
