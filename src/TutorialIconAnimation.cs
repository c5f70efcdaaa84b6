/*
 * Moves an icon up by m_MoveY local units and back down on a repeating cycle of 1 + m_WaitTime
 * seconds of real time, so time scale does not affect it.
 */
using UnityEngine;

public class TutorialIconAnimation : MonoBehaviour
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
	private float m_MoveY = 1.3f;

	// Use this for initialization
	void Start ()
	{
		// The start position is captured only once, so any later move of the object is undone by
		// the rest branch in Update.
		m_BasePos = transform.localPosition;
		m_MovePos = m_BasePos;
		m_MovePos = new Vector3(m_BasePos.x, m_BasePos.y + m_MoveY, m_BasePos.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float time = Time.realtimeSinceStartup % ( 1f + m_WaitTime );
		// With the defaults the cycle is 1.5 s: from 0.4 to 0.5 s it moves up, from 0.5 to 0.6 s
		// it comes back, and for the rest of the cycle it stays at its start position.
		if( time > 0.4f && time <= 0.4f + m_AnimTime )
		{
			time = time - 0.4f;
			transform.localPosition = Vector3.Slerp( m_BasePos , m_MovePos , time / m_AnimTime );
		}
		else if( time > 0.4f + m_AnimTime && time < 0.4f + m_AnimTime * 2)
		{
			time = time - ( 0.4f + m_AnimTime );
			transform.localPosition = Vector3.Slerp( m_MovePos , m_BasePos , time / m_AnimTime );
		}
		else
		{
			if( m_BasePos != transform.localPosition ) transform.localPosition = m_BasePos;
		}
	}
}
