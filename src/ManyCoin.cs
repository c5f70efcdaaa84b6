using UnityEngine;

/// <summary>
/// たくさんのコイン
/// The item box's fallback prize (Stage.GetItemLottery). Picking it up lays out a row of bonus
/// coins along the path ahead, thrown from where it was picked up.
/// </summary>
public class ManyCoin : StageItem
{
    /// <summary>並べるコインの枚数</summary>
    [SerializeField]
    private int m_CoinNum = 10;

    /// <summary>並べ始める距離</summary>
    [SerializeField]
    private float m_LayoutDistance = 3.0f;

    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        Stage stage = GameManager.Instance.Stage;
        stage.SceneResourceManager.CoinManager.SetCoinBonusLayout(
            stage.GetMovedPosition(transform.position, m_LayoutDistance), m_CoinNum, true);
        gameObject.SetActive(false);
    }
}
