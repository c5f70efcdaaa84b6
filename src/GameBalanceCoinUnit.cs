/*
 * Holds coin generation settings for one sky type: a sky kind plus bronze, silver and gold
 * percentages, stored as given with no check on their range or sum.
 */
using UnityEngine;

public class GameBalanceCoinUnit
{    
    private SkyManager.Kind m_Type; // 天使の輪タイプ
    // 生成比率
    private int m_iBronzePercentage;    // ブロンズ生成確率
    private int m_iSilverPercentage;    // シルバー生成確率
    private int m_iGoldPercentage;      // ゴールド生成確率

    public SkyManager.Kind Type {
        get { return m_Type; }
    }

    public int BronzePercentage
    {
        set { m_iBronzePercentage = value; }
        get { return m_iBronzePercentage; }
    }
    public int SilverPercentage
    {
        set { m_iSilverPercentage = value; }
        get { return m_iSilverPercentage; }
    }
    public int GoldPercentage
    {
        set { m_iGoldPercentage = value; }
        get { return m_iGoldPercentage; }
    }
    
    public void SetSkyType( int index )
    {
        // The enum cast does not check the range, so an index outside the named values is stored
        // unchanged.
        m_Type = (SkyManager.Kind)index;
    }
}
