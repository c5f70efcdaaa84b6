/*
 * Plays, pauses and stops sounds by the name of a child object, using AudioSourceEx or plain
 * AudioSource components that Awake caches from the direct children. Every public call tries an
 * AudioSourceEx first and falls back to a plain AudioSource of the same name; a name with neither
 * touches no source. A master Volume scales each plain source's own starting volume and is
 * re-applied only to the most recently played name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オーディオを管理するクラス。
/// オーディオソースを取得しておき、関数にてオーディオファイルを指定するだけで再生することができる
/// </summary>
public class AudioManager : MonoBehaviour
{
    //!<summary>再生するオーディオソースのキャッシュ</summary>
    Hashtable m_AudioSourses;
	/// <summary>
	/// Starting volume of each plain AudioSource, keyed by child name; AudioSourceEx entries have
	/// no entry here, so only the plain-source path reads it.
	/// </summary>
	Dictionary<string, float> m_Volumes;
	/// <summary>
	/// Set by PlayAudio and cleared by StopAudio; the Volume setter uses it to find the source to
	/// update.
	/// </summary>
	string	m_ActivePlayerName;

	float m_Volume = 1.0f;
	public float Volume { get { return m_Volume; } 
		set
		{
			// Equal values skip the update. A plain source gets its recorded volume times the
			// master, e.g. 0.8 × 0.5 = 0.4, while an AudioSourceEx gets the master value directly.
			if(m_Volume != value)
			{
				m_Volume = value;
				if(!string.IsNullOrEmpty(m_ActivePlayerName))
				{
					var exoifAudioSource = GetAudioSourceEx(m_ActivePlayerName);
					if(exoifAudioSource != null)
					{
						exoifAudioSource.Volume = m_Volume;
					}
					else
					{
						var audio = GetAudioSource(m_ActivePlayerName);
						if(audio != null)
						{
							audio.volume = m_Volumes[m_ActivePlayerName] * m_Volume;
						}
					}
				}
			}
		}
	}

    void Awake()
    {
		m_AudioSourses = new Hashtable();
		m_Volumes = new Dictionary<string, float>();
        // Only direct children are scanned. Child names become keys, and Hashtable.Add throws on a
        // duplicate key, so each child with either component needs a unique name.
        for( int i = 0; i < transform.childCount; i++ )
        {
			var exoifAudioSource = transform.GetChild(i).GetComponent<AudioSourceEx>();
			if(exoifAudioSource != null)
			{
				m_AudioSourses.Add(transform.GetChild(i).name, exoifAudioSource);
			}
			else
			{
				var audioSource = transform.GetChild(i).GetComponent<AudioSource>();
				if( audioSource != null )
				{
					m_AudioSourses.Add(transform.GetChild(i).name, audioSource);
					m_Volumes.Add(transform.GetChild(i).name, audioSource.volume );
				}
			}
        }
    }

    void Start()
    {
		m_Volume = 1.0f;
    }

	void Update()
	{
	}

	public bool IsPlayAudio(string name)
	{
		var exoifAudioSource = GetAudioSourceEx(name);
        if (exoifAudioSource != null)
		{
			return exoifAudioSource.IsPlay();
		}

		var audio = GetAudioSource(name);
        if (audio != null)
		{
			return audio.isPlaying;
		}

		return false;
	}

    /// <summary>
    /// オーディオを再生する。
    /// </summary>
    /// <param name="name">オーディオファイルの名前</param>
    public void PlayAudio( string name, float time = -1 )
    {
        var exoifAudioSource = GetAudioSourceEx(name);
        if (exoifAudioSource != null)
        {
			exoifAudioSource.Volume = m_Volume;
			exoifAudioSource.Play(time);
		}
		else
		{
	        var audio = GetAudioSource(name);
	        if (audio != null)
	        {
				// -1 leaves the current play position; any other value seeks there before playing.
				if(time != -1)
				audio.time = time;
				audio.volume = m_Volumes[name] * m_Volume;
	        	audio.Play();
	        }
		}
		// Recorded even when no source matched the name.
		m_ActivePlayerName = name;
    }

	public void StopAudio(string name)
	{
        var exoifAudioSource = GetAudioSourceEx(name);
        if (exoifAudioSource != null)
		{
			exoifAudioSource.Stop();
		}
		else
		{
			var audio = GetAudioSource(name);
			if( audio != null )
			{
				audio.Stop();
			}
		}
		// Cleared whatever name was stopped, so a later Volume change reaches no source until
		// PlayAudio runs again.
		m_ActivePlayerName = string.Empty;
	}

	public void PauseAudio(string name)
	{
        var exoifAudioSource = GetAudioSourceEx(name); 
        if (exoifAudioSource != null)
		{
			exoifAudioSource.Pause();
		}
		else
		{
			var audio = GetAudioSource(name);
			if( audio != null )
			{
				audio.Pause();
			}
		}
	}

	public void UnPauseAudio(string name)
	{
        var exoifAudioSource = GetAudioSourceEx(name);
        if (exoifAudioSource != null)
		{
			exoifAudioSource.UnPause();
		}
		else
		{
			var audio = GetAudioSource(name);
			if( audio != null )
			{
				audio.UnPause();
			}
		}
	}

    /// <summary>
    /// キャッシュされているオーディオソースを取得する。
    /// 無ければnullが帰る
    /// </summary>
    /// <param name="name">オーディオソースの名前</param>
    /// <returns>オーディオソースを返す。無ければnull</returns>
    AudioSource GetAudioSource(string name)
    {
        if( m_AudioSourses.ContainsKey( name ) )
        {
            object obj = m_AudioSourses[name];

            // The as cast yields null when the cached object is an AudioSourceEx, which is how
            // callers pick the plain-source path.
            return obj as AudioSource;
		}

		return null;
    }

	AudioSourceEx GetAudioSourceEx(string name)
    {
        if( m_AudioSourses.ContainsKey( name ) )
        {
            object obj = m_AudioSourses[name];

            return obj as AudioSourceEx;
        }
		
		return null;
    }
}
