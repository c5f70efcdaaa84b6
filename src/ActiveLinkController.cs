/*
 * Mirrors this component's enabled state onto every object in m_LinkObjects: enabling it activates
 * them all, and disabling it deactivates them all.
 */
using UnityEngine;

public class ActiveLinkController : MonoBehaviour {

	[SerializeField]
	private GameObject[] m_LinkObjects;

	private void OnEnable () {

		for (int i = 0; i < m_LinkObjects.Length; i++) {
			if (false == m_LinkObjects [i].activeSelf) {
				m_LinkObjects [i].SetActive (true);
			}
		}
	}

	private void OnDisable () {

		for (int i = 0; i < m_LinkObjects.Length; i++) {
			if (true == m_LinkObjects [i].activeSelf) {
				m_LinkObjects [i].SetActive (false);
			}
		}
	}
}
