/*
 * Base behaviour for stones: it tracks airborne and landed state from collider names, returns the
 * stone to its pool when it falls 30 units below the player, and pauses by saving and zeroing
 * velocity. Subclasses react to landings by overriding SnagLandedEvent.
 */
using UnityEngine;

public class Snag : MonoBehaviour
{
	[SerializeField]
	protected Rigidbody m_RigidBody;
	[SerializeField]
	private bool m_ReviseMove;
	[SerializeField]
	protected Collider m_Collider;

	protected Vector3 m_Velocity = Vector3.zero;

	public Rigidbody RigidBody { get { return m_RigidBody; } }
	protected bool m_IsAir = false;
	public bool IsAir { get { return m_IsAir; } set { m_IsAir = value; } }

	[SerializeField]
	private AudioSource m_RockLanded;
	protected AudioSource RockLanded { get { return m_RockLanded; } }

	protected bool m_IsPause;

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
		m_IsPause = false;
		// Clears any pause and re-enables the collider so a reused stone is live again.
		if(!m_Collider.enabled)
		{
			m_Collider.enabled = true;
		}
	}

	protected virtual void Update()
	{
		if(GameManager.Instance.Player.GroundPos.y > transform.position.y + 30.0f)
		{
			this.gameObject.SetActive(false);
		}
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
		if( "pitfallCollider" == collision.collider.name )
		{
			// With m_ReviseMove, a stone entering a pit from the ground stops dead before falling.
			if (m_ReviseMove && !m_IsAir)
				m_RigidBody.velocity = Vector3.zero;
			m_IsAir = true;
		}
		else if( "floorCollider" == collision.collider.name )
		{
			// SnagLandedEvent fires only on a floor hit after being airborne, not on every floor
			// contact.
			if(m_IsAir)
			{
				SnagLandedEvent();
			}
			m_IsAir = false;
		}
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if( "pitfallCollider" == other.name )
		{
			if (m_ReviseMove && !m_IsAir)
				m_RigidBody.velocity = Vector3.zero;
			m_IsAir = true;
		}
	}

	protected virtual void OnCollisionExit(Collision collision)
	{
	}

	protected virtual void SnagLandedEvent()
	{
	}
	
	protected virtual void OnPauseSnag(bool isPause)
	{
		m_IsPause = isPause;
		if( isPause )
		{
			// Linear velocity is saved so unpausing resumes it.
			m_Velocity = this.RigidBody.velocity;
			this.RigidBody.velocity = Vector3.zero;
			this.RigidBody.angularVelocity = Vector3.zero;
			this.RigidBody.useGravity = false;
			m_Collider.enabled = false;
		}
		else
		{
			this.RigidBody.velocity = m_Velocity;
			this.RigidBody.useGravity = true;
			m_Collider.enabled = true;
		}
	}
}
