/*
 * Picks a front-side reaction from what enters this trigger. A rolling stone counts as a
 * falling-stone hit when its vertical speed is steep and as a rolling-stone hit otherwise. An
 * object named SpearCollider counts as a spear hit.
 */
using UnityEngine;

/// <summary>
/// ゴリオに当たった時の一連の処理を行う当たり判定
/// </summary>
public class ReActionCollider : MonoBehaviour 
{
    [SerializeField]
    private ReActionController m_ReActionController;

    void OnTriggerEnter(Collider other)
    {
        RollingStoneSnag rollingStoneSnag = other.GetComponent<RollingStoneSnag>();
        if (null != rollingStoneSnag)
        {
            float velocityY = rollingStoneSnag.RigidBody.velocity.y;
            if (velocityY >= 8.0f || velocityY <= -30.0f)
            {
                m_ReActionController.HitFallStoneSide(ReActionController.Side.Front);
            }
            else
            {
                m_ReActionController.HitRollingStoneSide(ReActionController.Side.Front);
            }
        }

        // This check is independent of the stone test, so one object can raise both reactions.
        if("SpearCollider" == other.name)
        {
            m_ReActionController.HitSpearSide(ReActionController.Side.Front);
        }
    }
}
