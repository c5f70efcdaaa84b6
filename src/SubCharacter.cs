/*
 * A follower that waits on the stage until the player touches it, then trails its target by
 * jumping after it. TouchCharacter activates it, registers it with the player and plays the pickup
 * effect and sound, while ActivateTracking puts one straight into following at a given position.
 * Update picks between copying the target's super jump and ordinary chase hops, and spins the
 * model while inactive. LevelUp resets the merged followers and itself, then asks
 * SubCharacterManager for a higher rank at the same spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubCharacter : Character
{
    public const string TRIGGER_IS_JUMP = "IsJump";
    public const string FLG_IS_WAIT = "IsWait";
    public const string TRIGGER_START_RESET = "StartReset";

    /// <summary>
    /// 同種の分身数を持つ
    /// </summary>
    public enum CharacterType : int
    {
        /// <summary>
        /// LevelUp passes this value to SubCharacterLevelUp to decide which higher rank is spawned.
        /// </summary>
        One = 0,
        Ten,
        Hundred,
    }

    [SerializeField]
    protected Collider m_Collider = null;
    [SerializeField]
    AudioSource m_GetSE = null;
    [SerializeField]
    CharacterType m_Type = CharacterType.One;

    [SerializeField]
    protected float m_RotateSpeed = 0f;

    /// <summary>
    /// Set by the last chase jump: true when no stage ground was found ahead, and it chooses the
    /// horizontal speed used during that jump.
    /// </summary>
    private bool m_LongJump = false;

    protected Character m_TargetCharacter = null;

	SubCharacterManager m_SubCharacterManager = null;

	EffectController m_GlitterPerticle = null;

	[SerializeField]
	SceneResourceManager m_SceneResourceManager = null;

	public float Distance
	{
		get { return m_Distance; }
		set { m_Distance = value; }
	}

    public CharacterType Type
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public Character TargetCharacter
    {
        get { return m_TargetCharacter; }
        set { m_TargetCharacter = value; }
    }

	public SubCharacterManager SubCharacterManager
	{
		get { return m_SubCharacterManager; }
		set { m_SubCharacterManager = value; }
	}

	public EffectController GlitterPerticle
	{
		get { return m_GlitterPerticle; }
		set{ m_GlitterPerticle = value; }
	}

    protected override void Awake()
    {
        base.GetOverHeight = 3.5f;
    }

    protected override void Start ()
    {
        base.Start ();
    }

	void OnDisable()
	{
		PerticleReset ();
	}

	void OnEnable()
	{
		// A re-enabled instance starts with the wait flag cleared and no stale jump or reset
		// triggers queued.
		this.Animator.SetBool (FLG_IS_WAIT, false);
		this.Animator.ResetTrigger (TRIGGER_IS_JUMP);
		this.Animator.ResetTrigger (TRIGGER_START_RESET);
	}

	[SerializeField]
    float m_JumpPower = -50.0f;

    float m_GetSEVolRatio = 1f;

    /// <summary>
    /// ジャンプ移動距離
    /// </summary>
    public float m_Distance = 0.5f;
    protected float m_ChaseSpeed = 0.8f;

    List<SubCharacter> m_MargeSubCharacter = new List<SubCharacter>();

    protected override void Update()
    {
        // Chasing runs only while active and in Game status; base.Update still runs on every path.
        if (base.IsActive && GameManager.Instance.Status == GameManager.GameStatus.Game)
		{

            //fix.追いかける対象がいなければ処理を行わない
            if (null == m_TargetCharacter)
            {
                return;
            }

            // Positive when the target stands higher than this character, and both branches key
            // off this value.
            float heightDistance = m_TargetCharacter.GroundPos.y - this.GroundPos.y;


            //スーパーモードならば、追加移動
			if ( m_TargetCharacter.SuperJumpMode && m_TargetCharacter.IsJumping && heightDistance >= 10.0f)
			{
				//ジャンプが開始されていないならジャンプさせる
				if( false == IsJumping )
				{
					// Reached only while the target is super jumping, airborne and at least 10
					// units higher, so the follower takes the target's walk speed and launches
					// once.
					WalkSpeed	= m_TargetCharacter.WalkSpeed;
					Jump ( m_JumpPower, false );
				}

				//要所要所をスーパージャンプに合わせて、動作を強制変更する
				SuperJumpMode	= m_TargetCharacter.SuperJumpMode;

				//fix.ジャンプは必ず最後までやる
				MaxJumpHeightLimit	= 100.0f;

				//リセット系の処理は必ずジャンプさせて終了させる
				PlayerCharacter player = (PlayerCharacter)m_TargetCharacter;

				//ジャンプが続いている間は処理を行う。
				//プレイヤーが一定時間たったら、追加ジャンプ処理をとめる
				if( IsJumping && JumpTriggerTime < player.SuperJumpAddForceTime)
				{
					// JumpTriggerTime grows by the game's delta time until it reaches the player's
					// SuperJumpAddForceTime, and past 0.05 seconds gravity switches to the
					// player's super jump gravity.
					float deltaTime = GameManager.Instance.DeltaTime;

					JumpTriggerTime += deltaTime;

					//ジャンプしてから、一定時間経過したら、追加ジャンプ力を加える
					if( 0.05f < JumpTriggerTime )
					{
						Gravity = player.SuperJumpGravity;
					}
				}
			}
            else
            {
				//上記の条件を満たしていない場合には、通常の追いかけ処理

				//フィールドにタッチした時に高さの計測でバグるので、近づいたら追跡をやめる。
				//追跡対象との距離自体が離れたら止まる処理
				if (heightDistance > m_Distance && !this.IsJumping)
				{
					RaycastHit hit;
					// The ray starts one unit ahead along the facing direction and one unit up,
					// then looks 5 units down on the stage layer. With ground found the hop uses
					// 20 to 30 percent of m_JumpPower, e.g. -50 × 0.25 = -12.5, and without ground
					// the full power is used and marked long.
					Vector3 dir = CharacterBaseObject.transform.rotation * Vector3.forward;

					Vector3 ray = CharacterBaseObject.transform.position + dir * 1f;
					ray.y ++;

					bool intersect = Physics.Raycast ( ray  ,Vector3.down , out hit, 5, LayerMasks.Stage);

					if( intersect )
					{
						Jump(m_JumpPower * (0.2f + UnityEngine.Random.value * 0.1f), false);
						m_LongJump = false;
					}
					else
					{
						Jump(m_JumpPower, false);
						m_LongJump = true;
					}
					Animator.SetTrigger(TRIGGER_IS_JUMP);
				}

				//fix.自分から飛んでいる最中には、常に目標に向かって移動方向を変化させる。
				if( this.IsJumping )
				{
					if( false == m_LongJump  )
					{
						// With a target walk speed of 4, a short hop moves at 0.8 × 4 = 3.2, or 8
						// when the target is more than 5 units higher, and a long jump moves at
						// 1.5 × 4 = 6.
						float chaseDistane = m_ChaseSpeed * m_TargetCharacter.WalkSpeed;

						//飛距離が一定以上の場合には、プレイヤーに追いつくように距離を速くする
						if( heightDistance > 5.0f )
						{
							chaseDistane = m_TargetCharacter.WalkSpeed * 2;
						}
						WalkSpeed = chaseDistane;
					}
					else
					{
						WalkSpeed = 1.5f * m_TargetCharacter.WalkSpeed;
					}
				}

                //落下死
                if (this.CharacterBaseObject.transform.position.y < base.transform.position.y - 1)
                {
                }
            }
		}
		//非活性時に回転させる
		else if (!base.IsActive && m_RotateSpeed != 0f)
		{
			// Turns the model about the vertical axis by m_RotateSpeed degrees per second while
			// waiting to be picked up.
			CharacterBaseObject.transform.Rotate( Vector3.up, m_RotateSpeed * Time.deltaTime);

		}
		base.Update ();
	}

	public override void Reset ()
    {
		base.Reset();

        // The collider turns back on so the character can be touched again, and m_Distance becomes
        // 0, so any positive height gap starts a chase jump.
        IsActive = false;
        m_Collider.enabled = true;
        m_Distance = 0f;
        this.gameObject.SetActive(false);
    }

    public override void TouchCharacter(Character character, Collider collider)
    {
        if (GameManager.Instance.Status != GameManager.GameStatus.Game)
        {
            return;
        }

        //プレイヤー当たり判定
        PlayerCharacter player = character as PlayerCharacter;
        // Touches from anything other than the player are ignored.
        if (player == null)
        {
            return;
        }

        this.IsActive = true;

        m_Collider.enabled = false;

        // Pickup gives a half-power hop before following begins.
        Jump(m_JumpPower * 0.5f, false);

        player.AddSubCharacter(this);

        m_TargetCharacter = player;

		CharacterBaseObject.transform.localRotation = Quaternion.identity;

		this.Animator.SetBool(FLG_IS_WAIT, true);

		PerticleReset ();

		// The pickup effect plays 1.5 units above this character.
		Vector3 eff_pos = transform.position;
		eff_pos.y += 1.5f;
		m_SceneResourceManager.GetEffectManager.PlayEffect (eff_pos, 0.5f);

		if (null != m_GetSE)
        {
			m_GetSE.Play ();
        }
    }

	public void ActivateTracking(Character tCharcter, Vector3 pos)
	{
		// Unlike a touch, this skips the hop, player registration, effect and sound.
		m_TargetCharacter = tCharcter;
		transform.position = pos;
		this.gameObject.SetActive (true);
		this.IsActive = true;
		m_Collider.enabled = false;
		this.Animator.SetBool(FLG_IS_WAIT, true);
	}

    public List<SubCharacter> MargeSubCharacter
    {
        get { return m_MargeSubCharacter; }
        set { m_MargeSubCharacter = value; }
    }

    /// <summary>
    /// 強くなる/レベルアップ
    /// </summary>
    public void LevelUp()
    {
        Vector3 pos = this.transform.position;

        // The position is read before any reset and handed to the manager for the new character.
        for (int i = 0; i < m_MargeSubCharacter.Count; i++)
        {
            m_MargeSubCharacter[i].Reset();
        }

        this.Reset();

        //合わせて一個上位の分身を作る
        m_SubCharacterManager.SubCharacterLevelUp(m_Type, pos);
    }

    void PerticleReset()
    {
		// The reference is dropped after Reset, so a second call from OnDisable or a touch does
		// nothing.
		if (null != m_GlitterPerticle)
        {
			m_GlitterPerticle.Reset ();
            m_GlitterPerticle = null;
        }
    }

    /// <summary>
    /// SE設定
    /// </summary>
    /// <param name="vol"></param>
    public void SetSeVolume(float vol)
    {
        this.m_GetSE.volume = this.m_GetSEVolRatio * vol;
    }
}
