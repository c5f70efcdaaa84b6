using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コインのマネージャー
/// Pool of Coin copies of one base; a copy counts as free while its GameObject is inactive. The
/// pool grows on demand and never shrinks.
/// </summary>
public class CoinManager : MonoBehaviour
{
    /// <summary>シーンリソースマネージャー</summary>
    [SerializeField]
    private SceneResourceManager m_SceneResourceManager = null;

    /// <summary>コインのベース</summary>
    [SerializeField]
    private Coin m_CoinBase = null;

    /// <summary>ボーナスで並べるコインの種類</summary>
    [SerializeField]
    private Coin.Type m_BonusCoinType = Coin.Type.Silver;

    /// <summary>最高記録のボーナスで並べる枚数</summary>
    [SerializeField]
    private int m_TopRecordCoinNum = 15;

    /// <summary>並べるコインの間隔 (ステージに沿った距離)</summary>
    [SerializeField]
    private float m_LayoutInterval = 1.0f;

    /// <summary>並べるコインの足場からの高さ</summary>
    [SerializeField]
    private float m_LayoutHeight = 3.5f;

    /// <summary>飛び出すコインの時間</summary>
    [SerializeField]
    private float m_BounceTime = 0.5f;

    private List<Coin> m_Coins = new List<Coin>();

    void Awake()
    {
        // The base only serves as the template.
        m_CoinBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// 使っていないコインを種類を合わせて返す (非表示のまま)
    /// </summary>
    public Coin GetNotUsingCoin(Coin.Type type)
    {
        Coin result = null;
        for (int i = 0; i < m_Coins.Count; i++)
        {
            if (!m_Coins[i].gameObject.activeSelf)
            {
                result = m_Coins[i];
                break;
            }
        }

        //なかったら新しく作る
        if (null == result)
        {
            result = Instantiate(m_CoinBase) as Coin;
            result.transform.name = "Coin_" + m_Coins.Count;
            result.transform.parent = this.transform;
            m_Coins.Add(result);
        }

        result.MedalType = type;
        return result;
    }

    /// <summary>
    /// ボーナスコインを並べる
    /// </summary>
    /// <param name="pos">並べ始める位置</param>
    /// <param name="num">枚数</param>
    /// <param name="isBounce">pos から飛び出して並ぶか</param>
    public void SetCoinBonusLayout(Vector3 pos, int num, bool isBounce)
    {
        Stage stage = GameManager.Instance.Stage;
        for (int i = 0; i < num; i++)
        {
            // One coin per m_LayoutInterval along the spiral, m_LayoutHeight above the floor found
            // there.
            Vector3 coinPos = stage.GetMovedPosition(pos, i * m_LayoutInterval);
            coinPos.y += m_LayoutHeight;

            Coin coin = GetNotUsingCoin(m_BonusCoinType);
            SetCoinRotation(coin, coinPos);
            if (isBounce)
            {
                coin.PutItem(pos, coinPos, m_BounceTime);
            }
            else
            {
                coin.transform.position = coinPos;
                coin.IsDisplay = true;
            }
        }
    }

    /// <summary>
    /// 最高記録のボーナスコイン配置
    /// </summary>
    public void SetCoinTopRecord(Vector3 pos)
    {
        SetCoinBonusLayout(pos, m_TopRecordCoinNum, true);
    }

    /// <summary>
    /// その場で跳ねるコイン
    /// </summary>
    public void SetBoounceCoin(Vector3 pos, Coin.Type type)
    {
        Coin coin = GetNotUsingCoin(type);
        SetCoinRotation(coin, pos);
        coin.PutItem(pos, pos, m_BounceTime);
    }

    /// <summary>
    /// 足場から飛び出すコイン (エフェクト付き)
    /// </summary>
    public void SetEffectCoin(Vector3 pos, Coin.Type type)
    {
        m_SceneResourceManager.GlittereEffectManager.PlayEffect(pos, 0.5f);

        // Lands m_LayoutHeight above pos, the height of coins placed on scaffolds.
        Vector3 target = pos;
        target.y += m_LayoutHeight;

        Coin coin = GetNotUsingCoin(type);
        SetCoinRotation(coin, pos);
        coin.PutItem(pos, target, m_BounceTime);
    }

    /// <summary>
    /// 置いていかれたコインの判定
    /// </summary>
    public void CheckLeftBehindCharacters(float hight)
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            if (m_Coins[i].transform.position.y < hight && m_Coins[i].gameObject.activeSelf)
            {
                m_Coins[i].gameObject.SetActive(false);
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            if (m_Coins[i].gameObject.activeSelf)
            {
                m_Coins[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnPause(bool isPause)
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            if (m_Coins[i].gameObject.activeSelf)
            {
                m_Coins[i].OnPause(isPause);
            }
        }
    }

    /// <summary>
    /// Turns the coin to face out from the tower at pos, as the stage scaffolds do.
    /// </summary>
    private void SetCoinRotation(Coin coin, Vector3 pos)
    {
        float angle = Mathf.Atan2(pos.z, pos.x);
        coin.transform.rotation = Quaternion.Euler(0.0f, -angle * Mathf.Rad2Deg, 0.0f);
    }
}
