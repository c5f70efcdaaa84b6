using UnityEngine;

/// <summary>
/// バナナゲージの 1 本分
/// One child icon of BananaGaugeManager: Value 0..1 is the fill, ScaleBanana sizes the icon and
/// RightBanana lights it while the gauge animates.
/// </summary>
public class BananaGaugeControl : MonoBehaviour
{
    /// <summary>中身の画像 (fillAmount で量を見せる)</summary>
    [SerializeField]
    private UISprite m_Sprite;

    /// <summary>光っている時の画像</summary>
    [SerializeField]
    private GameObject m_RightObject;

    private double m_Value;

    public double Value
    {
        get { return m_Value; }
        set
        {
            m_Value = value;
            m_Sprite.fillAmount = (float)m_Value;
        }
    }

    /// <summary>
    /// 大きさ
    /// </summary>
    public void ScaleBanana(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// 光らせる
    /// </summary>
    public void RightBanana(bool right)
    {
        if (null != m_RightObject && m_RightObject.activeSelf != right)
        {
            m_RightObject.SetActive(right);
        }
    }
}
