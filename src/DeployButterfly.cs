/*
 * On enable, with about a 30% chance and only while a GameManager exists, borrows a butterfly from
 * the stage InsectManager and attaches it to this object at a random height and yaw. On disable it
 * hides the butterfly so the pool can hand it out again.
 */
using UnityEngine;

public class DeployButterfly : MonoBehaviour {

	[SerializeField] private Transform m_DumyPos;
	[SerializeField] private StageScaffold m_StageScaffold;
	private InsectController m_InsectController;

	private void OnEnable ()
	{
		// Random.value above 0.7 gives roughly a 30% chance of spawning.
		if ((null != GameManager.Instance) && 0.7f < Random.value)
		{
			if(transform.position.y > 3f)
			{
				// Spawns only when this object is above world y 3 and the scaffold's local y is at
				// most 22.
				if(m_StageScaffold.transform.localPosition.y <= 22f)
				{
					// visible
					m_InsectController = GameManager.Instance.Stage.SceneResourceManager.InsectManager.GetInsect(InsectManager.InsectType.Butterfly);
					m_InsectController.Displayed = true;

					m_InsectController.transform.parent = this.transform;
					m_InsectController.transform.localScale = new Vector3(1f,1f,1f);
					// The int overload of Random.Range excludes its maximum, so the yaw is a whole
					// number of degrees from -180 to -1.
					m_InsectController.transform.localRotation = Quaternion.Euler(new Vector3(0, Random.Range(-180, 0), 0));
					// Float overload: the local height falls anywhere from 0 to 4.
					float y = Random.Range(0f, 4f);
					m_InsectController.transform.localPosition = new Vector3(0f, y, 0f);
				}
			}
		}
	}

	private void OnDisable ()
	{
		if (null != m_InsectController) 
		{
			// Reset only hides the insect; it keeps its current parent and position.
			m_InsectController.Reset();
		}
	}
}
