/*
 * Pulses an icon's scale on a repeating cycle of 1 + m_WaitTime seconds of real time, so time
 * scale does not affect it. m_BasePos and m_MovePos hold scales, not positions.
 */
using UnityEngine;

public class NewIconAnimation : MonoBehaviour
{
	private Vector3 m_BasePos;
	private Vector3 m_MovePos;

	[SerializeField]
	private float m_WaitTime = 0.5f;

	[SerializeField]
	private float m_AddHeight = 7f;

	[SerializeField]
	private float m_AnimTime = 0.1f;

	[SerializeField]
	private float m_AnimScale = 1.3f;

	// Use this for initialization
	void Start ()
	{
		m_BasePos = transform.localScale;
		m_MovePos = m_BasePos;
		m_MovePos = m_BasePos * m_AnimScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float time = Time.realtimeSinceStartup % ( 1f + m_WaitTime );
		// With the defaults the cycle is 1.5 s: from 0.4 to 0.5 s the scale grows to 1.3 times the
		// base, from 0.5 to 0.6 s it shrinks back, and otherwise it stays at the base.
		if( time > 0.4f && time <= 0.4f + m_AnimTime )
		{
			time = time - 0.4f;
			transform.localScale = Vector3.Slerp( m_BasePos , m_MovePos , time / m_AnimTime );
		}
		else if( time > 0.4f + m_AnimTime && time < 0.4f + m_AnimTime * 2)
		{
			time = time - ( 0.4f + m_AnimTime );
			transform.localScale = Vector3.Slerp( m_MovePos , m_BasePos , time / m_AnimTime );
		}
		else
		{
			if( m_BasePos != transform.localScale ) transform.localScale = m_BasePos;
		}
	}
}
