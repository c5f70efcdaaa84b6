/*
 * A pooled stone that caps its speed, swaps its mesh and break effect to match the stage's sky
 * kind, shatters when touched by certain named colliders, and plays sounds for landing, contact
 * and breaking. Destruction shows the break effect and deactivates the object half a second later;
 * OnDisable then restores collider, gravity, mesh and position so the generator can reuse it.
 */
using UnityEngine;

public class RollingStoneSnag : Snag
{
    [System.Serializable]
    public class StoneVariation
    {
        [SerializeField]
        private SkyManager.Kind m_kindType;
        public SkyManager.Kind KindType { get { return m_kindType; } }

        [SerializeField]
        private MeshRenderer m_NormalRock;
        public MeshRenderer NormalRock { get { return m_NormalRock; } }

        [SerializeField]
        private SnagBreakController m_SnagBreakController;
        public SnagBreakController SnagBreakController { get { return m_SnagBreakController; } }
    }

    public Rigidbody RSRigidbody { get { return RigidBody;} }

    [SerializeField]
    private GameObject m_FireObject;

    [SerializeField]
    private AudioSource m_RockDestruction;
    [SerializeField]
    private AudioSource m_RockContact;

    [SerializeField]
    private StoneVariation[] m_Variations;

    private StoneVariation m_CurrentVariation;
    
	private float m_LimitSpeed = 20;
	private float m_RockDestructionVolRatio = 1.0f;
	private float m_RockLandedVolRatio = 1.0f;
	private float m_RockContactRatio = 1.0f;

	public float LimitSpeed { get { return m_LimitSpeed; } set { m_LimitSpeed = value; } }

	public bool IsFireStone{ get{ return m_FireObject.activeSelf; } set{ m_FireObject.SetActive(value); } }

    public StoneVariation CurrentVariation{ get { return m_CurrentVariation; } set { m_CurrentVariation = value; } }


    void Awake()
    {
        // Variation 0 is the default and is shown; every other variation's mesh and break effect
        // start hidden.
        m_CurrentVariation = m_Variations[0];
        m_CurrentVariation.SnagBreakController.gameObject.SetActive(false);
        m_CurrentVariation.NormalRock.enabled = true;
        for (int i = 1; i < m_Variations.Length; i++)
        {
            if (m_Variations[i].NormalRock.enabled)
            {
                m_Variations[i].NormalRock.enabled = false;
            }
            if (m_Variations[i].SnagBreakController.gameObject.activeSelf)
            {
                m_Variations[i].SnagBreakController.gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
	{
		// Undoes what Destruction and pausing changed, so a reused stone starts whole, solid and
		// falling.
		m_IsPause = false;
		m_Collider.enabled = true;
		this.gameObject.transform.position = Vector3.zero;
        m_CurrentVariation.NormalRock.enabled = true;
        m_CurrentVariation.SnagBreakController.gameObject.SetActive(false);
		this.RigidBody.useGravity = true;
	}

    protected override void Start()
    {
        base.Start();
    }
    
    void FixedUpdate()
    {
		// Clamps speed without changing direction: a velocity of magnitude 25 with limit 20 is
		// scaled down to 20.
		if(m_LimitSpeed <= m_RigidBody.velocity.magnitude)
		{
			m_RigidBody.velocity = m_RigidBody.velocity.normalized * m_LimitSpeed;
		}
	}
    
    protected override void Update()
    {
		if(m_IsPause)
		{
			return;
		}

		base.Update();

        m_RigidBody.isKinematic = false;
		// Falling 30 units below the player's ground returns the stone to the pool, made kinematic
		// first.
		if(GameManager.Instance.Player.GroundPos.y > transform.position.y + 30.0f)
		{
			m_RigidBody.isKinematic = true;
			this.gameObject.SetActive(false);
		}
    }

    protected override void OnTriggerEnter(Collider other)
    {
		// Collider names decide the effect: the two listed ones shatter the stone, another rolling
		// stone plays the contact sound, and the base class still handles pitfall triggers
		// afterwards.
		if( other.name == "UltimateModeCollider" )
		{
            Destruction();
		}
		else if( other.name == "floorShakeCollider" )
		{
            Destruction();
        }
        else
        {
            RollingStoneSnag stone = other.GetComponent<RollingStoneSnag>();
            if( stone != null )
            {
				m_RockContact.Play();
            }
        }

        base.OnTriggerEnter(other);
    }

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
	}

	protected override void SnagLandedEvent()
	{
		float distance = Vector3.Distance( GameManager.Instance.Player.GroundPos, this.transform.position );
		// Within 4 units of the player, a landing makes the player react to a falling stone.
		if(distance <= 4)
		{
			GameManager.Instance.Player.SetReAction( ReActionController.ReAction.FallStone, ReActionController.Side.Center );
		}

		// ゲーム中にしゃがんでいる時に落ちた音が鳴ちゃうので
		if( GameManager.Instance.Status == GameManager.GameStatus.Game )
		{
			RockLanded.Play();
		}
	}

	public void Destruction()
	{
		GameManager.Instance.Player.AddBreakRockCount();

		// Collider off and physics frozen, so the shattering stone neither hits nor moves during
		// the effect.
		m_Collider.enabled = false;
        m_CurrentVariation.NormalRock.enabled = false;
        m_CurrentVariation.SnagBreakController.gameObject.SetActive(true);
		this.RigidBody.velocity = Vector3.zero;
		this.RigidBody.angularVelocity = Vector3.zero;
		this.RigidBody.useGravity = false;

        if (GameManager.Instance.Status == GameManager.GameStatus.Game)
        {
            m_RockDestruction.Play();
        }

        // Invoke finds RockDisable by its name string, so renaming that method stops the
        // deactivation.
        Invoke("RockDisable", 0.5f);
	}

	private void RockDisable()
	{
		this.gameObject.SetActive(false);
	}
    
    public void ChangeKindTYpe(SkyManager.Kind kindType)
    {
        // Returns early when the kind is unchanged; a kind with no matching variation falls back
        // to variation 0. The old mesh and break effect are hidden before the new mesh is shown.
        StoneVariation newVariation = m_Variations[0];
        if (m_CurrentVariation != null && m_CurrentVariation.KindType == kindType) { return; }
        for (int i = 0; i < m_Variations.Length; i++)
        {
            if (m_Variations[i].KindType == kindType)
            {
                newVariation = m_Variations[i];
                break;
            }
        }
        if (m_CurrentVariation != null)
        {
            if (m_CurrentVariation.NormalRock.enabled)
            {
                m_CurrentVariation.NormalRock.enabled = false;
            }
            if (m_CurrentVariation.SnagBreakController.gameObject.activeSelf)
            {
                m_CurrentVariation.SnagBreakController.gameObject.SetActive(false);
            }
        }
        m_CurrentVariation = newVariation;
        m_CurrentVariation.NormalRock.enabled = true;
    }

	public void SetSeVolume(float vol)
	{
		// Each ratio is 1.0, so the stone's sounds take vol directly.
		m_RockDestruction.volume = m_RockDestructionVolRatio * vol;
		RockLanded.volume = m_RockLandedVolRatio * vol;
		m_RockContact.volume = m_RockContactRatio * vol;
	}

	public void OnPauseRollingStone(bool isPause)
	{
		OnPauseSnag(isPause);
	}
}
