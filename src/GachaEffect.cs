/*
 * Animates a ring of child parts under m_EffectRoot that spin around the z axis. Start keeps as
 * many children as fit 360 degrees at a spacing of 2*m_fAngle, cloning the first kept child when
 * there are too few. It then plays or stops according to m_isAutoStart. Update grows the parts
 * over m_StartLength, spins them with a period of m_LoopLength, and shrinks them once the
 * EndAnimation flag is set. The Z key toggles between Play and Stop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャエフェクト
/// </summary>
public class GachaEffect : MonoBehaviour
{
	/// <summary>
	/// 状態
	/// </summary>
	enum Status
	{
		None,
		StartAction,
		LoopAction,
		EndAction,
	}

	/// <summary>
	/// パーティクル
	/// </summary>
	[SerializeField] GameObject m_Particle;

	/// <summary>
	/// 回転で配置するオブジェクト
	/// </summary>
	[SerializeField] Transform m_EffectRoot;

	/// <summary>
	/// 自動再生
	/// </summary>
	[SerializeField] bool m_isAutoStart = false;
	
	/// <summary>
	/// 配置した物体の角度
	/// </summary>
	[SerializeField] float m_fAngle = 30.0f;

	/// <summary>
	/// 一周の時間
	/// </summary>
	[SerializeField] float m_LoopLength = 2.0f;

	/// <summary>
	/// カウントから表示までの時間
	/// </summary>
	[SerializeField] float m_StartLength = 1.0f;

	/// <summary>
	/// 最大サイズ
	/// </summary>
	[SerializeField] Vector2 m_fMaxScale = new Vector2(4.0f, 2.0f);

	/// <summary>
	/// 回転で配置するオブジェクト
	/// </summary>
	List<Transform>		m_AnimationParts;

	/// <summary>
	/// 状態
	/// </summary>
	Status	m_Status;

	/// <summary>
	/// 時間
	/// </summary>
	float	m_fTime;

	float m_EndTime;

	[SerializeField]private bool EndAnimation;

	// ========================================================================
	//    初期化
	// ========================================================================
	
	void Start ()
	{
		// With the default of 30 degrees, parts sit 60 degrees apart, so 360/60 = 6 are kept and
		// any further children are deactivated.
		int iValidAngleCount = 360 / (int)(m_fAngle*2.0f);
		m_AnimationParts = new List<Transform>();
		for ( int i=0; i<m_EffectRoot.childCount; i++ ){
			if ( i<iValidAngleCount ){
				m_EffectRoot.GetChild( i ).gameObject.SetActive( true );
				m_AnimationParts.Add( m_EffectRoot.GetChild( i ) );
			}else{
				m_EffectRoot.GetChild( i ).gameObject.SetActive( false );
			}
		}

		// Cloning needs an existing child to copy, so with no children no parts are created.
		if( m_AnimationParts.Count > 0 && m_AnimationParts.Count < iValidAngleCount ){
			Transform trSample = m_AnimationParts[0];
			int iCreateCount = iValidAngleCount - m_AnimationParts.Count;
			
			for( int i=0; i<iCreateCount; ++i ){
				GameObject copy = UnityEngine.Object.Instantiate( trSample.gameObject ) as GameObject;
				copy.transform.parent = m_EffectRoot;
				copy.transform.localPosition = trSample.localPosition;
				copy.transform.localScale = trSample.localScale;
				copy.transform.localRotation = trSample.localRotation;
				copy.SetActive( true );
				
				m_AnimationParts.Add( copy.transform );
			}
		}
		
		if ( m_isAutoStart ){
			Play();
		}else{
			Stop();
		}
	}
	
	void OnEnable()
	{
		// m_AnimationParts stays null until Start builds it, so Play and Stop do nothing before
		// that point.
		if ( m_AnimationParts != null && m_isAutoStart )
		{
			Play();
		}
	}
	
	void OnDisable()
	{
		if ( m_AnimationParts != null )
		{
			Stop();
		}
	}
	
	/// <summary>
	/// 再生開始
	/// </summary>
	public void Play()
	{
		if ( m_AnimationParts != null )
		{
			m_Status = Status.StartAction;
			
			m_fTime = 0;
			
			for ( int i=0; i<m_AnimationParts.Count; ++i )
			{
				m_AnimationParts[i].gameObject.SetActive( true );
				// Parts start at zero scale, so the StartAction phase grows them from nothing.
				m_AnimationParts[i].localScale = Vector3.zero;
			}
			
			if( m_Particle != null ){
				m_Particle.gameObject.SetActive( true );
			}
		}
	}
	
	/// <summary>
	/// 再生停止
	/// </summary>
	public void Stop()
	{
		if ( m_AnimationParts != null )
		{
			m_Status = Status.None;
			
			m_fTime = 0f;
			
			for ( int i=0; i<m_AnimationParts.Count; ++i )
			{
				m_AnimationParts[i].gameObject.SetActive( false );
			}
			
			if( m_Particle != null ){
				m_Particle.gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		if ( m_Status != Status.None )
		{
			// The inspector flag is consumed once, switching to the end phase and resetting
			// m_EndTime to 0.
			if ( EndAnimation ){
				EndAnimation = false;
				m_Status = Status.EndAction;

				m_EndTime = 0;
			}

			// m_fTime keeps running during the end phase, so the parts go on rotating while
			// m_EndTime drives the shrink.
			m_fTime += Time.deltaTime;
			
			if ( m_Status == Status.StartAction ||
				 m_Status == Status.EndAction )
			{
				float fLengthTime = m_fTime;
				
				if ( m_Status == Status.EndAction )
				{
					m_EndTime += Time.deltaTime;
					fLengthTime = m_EndTime;
				}
				
				if ( fLengthTime >= m_StartLength )
				{
					fLengthTime = m_StartLength;
				}
				
				float	fScaleX = 0;
				float	fScaleY = 0;
				
				if ( m_Status == Status.StartAction )
				{
					// For example, with m_StartLength 1 and max scale (4, 2), a part is at scale
					// (2, 1) after 0.5 s.
					fScaleX = m_fMaxScale.x * fLengthTime/m_StartLength;
					fScaleY = m_fMaxScale.y * fLengthTime/m_StartLength;
				}
				else
				{
					fScaleX = m_fMaxScale.x * (1.0f - fLengthTime/m_StartLength);
					fScaleY = m_fMaxScale.y * (1.0f - fLengthTime/m_StartLength);
				}
				
				
				for ( int i=0; i<m_AnimationParts.Count; ++i )
				{
					// 大きさ変更
					m_AnimationParts[i].localScale = new Vector3( fScaleX, fScaleY, 1 );
				}
				
				// A finished start phase moves to LoopAction. A finished end phase moves to None,
				// which leaves the parts at zero scale but still active.
				if ( fLengthTime >= m_StartLength )
				{
					if ( m_Status == Status.StartAction )
					{
						m_Status = Status.LoopAction;
					}
					else
					{
						m_Status = Status.None;
					}
				}
			}
			else
			{
				// 時間調整
				m_fTime %= m_LoopLength;
			}
			
			// For example, with a 2 s loop and a time of 0.5 s the base angle is 90 degrees, and
			// part i is offset from it by i*2*m_fAngle.
			float	fRetTime = 360 * (m_fTime%m_LoopLength) / m_LoopLength;
			
			for( int i=0; i<m_AnimationParts.Count; ++i ){
				float	fAngle = fRetTime + ( i*m_fAngle*2 );
				m_AnimationParts[i].localRotation = Quaternion.AngleAxis(fAngle, Vector3.forward);
			}
		}
		
		// This key check runs even while the effect is idle, so Z can start playback from None.
		if ( Input.GetKeyDown( KeyCode.Z ) )
		{
			if ( m_Status == Status.None )
			{
				Play();
			}
			else
			{
				Stop();
			}
		}
	}
}
