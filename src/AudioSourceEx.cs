/*
 * Plays a two-part track on one object: an intro source, then a looping source, both picked from
 * the object's AudioSource components by clip name. A coroutine starts the intro and waits until
 * it has ended while the game is not paused, then starts the loop. m_Active records which part is
 * sounding, so a volume change reaches only that source.
 */
using UnityEngine;
using System.Collections;

public class AudioSourceEx : MonoBehaviour
{
	private AudioSource m_Intro;	//  イントロ
	private AudioSource m_Loop;		//  ループ
	private AudioSource m_Active;	//  現在動作しているソース

	private float m_IntroVolume;	//	イントロ音量
	private float m_LoopVolume;		//	ループ音量

	private float m_Volume = 1.0f;	//	音量

	public float Volume
	{
		// 音量セット
		set
		{
			// 値が違ったらセット
			if( m_Volume != value )
			{
				// The part that is not sounding gets its scaled volume when PlayLoop switches to
				// it.
				m_Volume = value;
					
				// 音源に反映させる
				if( m_Active == m_Intro )
				{
					// イントロが動作中
					m_Intro.volume = m_IntroVolume * m_Volume;
				}
				else if( m_Active == m_Loop )
				{
					// ループ動作中
					m_Loop.volume = m_LoopVolume * m_Volume;
				}
			}
		}
		get{ return m_Volume; }
	}

	void Awake () 
	{
		// サウンド音源登録
		AudioSource[] sdRefs = GetComponents<AudioSource>(); 
		if( sdRefs != null )
		{
			for( int loop=0; loop<sdRefs.Length; loop++ )
			{
				// A clip name containing "Intro" takes the intro role, otherwise "Loop"; if
				// several match, the last one wins.
				if( sdRefs[loop].clip.name.IndexOf("Intro") >= 0 )
				{
					m_Intro = sdRefs[loop];
					m_IntroVolume = m_Intro.volume;
				}
				else if( sdRefs[loop].clip.name.IndexOf("Loop") >= 0 )
				{
					m_Loop = sdRefs[loop];
					m_LoopVolume = m_Loop.volume;
				}
			}
		}
	}

	void Update () {
	
	}
	
	//	サウンドを最初から流す
	//	time はとりあえず使わない
	public void Play( float time = -1 )
	{
		// Stopping first makes a second Play restart from the intro rather than run two sequences
		// at once.
		StopCoroutine("PlayLoop");
		StartCoroutine("PlayLoop");
	}

	// BGM中 or SE中か返す
	public bool IsPlay()
	{
		if (m_Intro != null && m_Loop != null) {
			if (m_Intro.isPlaying == true || m_Loop.isPlaying == true) {
				return true;
			}
		}
		return false;
	}

	//  ループ再生
	IEnumerator PlayLoop()
	{
		// イントロ再生中
		m_Active = m_Intro;
		m_Intro.volume = m_IntroVolume * m_Volume;

		yield return null;
		m_Intro.Play();

		yield return null;
		while( true )
		{
			// 停止
			if( m_Intro.isPlaying == false )
			{
				// A paused intro reports not playing, so the loop waits until the status leaves
				// Pause.
				if (GameManager.Instance.Status != GameManager.GameStatus.Pause) {
					break;
				}
			}
			yield return null;
		}

		// ループ再生へ
		m_Active = m_Loop;
		m_Loop.volume = m_LoopVolume * m_Volume;
		m_Loop.Play();

		yield return null;
	}

	//	サウンド停止
	public void Stop()
	{
		StopCoroutine("PlayLoop");
		m_Intro.Stop();
		m_Loop.Stop();
		m_Active = null;
	}

	//  一時停止
	public void Pause()
	{
		m_Intro.Pause();
		m_Loop.Pause();
	}

	//  再開
	public void UnPause()
	{
		m_Intro.UnPause();
		m_Loop.UnPause();
	}

}
