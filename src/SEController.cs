/*
 * Wraps one AudioSource; Play stops it first, so a repeat restarts from the beginning.
 */
using UnityEngine;

public class SEController : MonoBehaviour {

	[SerializeField]
	AudioSource m_AudioSource;

	public void Play()
	{
		m_AudioSource.Stop();
		m_AudioSource.Play();
	}

	public void Stop()
	{
		m_AudioSource.Stop();
	}

}
