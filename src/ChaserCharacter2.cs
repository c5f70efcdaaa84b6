/*
 * Chases the player up the stage, staying inactive until the player's ground height reaches 20. In
 * each Game-state frame it compares the player's ground height with its own and jumps when the gap
 * exceeds m_Distance: a short hop when ground lies ahead, a long jump otherwise. Touching the
 * penalty trigger starts a dash with faster air speed and an enabled collider; the dash ends once
 * the chaser reaches the target height captured when it began. Touching the player during play
 * kills it.
 */
using UnityEngine;

public class ChaserCharacter2 : Character {

	public enum ChaseMode : int{
		Wait = 0,//待機Wait
		Chase,
		Dash,
		Tired,//疲れ			
	}

	[SerializeField]
	protected Collider m_Collider;

	[SerializeField]
	private PenaltyTrigger m_PenaltyTrigger;	// プレイヤの進路塞ぎ検出トリガ

	private Character m_TargetCharacter;
	private Vector3 TargetGroundPos;

	protected float m_ChaseSpeed = 1.0f;
	private float m_ActionStartHeight = 20.0f;

	public float m_Distance;
	public ChaseMode m_ChaseMode;
	private float m_JumpPower = -50;

	private Vector3 m_StPos;

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		// 飛び越えるのに必要
		GetOverHeight = 2.0f;
		m_StPos = transform.position;
	}

	private bool IslongJump;

	protected override void Start () {
		base.Start ();

		m_TargetCharacter = GameManager.Instance.Player;

		m_ChaseSpeed = 0.8f;
	}
	
	// Update is called once per frame
	protected override void Update () {

		if( IsActive && GameManager.Instance.Status == GameManager.GameStatus.Game )	// Game開始で出現する
		{
			bool movedToStageBottom = false;

			//フィールド下にいた場合は中央周辺に戻す
			if (transform.position.y <= GameManager.Instance.Stage.StageBottom) {
				// Returns to the active scaffold's stage-bottom position only once the player is
				// at least 30 high; otherwise it stays below.
				if (30f <= GameManager.Instance.Player.GroundPos.y) {
					if (WalkSpeed > 0) {
						ExternalPositionMove (GameManager.Instance.Stage.ActiveScaffoldStageBottomPosition);
					} else {
						ExternalPositionMove (GameManager.Instance.Stage.ActiveScaffoldStageBottomPosition);
					}
					movedToStageBottom = true;
				}
			}

			if( !movedToStageBottom )
			{
				if( m_ChaseMode == ChaseMode.Chase )
				{
					TargetGroundPos = m_TargetCharacter.GroundPos;
				}
			
				// In Dash mode TargetGroundPos stays at the value captured by DashStart.
				float dist = TargetGroundPos.y - GroundPos.y;

				if( dist > m_Distance && !IsJumping)
				{
					RaycastHit hit;
					hit = new RaycastHit();

					Vector3 
						forwardDir = CharacterBaseObject.transform.rotation * Vector3.forward,
						stPos = CharacterBaseObject.transform.position + forwardDir * 1.0f;
					// Looks for stage ground one unit ahead, casting from one unit above the base
					// object down 5 units. A hit gives a hop of power -5 to -10; a miss gives the
					// full -50 long jump at 1.5 times the player's walk speed.
					stPos.y++;
					bool isHit = Physics.Raycast( stPos, Vector3.down, out hit, 5, LayerMasks.Stage );

					if( isHit )
					{
						Jump( m_JumpPower * ( 0.1f + Random.value * 0.1f  ), false );
						IslongJump = false;
					}
					else
					{

						Jump( m_JumpPower, false );
						IslongJump = true;
					}
				}

				if( IsJumping )
				{
					if( m_ChaseMode == ChaseMode.Dash )
					{
						// After DashStart this is 4 times the target's walk speed.
						float speed = m_ChaseSpeed * m_TargetCharacter.WalkSpeed;

						WalkSpeed = speed;
					}
					else
					{
						WalkSpeed = m_TargetCharacter.WalkSpeed;
					}
				if(IslongJump){
						WalkSpeed = 1.5f * m_TargetCharacter.WalkSpeed;
					}
					Animator.SetBool("IsWait", false);
				}
				else
				{
					Animator.SetBool("IsWait", true);
				}

				if( m_ChaseMode == ChaseMode.Chase )
				{
					// トリガに触れたら
					if( null != m_PenaltyTrigger && m_PenaltyTrigger.IsPenaltyTrigger )
					{
						DashStart();
					}
				}
				else if( m_ChaseMode == ChaseMode.Dash )
				{
					// 地面と接触したらもとに戻す
					if( TargetGroundPos.y <= GroundPos.y )
					{
						DashEnd();
					}

				}
			}
			if( ( GameManager.Instance.Player.Status == CharacterStatus.Die) )
			{
				Animator.SetBool("IsWin", true);
			}

		}
		else if( !IsActive )
		{
			// Wakes when the player reaches m_ActionStartHeight and moves back to its Awake
			// position.
			if( m_ActionStartHeight <= GameManager.Instance.Player.GroundPos.y )
			{
				IsActive = true;
				transform.position = m_StPos;
			}
		}

		base.Update ();
	}


	public override void Reset ()
	{

		base.Reset ();

		transform.rotation = Quaternion.AngleAxis( 150 + Random.value * 10, Vector3.up );
		transform.position = Vector3.zero;

		transform.Translate( GameManager.Instance.Stage.Radius, 0, 0 );

		IsActive = false;
		if( null != Animator )
		{
			Animator.SetBool("IsWait", true);
			Animator.SetBool("IsWin", false);
		}
		DashEnd();
	}

	public override void TouchCharacter( Character character, Collider collider )
	{
		if( GameManager.Instance.Status != GameManager.GameStatus.Game )
		{
			return;
		}

		PlayerCharacter p = (object)character as PlayerCharacter;
		if( p == null )
		{
			return;
		}
		Animator.SetBool("IsWait", false);
		Animator.SetBool("IsWin", true);
		p.SetStatus( CharacterStatus.Die, 3 );	// 生存競争でプレイヤが負けた場合はViewを動かすために別の引数を渡す
	}
	
	public void DashEnd()
	{
		// The collider is enabled only while dashing.
		m_Collider.enabled = false;

		m_ChaseSpeed = 1.0f;
		// In Chase mode it jumps only when the player is more than 20 units higher.
		m_Distance = 20;

		m_ChaseMode = ChaseMode.Chase;
	}

	public void DashStart()
	{
		m_Collider.enabled = true;

		// 突進。
		m_ChaseSpeed = 4.0f;
		// A zero distance makes it jump whenever the target is above it.
		m_Distance = 0.0f;

		TargetGroundPos = m_TargetCharacter.GroundPos;
		m_ChaseMode = ChaseMode.Dash;

	}

}
