/*
 * Holds the sound-effect sources set in the inspector and hands them out by SEType, whose integer
 * value is the array index, so the array order must follow the enum. Awake records each source's
 * authored volume. SetSeVolume scales every source by that volume times a master value, then
 * passes the same value on to the sub-character manager and the rolling-stone generator. Start
 * applies a master value of 1.
 */
using UnityEngine;

public class AudioSEManager : MonoBehaviour
{
	[SerializeField]
	SubCharacterManager m_SubCharacterManager;

	[SerializeField]
	RollingStoneGenerator m_RollingStoneGenerator;

	/// <summary>
	/// Slot i must hold the source for the SEType whose value is i; for example
	/// GetAudioSource(SEType.PowerUp) returns m_SEList[10].
	/// </summary>
	[SerializeField]
	AudioSource[] m_SEList = null;

	public enum SEType
	{
		Coin = 0,
		Helicopter,
		TouchSE,
		Jump,
		SuperJump,
		Damage,
		DamageSlash,
		FloatJump,
		ActFart,
		GetCoin,
		PowerUp,
		PowerDown,
		ScaffoldContact,
		ScaffoldBreak,
		KiraKira,
		BoxLidOpen,
		BoxLidDestruction,
		Coins,
		UITap,
		UIBack,
		UISlide,
		UILevelUP,
		UIGagueUp,
		UIFanfare,
		UISelect,
		Smoke,
		Shakin,
		Kirarin,
		ChaserRun,
		DropClashDamage,
		CostumeSwitch,
		CapturedDamage,
		GetSpItem,
		GetBatchyIcon,
		BatchyIconComp,
		UIGachaNewCharacter,
		UIAchievement
	}

	/// <summary>
	/// Each named accessor goes through GetAudioSource, so it yields null when the array has no
	/// slot for that type.
	/// </summary>
	public AudioSource PowerUpSE
	{
		get
		{
			return GetAudioSource(SEType.PowerUp);
		}
	}
	public AudioSource PowerDownSE
	{
		get
		{
			return GetAudioSource(SEType.PowerDown);
		}
	}
	public AudioSource GetCoinSE
	{
		get
		{
			return GetAudioSource(SEType.GetCoin);
		}
	}
	public AudioSource ScaffoldContactSE
	{
		get
		{
			return GetAudioSource(SEType.ScaffoldContact);
		}
	}

	public AudioSource ScaffoldBreakSE
	{
		get
		{
			return GetAudioSource(SEType.ScaffoldBreak);
		}
	}

	public AudioSource UITap
	{
		get
		{
			return GetAudioSource(SEType.UITap);
		}
	}

	public AudioSource Smoke
	{
		get
		{
			return GetAudioSource(SEType.Smoke);
		}
	}
		
	public AudioSource Shakin
	{
		get
		{
			return GetAudioSource(SEType.Shakin);
		}
	}

	public AudioSource Kirarin
	{
		get
		{
			return GetAudioSource(SEType.Kirarin);
		}
	}

	public AudioSource DropClashDamage
	{
		get
		{
			return GetAudioSource(SEType.DropClashDamage);
		}
	}

	public AudioSource CostumeSwitch
	{
		get
		{
			return GetAudioSource(SEType.CostumeSwitch);
		}
	}

	public AudioSource CapturedDamage
	{
		get
		{
			return GetAudioSource(SEType.CapturedDamage);
		}
	}

	public AudioSource GetSpItem
	{
		get
		{
			return GetAudioSource(SEType.GetSpItem);
		}
	}

	public AudioSource GetBatchyIcon
	{
		get
		{
			return GetAudioSource(SEType.GetBatchyIcon);
		}
	}

	public AudioSource BatchyIconComp
	{
		get
		{
			return GetAudioSource(SEType.BatchyIconComp);
		}
	}

	public AudioSource Kirakira
	{
		get
		{
			return GetAudioSource(SEType.KiraKira);
		}
	}

	public AudioSource BoxLidOpen
	{
		get
		{
			return GetAudioSource(SEType.BoxLidOpen);
		}
	}

	public AudioSource BoxLidDestruction
	{
		get
		{
			return GetAudioSource(SEType.BoxLidDestruction);
		}
	}

	public AudioSource Coins
	{
		get
		{
			return GetAudioSource(SEType.Coins);
		}
	}

	/// <summary>
	/// Authored volumes captured once in Awake, parallel to m_SEList.
	/// </summary>
	private float[] m_SERatios;
	private float m_Volume;

	public float Volume
	{
		set
		{
			m_Volume = value;
			SetSeVolume(m_Volume);
		}
		get
		{
			return m_Volume;
		}
	}

	/// <summary>
	/// Ratios come from the original volumes, so repeated master changes don't compound: an
	/// authored 0.8 with master 0.5 gives 0.4, and master 1 afterwards restores 0.8.
	/// </summary>
	void Awake()
	{
		if (m_SEList != null)
		{
			m_SERatios = new float[m_SEList.Length];
			for (int i = 0; i < m_SERatios.Length; ++i)
			{
				m_SERatios[i] = m_SEList[i].volume;
			}
		}
	}
		
	/// <summary>
	/// An index at or past the array length returns null instead of throwing.
	/// </summary>
	public AudioSource GetAudioSource( SEType type ){
		int rIndex = (int)type;
		if( rIndex < m_SEList.Length ){
			return m_SEList[ rIndex ];
		}
		return null;
	}


	public void SetSeVolume(float vol)
	{
		if( m_SEList != null ){
			for(int i = 0; i< m_SEList.Length; ++i)
			{
				m_SEList[i].volume = m_SERatios[i] * vol;
			}
		}
		// The two managers get the raw master value, not a ratio-scaled one.
		m_SubCharacterManager.SetSeVolume(vol);
		m_RollingStoneGenerator.SetSeVolume(vol);
	}

	public void StopAllSE()
	{
		for(int i = 0; i< m_SEList.Length;++i)
		{
			m_SEList[i].Stop();
		}
	}

	void Start()
	{
		SetSeVolume(1.0f);
	}
}
