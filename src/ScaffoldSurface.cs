/*
 * Tracks a scaffold surface's hit state. Contact acts only from Non: it pops a coin and plays
 * animation, effect and sound. Break and FallClash move to Break from any other state, play
 * effects and may place a hole marker. Each schedules Reset after one second, returning the state
 * to Non, and OnEnable also resets so a reactivated surface starts clear. Contact and Break use
 * the resource manager cached in Start.
 */
using UnityEngine;

public class ScaffoldSurface : MonoBehaviour
{
	public enum HitState
	{
		Non = 0,
		Contact,
		Break,
	}

	HitState m_HitState = HitState.Non;

	[SerializeField]
	Animator m_SurfaceAnimator;

	[SerializeField]
	StageScaffold m_StageScaffold = null;

	SceneResourceManager m_SceneResourceManager;
	AudioSEManager m_AudioSEManager;

	public HitState HitCurrentState
	{
		get
		{
			return m_HitState;
		}
	}
	public Animator SurfaceAnimator
	{
		get
		{
			return m_SurfaceAnimator;
		}
	}

	public StageScaffold.GroundTypes GroundType
	{
		get
		{
			return m_StageScaffold.GroundType;
		}
	}

	void Awake()
	{


	}


	void Start(){
		m_SceneResourceManager = GameManager.Instance.Stage.SceneResourceManager;
	}

	void OnEnable()
	{
		Reset();
	}

	public void Contact(Vector3 pos)
	{
		if(HitState.Non == m_HitState)
		{
			m_StageScaffold.PopCoin( pos );

			// The coin pops at the contact point; the effect appears 2 units lower.
			pos.y -= 2.0f;

			m_HitState = HitState.Contact;
			m_SurfaceAnimator.SetTrigger("IsContact");

			m_SceneResourceManager.ScaffoldEffectManager.PlayEffect( pos , 1.0f , GroundType , ScaffoldEffectManager.ContactType.Lower );

			GameManager.Instance.AudioSEManager.ScaffoldContactSE.Play();

			Invoke( "Reset", 1.0f);
		}
	}

	public void Break(Vector3 pos)
	{
		if(HitState.Break != m_HitState)
		{

			m_HitState = HitState.Break;
			m_SurfaceAnimator.SetTrigger("IsContact");

			m_SceneResourceManager.ScaffoldEffectManager.PlayEffect( pos , 1.0f , GroundType , ScaffoldEffectManager.ContactType.Upper );
			m_SceneResourceManager.DumyHoleObjtManager.SetDumyHole(pos,GroundType);

			GameManager.Instance.AudioSEManager.ScaffoldBreakSE.Play();

			// A Break during a Contact cancels its pending Reset, so the one-second window
			// restarts from the break.
			CancelInvoke();
			Invoke( "Reset", 1.0f);
		}
	}

	public void FallClash(Vector3 pos, bool dumyHole = false)
	{
		if(HitState.Break != m_HitState)
		{
			m_HitState = HitState.Break;

			GameManager.Instance.Stage.SceneResourceManager.ScaffoldEffectManager.PlayEffect( pos , 1.0f , GroundType , ScaffoldEffectManager.ContactType.Upper );
			// With a hole, the marker takes this surface's rotation and no sound plays; without
			// one, only the contact sound plays.
			if (dumyHole) {
				GameManager.Instance.Stage.SceneResourceManager.DumyHoleObjtManager.SetDumyHole (pos, GroundType, gameObject);
			} else {
				GameManager.Instance.AudioSEManager.ScaffoldContactSE.Play();
			}
			CancelInvoke();
			Invoke( "Reset", 1.0f);
		}
	}

	public void Reset()
	{
		CancelInvoke();
		m_HitState = HitState.Non;
	}
}
