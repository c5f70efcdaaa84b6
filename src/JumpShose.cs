using UnityEngine;

/// <summary>
/// ジャンプ靴 (スーパージャンプ)
/// Pooled by Stage; the bonus character throws one out with PutItem.
/// </summary>
public class JumpShose : StageItem
{
    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        player.GetJumpShose(this);
    }
}
