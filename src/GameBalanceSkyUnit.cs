/*
 * Holds four height thresholds that split altitude into sky bands, and answers band queries: which
 * band a height is in, how far it is to the next threshold, where a band starts, and how far
 * through its band a height is. Each query tests the thresholds lowest first, so they must be
 * strictly increasing for every band to be reachable.
 */
using UnityEngine;

public class GameBalanceSkyUnit
{
    /// <summary>
    /// These values apply to any threshold whose element is missing from a loaded Sky section.
    /// </summary>
    private int m_iLowLayerH = 90;
    private int m_iHighLayerH = 180;
    private int m_iAerosphereH = 360;
    private int m_iSpaceH = 480;

    public GameBalanceSkyUnit()
    {
    }

    public int LowLayerH
    {
        get { return m_iLowLayerH; }
        set { m_iLowLayerH = value; }
    }
    public int HighLayerH
    {
        get { return m_iHighLayerH; }
        set { m_iHighLayerH = value; }
    }
    public int AerosphereH
    {
        get { return m_iAerosphereH; }
        set { m_iAerosphereH = value; }
    }
    public int SpaceH
    {
        get { return m_iSpaceH; }
        set { m_iSpaceH = value; }
    }

    //高さから現在いる空を取得する
    public SkyManager.Kind GetSkyKind( int height )
    {
        // With the defaults, height 200 fails the first two tests and returns Aerosphere. Negative
        // heights count as LowLayer, and anything at or above SpaceH is Heaven.
        if( height < m_iLowLayerH )
        {
            return SkyManager.Kind.LowLayer;
        }
        else if( height < m_iHighLayerH )
        {
            return SkyManager.Kind.HighLayer;
        }
        else if( height < m_iAerosphereH )
        {
            return SkyManager.Kind.Aerosphere;
        }
        else if( height < m_iSpaceH )
        {
            return SkyManager.Kind.Space;
        }

        return SkyManager.Kind.Heaven;
    }

    //次の空にたどり着くまでの距離を取得
    public int GetRestDistance( int height )
    {
        // With the defaults, height 200 returns 360 - 200 = 160.
        if( height < m_iLowLayerH )
        {
            return m_iLowLayerH - height;
        }
        else if( height < m_iHighLayerH )
        {
            return m_iHighLayerH - height;
        }
        else if( height < m_iAerosphereH )
        {
            return m_iAerosphereH - height;
        }
        else if( height < m_iSpaceH )
        {
            return m_iSpaceH - height;
        }
        // Heaven has no next threshold, so -1 marks it.
        return -1;
    }

    //空種類から閾値を返す
    public int GetHeight( SkyManager.Kind kind )
    {
        if( kind == SkyManager.Kind.LowLayer )
        {
            return 0;    //ちなみに地上でも使えちゃう
        }
        if( kind == SkyManager.Kind.HighLayer )
        {
            return m_iLowLayerH;
        }
        if( kind == SkyManager.Kind.Aerosphere )
        {
            return m_iHighLayerH;
        }
        else if( kind == SkyManager.Kind.Space )
        {
            return m_iAerosphereH;
        }

        // Heaven, and any kind not tested above, starts at SpaceH.
        return m_iSpaceH;
    }

    //空の名前から２メートル当たりのスペースゲージの増減値を取得
    public float GetChearsUnit( int height )
    {
        float fDis = -1.0f;
        float fRange = -1.0f;

        // Each branch measures the distance from the band's lower bound and divides by the band's
        // width.
        if( height < m_iLowLayerH )
        {
            fDis = height;
            fRange = m_iLowLayerH;
        }
        else if( height < m_iHighLayerH )
        {
            fDis = height - m_iLowLayerH;
            fRange = m_iHighLayerH - m_iLowLayerH;
        }
        else if( height < m_iAerosphereH )
        {
            fDis = height - m_iHighLayerH;
            fRange = m_iAerosphereH - m_iHighLayerH;
        }
        else if( height < m_iSpaceH )
        {
            fDis = height - m_iAerosphereH;
            fRange = m_iSpaceH - m_iAerosphereH;
        }
        else
        {
            //値は不確定
            return -1.0f;
        }

        // The result runs from 0 to just under 1. With the defaults, height 270 gives (270 - 180)
        // / (360 - 180) = 0.5. A negative height gives a negative fraction.
        return fDis / fRange;
    }
}
