/*
 * Controls a secondary wipe view made of a camera, a light, a character, a mask and a target mesh.
 * Start hides all of it through Reset. SubWipeOpenStart shows every part once, guarded by
 * m_SubWipeStart, and Reset hides them again and clears the flag.
 */
using UnityEngine;

public class WipeWindow : MonoBehaviour {

	[SerializeField]
	private MeshRenderer m_TargetMeshRenderer = null;

	[SerializeField]
	private Camera m_SubWipeCamera = null;

	[SerializeField]
	private GameObject m_WipeLight = null;

	[SerializeField]
	private FadeOutHole m_SubWipeMask = null;

	[SerializeField]
	private GameObject m_SubWipeAppearsCharacter = null;

	private bool m_SubWipeStart = false;

	// Use this for initialization
	void Start () {
		Reset ();
	}

	public void MainWipeCloseStart () {
		
	}

	public void SubWipeOpenStart () {
		if (false == m_SubWipeStart) {
			if (false == m_WipeLight.activeSelf) {
				m_WipeLight.SetActive (true);
			}

			if (false == m_SubWipeAppearsCharacter.activeSelf) { 
				m_SubWipeAppearsCharacter.SetActive (true);
			}

			m_SubWipeCamera.gameObject.SetActive (true);
			m_TargetMeshRenderer.enabled = true;
			// Activating the mask runs its FadeOutHole OnEnable, which restarts its scale
			// animation.
			m_SubWipeMask.gameObject.SetActive (true);
			m_SubWipeStart = true;
		}
	}


	public void Reset () {
		m_WipeLight.SetActive (false);
		m_SubWipeAppearsCharacter.SetActive (false);
		m_SubWipeCamera.gameObject.SetActive (false);
		m_TargetMeshRenderer.enabled = false;
		// Deactivating the mask runs its OnDisable, which returns its scale to the start size.
		m_SubWipeMask.gameObject.SetActive (false);

		m_SubWipeStart = false;
	}
}
