/*
 * Animates a hole object's scale linearly from stSize to endSize over m_AnimeTIme seconds each
 * time the component is enabled. OnEnable restarts the timer and state, and Update advances the
 * scale until it reaches endSize. OnDisable puts the scale back to stSize, so the next enable
 * starts from the beginning.
 */
using UnityEngine;

public class FadeOutHole : MonoBehaviour {

	public enum State {
		Start,
		Stop,
	}

	[SerializeField]
	private Camera m_Camera = null;

	[SerializeField]
	private Transform m_Player = null;

	[SerializeField]
	private MeshRenderer m_HoleMesh = null;

	[SerializeField]
	private GameObject m_HoleObj = null;

	[SerializeField]
	private GameObject m_HoleFinishMesh = null;

	private State m_State = State.Stop;

	private float m_TotalTime = 0;

	private bool m_Larger = false;

	[SerializeField]
	private float m_AnimeTIme = 0.5f;

	[SerializeField]
	private float stSize = 1.0f;

	[SerializeField]
	private float endSize = 0.25f;

	/// <summary>
	/// Only animeTime is applied, and only when it exceeds 0.5; shorter values leave the current
	/// duration unchanged.
	/// </summary>
	public void SetParams (float animeTime, float shrinkSize, Vector3 targetPos) {

		if (animeTime > 0.5) {
			m_AnimeTIme = animeTime;
		}
	}

	void Awake () {
		m_HoleObj.transform.localScale = new Vector3 (stSize, stSize, 1);

		// Equal sizes select the shrinking branch, which reaches endSize on the first frame and
		// stops.
		if (stSize < endSize) {
			m_Larger = true;
		} else {
			m_Larger = false;
		}
	}

	// Update is called once per frame
	void Update () {

		if (State.Stop == m_State) {
			return;
		}

		m_TotalTime += Time.deltaTime;

		//拡大
		if (true == m_Larger) {
			float diff = Mathf.Abs (stSize - endSize);

			float targetSize = ((diff * m_TotalTime) / m_AnimeTIme);

			targetSize = stSize + targetSize;

			if (targetSize >= endSize) {
				m_State = State.Stop;

				targetSize = endSize;

			}
			m_HoleObj.transform.localScale = new Vector3 (targetSize, targetSize, 1);

		} else {
			// With stSize 1, endSize 0.25 and a 0.5 second duration, diff is 0.75, so at 0.25
			// seconds the scale is 1 - 0.375 = 0.625, and from 0.5 seconds on it clamps to 0.25.
			float diff = (stSize - endSize);

			float targetSize = ((diff * m_TotalTime) / m_AnimeTIme);

			targetSize = stSize - targetSize;

			if (targetSize <= endSize) {

				// Only the shrinking branch shows the finish mesh when it ends.
				if (false == m_HoleFinishMesh.activeSelf) {
					m_HoleFinishMesh.SetActive (true);
				}

				m_State = State.Stop;

				targetSize = endSize;
			}
			m_HoleObj.transform.localScale = new Vector3 (targetSize, targetSize, 1);
		}
	}

	private void OnEnable () {
		m_HoleMesh.enabled = true;
		m_TotalTime = 0.0f;

		m_State = State.Start;
		if (true == m_HoleFinishMesh.activeSelf) {
			m_HoleFinishMesh.SetActive (false);
		}
	}

	private void OnDisable () {
		m_HoleObj.transform.localScale = new Vector3 (stSize, stSize, 1);
		m_HoleMesh.enabled = false;
		m_State = State.Stop;
		if (true == m_HoleFinishMesh.activeSelf) {
			m_HoleFinishMesh.SetActive (false);
		}
	}
}
