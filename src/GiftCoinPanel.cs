/*
 * Shows the player's bronze, silver and gold coin totals on three labels. Setup copies the totals
 * from StatusManager. AddCoin adds to this local copy and redraws, without writing back to
 * StatusManager.
 */
using UnityEngine;

public class GiftCoinPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject[]    m_Coins;    // ブロンズ=>シルバー=>ゴールドの順番に並んでいること
    [SerializeField]
    private UILabel[]    m_CoinLabels;    // ブロンズ=>シルバー=>ゴールドの順番に並んでいること

    /// <summary>
    /// Local totals; they keep their earlier values if StatusManager is missing when Setup runs.
    /// </summary>
    private int m_iGoldCount;
    private int m_iSilverCount;
    private int m_iBronzeCount;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void Setup()
    {
        if( StatusManager.Instance != null ) {
            m_iGoldCount = StatusManager.Instance.GoldCoinsCount;
            m_iSilverCount = StatusManager.Instance.SilverCoinsCount;
            m_iBronzeCount = StatusManager.Instance.CopperCoinsCount;
        }

        ShowTotalCoins();
        // Adding zero only redraws the labels.
        AddCoin( 0, 0, 0 );
    }
    
    public void ShowTotalCoins()
    {
        // Labels are indexed bronze, silver, gold, while AddCoin takes gold first and bronze last.
        _SetLabel( m_CoinLabels[0], m_iBronzeCount + string.Empty );
        _SetLabel( m_CoinLabels[1], m_iSilverCount + string.Empty );
        _SetLabel( m_CoinLabels[2], m_iGoldCount + string.Empty );
    }

    public void AddCoin( int gold, int silver, int bronze )
    {
        m_iBronzeCount += bronze;
        m_iSilverCount += silver;
        m_iGoldCount += gold;

        ShowTotalCoins();
    }

    private void _SetLabel( UILabel label, string text )
    {
        if( label != null && label.text != text ) {
            label.text = text;
        }
    }
}
