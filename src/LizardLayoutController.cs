/*
 * Places one pooled lizard at each dummy position, rolled -90° and turned by the angle of that
 * position in the XZ plane. Start falls back to the stage InsectManager when none is assigned in
 * the inspector.
 */
using UnityEngine;

public class LizardLayoutController : MonoBehaviour {

	[SerializeField] private GameObject[] m_DumyPos;
	[SerializeField] private InsectManager m_InsectManager;
	private InsectController m_InsectController;

	// Use this for initialization
	private void Start ()
	{
		// The fallback runs only in Start, so calling SetLizard earlier needs m_InsectManager set
		// in the inspector.
		if (null == m_InsectManager) 
		{
			m_InsectManager = GameManager.Instance.Stage.SceneResourceManager.InsectManager;
		}
	}

	public void SetLizard ()
	{
		for (int i=0; i<m_DumyPos.Length; i++) 
		{
			m_InsectController = m_InsectManager.GetInsect(InsectManager.InsectType.Lizard);
			// Claiming each lizard before the next GetInsect makes every iteration get a different
			// instance.
			m_InsectController.Displayed = true;
			m_InsectController.transform.position = m_DumyPos[i].transform.position;
			// Example: a position at (0, y, 1) gives atan2 = 90°, so the yaw is -90.
			float angle = Mathf.Atan2(m_DumyPos[i].transform.position.z, m_DumyPos[i].transform.position.x);
			m_InsectController.transform.rotation = Quaternion.Euler(0.0f, -angle * Mathf.Rad2Deg, -90f);

		}
	}
}
