/*
 * Plays a tap hint after a delay and sends tap effects. StartAnimation sets the mode and plays
 * "Wait". Once m_fWaitTime seconds pass, Update plays "Tap" or "LongTap" and sets the start time
 * to -1, which marks the timer as used. When m_isTap turns true, Update fires one short or long
 * TapEffect, and it can fire again once m_isTap turns false.
 */
using UnityEngine;

public class TapIconAnimation : MonoBehaviour
{
	public enum Status{
		Wait = 0,
		AnimaWaiting,
		ShortTapWaiting,
		LongTapWaiting,
		Finish,
	}

	[SerializeField]
	private Animator m_TapAnimator;

	[SerializeField]
	private int m_iTapCount = 2;

	[SerializeField]
	private float m_fWaitTime = 2f;

	[SerializeField]
	private TapEffect m_TapEffect;

	[SerializeField]
	private bool m_isTap = false;

	[SerializeField]
	private bool m_isDistap = false;

	private bool m_isTapEnd = false;

	private float m_fStartTime;

	private Status m_Status;
	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// Restarts the delay timer without changing the mode.
	/// </summary>
	public void Reset()
	{
		m_fStartTime = Time.time;
	}

	// Update is called once per frame
	void Update ()
	{
		if( m_fStartTime != -1f )
		{
			float fDelta = Time.time - m_fStartTime;
			if( fDelta > m_fWaitTime )
			{
				m_fStartTime = -1f;
				if( m_Status == Status.ShortTapWaiting )
				{
					m_TapAnimator.Play( "Tap" );
					m_Status = Status.ShortTapWaiting;
				}
				else if( m_Status == Status.LongTapWaiting )
				{
					m_TapAnimator.Play( "LongTap" );
				}
			}
		}

		if( m_isTap && !m_isTapEnd )
		{
			if( m_Status == Status.LongTapWaiting )
			{
				m_TapEffect.LocalTapSceen( TapEffect.AnimType.Long );
			}
			else
			{
				m_TapEffect.LocalTapSceen( TapEffect.AnimType.Short );
			}
			m_isTapEnd = true;
		}
		else if( !m_isTap && m_isTapEnd )
		{
			m_isTapEnd = false;
		}
	}

	public void StartAnimation( Status status )
	{
		m_Status = status;
		if( status == Status.ShortTapWaiting )
		{
			m_TapAnimator.Play( "Wait" );
			m_fStartTime = Time.time;
		}
		else if( status == Status.LongTapWaiting )
		{
			m_TapAnimator.Play( "Wait" );
			// Long mode moves the start time back by half the wait, so "LongTap" plays after half
			// of m_fWaitTime, e.g. after 1 s with the default 2 s.
			m_fStartTime = Time.time - m_fWaitTime/2f;
		}
	}

	public void TapScreen()
	{
		m_TapAnimator.Play( "Wait" );
		m_Status = Status.Wait;
	}
}
