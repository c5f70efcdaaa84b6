/*
 * Reports a falling-stone hit on the configured side to the reaction controller when a rolling or
 * bouncing stone enters with a steep vertical speed. ReActionTrigger raises the same reaction with
 * no collision check.
 */
using UnityEngine;

/// <summary>
/// 穴から落ちたときの悲鳴当たり判定
/// </summary>
public class FallStoneReActionCollider : MonoBehaviour 
{
    [SerializeField]
    private ReActionController m_ReActionController;

	[SerializeField]
	private ReActionController.Side m_Side;

    void OnTriggerEnter(Collider other) 
    {
        RollingStoneSnag rollingStoneSnag = other.GetComponent<RollingStoneSnag>();
        if (null != rollingStoneSnag)
        {
            float velocityY = rollingStoneSnag.RigidBody.velocity.y;
            // Moderate vertical speeds are ignored. For example, y = 5 or y = -20 does nothing,
            // while y = 8 or y = -30 counts as a fall.
            if (velocityY >= 8.0f || velocityY <= -30.0f)
            {
                m_ReActionController.HitFallStoneSide(m_Side);
            }
        }
        else
        {
            BounceStoneSnag bounceStoneSnag = other.GetComponent<BounceStoneSnag>();
            if (null != bounceStoneSnag)
            {
                float velocityY = bounceStoneSnag.RigidBody.velocity.y;
                if (velocityY >= 8.0f || velocityY <= -30.0f)
                {
                    m_ReActionController.HitFallStoneSide(m_Side);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
    }

    public void ReActionTrigger()
    {
        m_ReActionController.HitFallStoneSide(m_Side);
    }
}
