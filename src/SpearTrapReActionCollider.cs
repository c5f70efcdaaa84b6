/*
 * Reports a spear hit on the configured side when an object named exactly SpearCollider enters
 * this trigger.
 */
using UnityEngine;

/// <summary>
/// みのむしわなの当たり判定
/// </summary>
public class SpearTrapReActionCollider : MonoBehaviour 
{
    [SerializeField]
    private ReActionController m_ReActionController;

	[SerializeField]
	private ReActionController.Side m_Side;

	void OnTriggerEnter(Collider other) 
    {
		if("SpearCollider" == other.name)
        {
			m_ReActionController.HitSpearSide(m_Side);
		}
	}
}
