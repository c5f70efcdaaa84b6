/*
 * Raises a front rolling-stone reaction for rolling stones that enter with moderate vertical
 * speed.
 */
using UnityEngine;

/// <summary>
/// 転がる石が当たったときの悲鳴当たり判定
/// </summary>
public class RollingStoneReActionCollider : MonoBehaviour 
{
    /// <summary>
    /// リアクション担当のクラス
    /// </summary>
    [SerializeField]
    private ReActionController m_ReActionController;

    void OnTriggerEnter(Collider other)
    {
        RollingStoneSnag rollingStoneSnag = other.GetComponent<RollingStoneSnag>();
        if (null != rollingStoneSnag)
        {
            float velocityY = rollingStoneSnag.RigidBody.velocity.y;
            // This is the band the other colliders treat as a fall, so it is skipped here. For
            // example, y = 10 is ignored and y = 0 reacts.
            if (velocityY >= 8.0f || velocityY <= -30.0f)
            {
                return;
            }
            else
            {
                m_ReActionController.HitRollingStoneSide(ReActionController.Side.Front);
            }
        }
    }
}
