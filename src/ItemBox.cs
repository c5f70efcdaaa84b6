using UnityEngine;

/// <summary>
/// アイテムボックス
/// Pooled by Stage. Stage.SeItemBoxToStageItem draws the item it holds; picking the box up throws
/// that item out ahead on the path, and the box goes back to the pool.
/// </summary>
public class ItemBox : StageItem
{
    /// <summary>出てくるアイテムが落ちる距離</summary>
    [SerializeField]
    private float m_ReleaseDistance = 6.0f;

    /// <summary>出てくるアイテムが届くまでの時間</summary>
    [SerializeField]
    private float m_ReleaseTime = 0.5f;

    /// <summary>中身のアイテム</summary>
    private StageItem m_ReleaseItem = null;

    public StageItem ReleaseItem
    {
        get { return m_ReleaseItem; }
        set { m_ReleaseItem = value; }
    }

    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        if (null != m_ReleaseItem)
        {
            // 中身を少し先の足場の上に投げる (バナナと同じく 3.5 上)
            Vector3 target = GameManager.Instance.Stage.GetMovedPosition(transform.position, m_ReleaseDistance);
            target.y += 3.5f;
            m_ReleaseItem.PutItem(transform.position, target, m_ReleaseTime);
            m_ReleaseItem = null;
        }
        gameObject.SetActive(false);
    }
}
