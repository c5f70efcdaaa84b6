/*
 * Behaviour of one pooled insect. OnEnable restarts the "Move" animation and aims at a corner
 * target. For lizards, Update alternates walking and standing still on random timers while
 * steering toward a target that switches between the origin and a random point on a circle of
 * radius m_AreaRange/2; butterflies have no per-frame movement here. Displayed toggles the
 * animator and skinned mesh renderer rather than the GameObject, and InsectManager uses it to tell
 * free pool entries from claimed ones. OnPause freezes Update and the animation and later restores
 * the saved speed.
 */
using UnityEngine;

public class InsectController : MonoBehaviour
{
	private enum Mode {Wait = 0, Walk, Turn, TurnWalk};

	[SerializeField] private InsectManager.InsectType m_Type;
	private InsectManager m_InsectManager;
	[SerializeField] private GameObject m_Character;

	[SerializeField] private Animator m_InsectAnimator;
	[SerializeField] private SkinnedMeshRenderer m_InsectSkinnedMeshRenderer;

	// Variables
	private Vector3 m_upPos;
	/// <summary>
	/// Target in the local space of m_Character's parent; it is compared against localPosition.
	/// </summary>
	private Vector3 m_TargetPos;
	/// <summary>
	/// True while walking; false while standing, with the animator speed at 0.
	/// </summary>
	private bool m_foword = true;
	private float m_AreaRange = 2f;
	private float m_MoveSpeed = 1f;
	/// <summary>
	/// Time spent in the current walk or stand phase, counted with GameManager.DeltaTime.
	/// </summary>
	private float m_TimeCount;
	/// <summary>
	/// Length of the current phase. It starts at 0, so the first Update with a positive delta
	/// switches phase; because m_foword starts true, a lizard's first phase is standing.
	/// </summary>
	private float m_ChangeTime;
	/// <summary>
	/// The setter only acts on a change, so this serialized start value decides whether the first
	/// assignment updates the components.
	/// </summary>
	[SerializeField] private bool m_Displayed = true;
	private bool m_IsPause;
	/// <summary>
	/// Animator speed saved by the last pause, restored on unpause.
	/// </summary>
	private float m_InsectAnimatorSpeed = 1f;

	// property
	public InsectManager.InsectType Type
	{
		get { return m_Type; }
		set { m_Type = value; }
	}
	public InsectManager InsectManager
	{
		get { return m_InsectManager; }
		set { m_InsectManager = value; }
	}
	// Use this for initialization
	private void Start ()
	{
	}

	private void OnEnable ()
	{
		m_InsectAnimator.Play("Move");
		m_TimeCount = 0f;
		// With the default area range 2 this aims at local (1, 0, 1).
		m_TargetPos = new Vector3(m_AreaRange/2.0f, 0f, m_AreaRange/2.0f);
	}

	// Update is called once per frame
	private void Update ()
	{
		if (m_IsPause) 
		{
			return;
		}

		if (m_Type == InsectManager.InsectType.Lizard) 
		{
			float deltaTime = GameManager.Instance.DeltaTime;
			m_TimeCount += deltaTime;

			if(m_foword)
			{
				m_Character.transform.Translate(Vector3.forward * m_MoveSpeed* deltaTime);
				// Slerp with factor deltaTime turns gradually; at 60 fps each frame covers about
				// 1/60 of the remaining angle.
				m_Character.transform.localRotation = Quaternion.Slerp(m_Character.transform.localRotation, 
				                                                       Quaternion.LookRotation(m_TargetPos - m_Character.transform.localPosition), 1f * deltaTime);
				if(m_InsectAnimator.speed != 1f) 
				{
					m_InsectAnimator.speed = 1f;
				}
			}
			else {
				if(m_InsectAnimator.speed != 0f) 
				{
					m_InsectAnimator.speed = 0f;
				}
			}
			float distance = Vector3.Distance(m_TargetPos, m_Character.transform.localPosition);
			// Within 0.5 units of the target: an off-origin target is replaced by the origin; at
			// the origin a new point is picked on the circle at the current yaw plus a
			// whole-degree offset from -90 to 89.
			if(distance < 0.5)
			{
				if(Vector3.zero != m_TargetPos) 
				{
					m_TargetPos = Vector3.zero;
				}
				else 
				{
					float angle = m_Character.transform.localEulerAngles.y;
					angle += Random.Range(-90, 90);
					// Example: angle 90 with range 2 gives (cos 90°, 0, sin 90°) × 1 = (0, 0, 1).
					m_TargetPos = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * (m_AreaRange/2.0f),0f,Mathf.Sin(angle * Mathf.Deg2Rad) * (m_AreaRange/2.0f));
				}
			}
			else if(m_TimeCount>m_ChangeTime)
			{
				// A standing lizard has a 30% chance to walk for 2 to 3 seconds; in every other
				// case it stands for 1 to 1.5 seconds.
				if(!m_foword && 0.7f < Random.value) 
				{
					m_foword = true;
					m_ChangeTime = Random.Range(2f, 3f);
				}
				else {
					m_foword = false;
					m_ChangeTime = Random.Range(1f, 1.5f);
				}
				
				m_TimeCount = 0f;
			}
		}
		else 
		{
			// Butterfly
			
		}
	}

	#region properties
	public bool Displayed
	{
		get
		{
			return m_Displayed;
		}
		set
		{
			if(m_Displayed != value)
			{
				m_Displayed = value;
				SetDisplayed(m_Displayed);
			}
		}
	}
	#endregion properties

	#region public procedures
	private void SetDisplayed (bool displayed)
	{
		// The GameObject stays active, so Update keeps running while the insect is hidden.
		m_Displayed = displayed;
		m_InsectAnimator.enabled = displayed;
		m_InsectSkinnedMeshRenderer.enabled = displayed;
	}
	/// <summary>
	/// Hides a displayed insect; it does not move or reparent it.
	/// </summary>
	public void Reset ()
	{
		if (Displayed) 
		{
			Displayed = false;
		}
	}
	public void OnPause (bool isPause)
	{
		m_IsPause = isPause;
		if (isPause) 
		{
			m_InsectAnimatorSpeed = m_InsectAnimator.speed;
			m_InsectAnimator.speed = 0f;
		}
		else 
		{
			m_InsectAnimator.speed = m_InsectAnimatorSpeed;
		}
	}
	#endregion
}
