/*
 * Moves a character around a circular stage and keeps it on the terrain using two objects. This
 * transform tracks the ground line, while a separate base object carries the height of jumps and
 * falls. Each active Update either runs UpdateMove, which steps forward and snaps the position
 * onto the stage circle through AdjustStagePosition, or applies a queued one-frame external move.
 * ValidateFloor then casts rays down to land, fall or clamp the character, and it refreshes the
 * ground flags that Jump reads. Jump sets m_Gravity negative to lift the base object, and
 * ValidateFloor adds gravity back each airborne frame until it lands.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	/// <summary>
	/// Written into m_MaxHeight at the end of every active Update.
	/// </summary>
	private const int HEIGHT_COUNT_STOP = 99999;
	public enum CharacterStatus: int {
		Wait = 0,
		Walk = 1,
		Jump = 2,
		Run = 3,
		Die = 4,
	};

	/// <summary>
	/// Vertical speed applied downward each frame. Positive values lower the base object and
	/// negative values, set by Jump, raise it; landing resets it to zero.
	/// </summary>
	private float m_Gravity;
	public float Gravity {
		get {
			return m_Gravity;
		}
		set {
			m_Gravity = value;
		}
	}

	private float m_WalkSpeed = 10f;
	public float WalkSpeed {
		get {
			return m_WalkSpeed;
		}
		set {
			m_WalkSpeed = value;
		}
	}

	/// <summary>
	/// Body object positioned apart from this transform: the transform follows the ground line,
	/// while this object holds the jump or fall height.
	/// </summary>
	[SerializeField]
	private GameObject m_CharacterBaseObject;

	[SerializeField]
	private Animator m_Animator;
	public Animator Animator {
		get {
			return m_Animator;
		}
	}

	private bool m_IsActive;
	public bool IsActive {
		get {
			return m_IsActive;
		}
		set {
			m_IsActive = value;
		}
	}

	[SerializeField]
	private bool m_CanFly;
	public bool CanFly {
		get {
			return m_CanFly;
		}
		set {
			m_CanFly = value;
		}
	}

	public GameObject CharacterBaseObject {
		get {
			return m_CharacterBaseObject;
		}
	}

	/// <summary>
	/// Position of this transform at the end of the last ValidateFloor; the next call uses it as
	/// the previous ground height.
	/// </summary>
	private Vector3 m_GroundPos;
	public Vector3 GroundPos {
		get {
			return m_GroundPos;
		}
		set {
			m_GroundPos = value;
		}
	}

	/// <summary>
	/// Taken from this transform whenever ValidateFloor ends while not jumping and with a
	/// stage-layer ray hit.
	/// </summary>
	private Vector3 m_OnScaffoldLastPos;
	public Vector3 OnScaffoldLastPos{
		get{
			return m_OnScaffoldLastPos;
		}
		set {
			m_OnScaffoldLastPos = value;
		}
	}

	private bool m_IsJumping;
	public bool IsJumping {
		get {
			return m_IsJumping;
		}
		set {
			m_IsJumping = value;
		}
	}

	/// <summary>
	/// True when the last ValidateFloor found the character walking with terrain within twice
	/// GetOverHeight below the ray start; Jump requires it.
	/// </summary>
	private bool m_BeJump;
	public bool BeJump {
		get {
			return m_BeJump;
		}
	}

	/// <summary>
	/// True when walking with a stage-layer hit within GetOverHeight plus buf times delta of the
	/// ray start.
	/// </summary>
	private bool m_IsOnScaffold;
	public bool IsOnScaffold {
		get {
			return m_IsOnScaffold;
		}
	}

	private bool m_IsOnRock;
	public bool IsOnRock {
		get {
			return m_IsOnRock;
		}
		set {
			m_IsOnRock = value;
		}
	}

	private CharacterStatus m_Status;
	public CharacterStatus Status {
		get {
			return m_Status;
		}
	}


	private CharacterStatus m_BeforeStatus;
	public CharacterStatus BeforeStatus {
		get {
			return m_BeforeStatus;
		}
		set {
			m_BeforeStatus = value;
		}
	}

	private bool m_JumpTrigger;
	public bool JumpTrigger {
		get {
			return m_JumpTrigger;
		}
		set {
			m_JumpTrigger = value;
		}
	}
	private float m_JumpTriggerTime;
	public float JumpTriggerTime
	{
		get
		{
			return m_JumpTriggerTime;
		}
		set
		{
			m_JumpTriggerTime = value;
		}
	}


	[SerializeField]
	private JumpEffect m_JumpEffect;

	protected Vector3 m_ResetPosition;

	private float m_MaxHeight;
	public float MaxHeight
	{
		get
		{
			return m_MaxHeight;
		}
		set
		{
			if( m_MaxHeight > value )
			{
				Debug.Log("stop");
			}
			m_MaxHeight = value;
		}
	}
	private bool m_UseJumpEffect;
	public bool UseJumpEffect{
		get{
			return m_UseJumpEffect;
		}
		set{
			m_UseJumpEffect = value;
		}
	}

	private float m_GroundDistance;
	/// <summary>
	/// Height above the last position at which floor rays start, and the tolerance for landing;
	/// stage-only rays reach three times this far.
	/// </summary>
	private float m_GetOverHeight = 1.0f;
	protected float GetOverHeight
	{
		get
		{
			return m_GetOverHeight;
		}
		set
		{
			m_GetOverHeight = value;
		}
	}
	protected float GroundDistance
	{
		get
		{
			return m_GroundDistance;
		}
	}
	/// <summary>
	/// Last ScaffoldCollider found under a stage ray. Rays that hit other objects do not clear it,
	/// so StageScaffold can describe an earlier surface.
	/// </summary>
	private ScaffoldCollider m_ScaffoldCollider;
	public StageScaffold StageScaffold 
	{
		get 
		{
			if(null != m_ScaffoldCollider)
			{
				return m_ScaffoldCollider.StageScaffold;
			}
			return null;
		}
	}
	// Use this for initialization
	protected virtual void Awake()
	{
	}

	protected virtual void Start () {
		// Start point on the stage circle at angle zero, one unit up; Reset moves the character
		// back here.
		m_ResetPosition = new Vector3(GameManager.Instance.Stage.Radius, 1, 0);
	}

	/// <summary>
	/// Largest height the base object may sit above the ground line; ValidateFloor clamps to it.
	/// </summary>
	private float m_MaxJumpHeightLimit = 7.0f;
	public float MaxJumpHeightLimit
	{
		get
		{
			return m_MaxJumpHeightLimit;
		}
		set
		{
			m_MaxJumpHeightLimit = value;
		}
	}


	private float m_JumpAirTimeCnt;
	public float JumpAirTimeCnt {
		get {
			return m_JumpAirTimeCnt;
		}
		set{
			m_JumpAirTimeCnt = value;
		}
	}


	/// <summary>
	/// Zero means no pending move, so a request to move exactly to the origin is ignored.
	/// </summary>
	private Vector3 m_ExternalMovePos = Vector3.zero;

	/// <summary>
	/// Queues a position that the next active Update applies instead of normal movement.
	/// </summary>
	public virtual void ExternalPositionMove( Vector3 ePos )
	{
		m_ExternalMovePos = ePos;
	}
	// Update is called once per frame

	protected virtual void Update () {
		if( m_IsActive)
		{
			// 特殊な移動（他のオブジェへの着地移動やゲーム終了地点まで飛ばされるなど）
			// 重力計算、地面へのめり込み処理を行わないように
			if( m_ExternalMovePos == Vector3.zero )
			{
				// The base object's height becomes lastPos, so floor rays start above the body
				// rather than the ground line.
				Vector3 v = m_CharacterBaseObject.transform.position;
				Vector3 p = UpdateMove();

				if( m_CanFly == false)
				{
					ValidateFloor( p, v );
				}
				
				// Only characters that are not a PlayerCharacter raise m_MaxHeight to their
				// current ground height.
				if( this as PlayerCharacter == null )
				{
					// このキャラの最高到達点を記録する
					if( m_GroundPos.y > m_MaxHeight )
					{
						m_MaxHeight = m_GroundPos.y;
					}
				}

				LastUpdate();
			}
			else
			{
				// Flying characters are placed directly. Others go through ValidateFloor with the
				// target as both positions, so rays start GetOverHeight above it and reach 30
				// units down.
				if( m_CanFly == true)
				{
					transform.position = m_ExternalMovePos;
					CharacterBaseObject.transform.position = m_ExternalMovePos;
				}
				else
				{
					ValidateFloor( m_ExternalMovePos, m_ExternalMovePos );
				}

				if( this as PlayerCharacter == null )
				{
					// このキャラの最高到達点を記録する
					if( m_GroundPos.y > m_MaxHeight )
					{
						m_MaxHeight = m_GroundPos.y;
					}
				}

				// Cleared so the move lasts a single frame.
				m_ExternalMovePos = Vector3.zero;
			
				LastUpdate();
			}
			// Carries this frame's final status into the next frame.
			m_BeforeStatus = m_Status;
			m_MaxHeight = HEIGHT_COUNT_STOP;
		}
	}

	private float m_externalMoveForward;
	public float ExternalMoveForward
	{
		get {
			return m_externalMoveForward;
		}
		set {
			m_externalMoveForward = value;
		}
	}

	private bool m_superJumpMode;
	public bool SuperJumpMode{
		get{
			return m_superJumpMode;
		}
		set{
			m_superJumpMode = value;
		}
	}
	// 動き
	protected virtual Vector3 UpdateMove()
	{
		// Moves the transform for this frame, then returns the stage-snapped position that
		// ValidateFloor grounds.
		float delta = GameManager.Instance.DeltaTime;

		if (m_CanFly == false)
		{
			// 壁のない空中をジャンプ中なら前方に歩き続ける
			if (this.IsJumping)
			{
				// On foot, WalkSpeed moves the character forward only while jumping; when
				// grounded, only ExternalMoveForward moves it.
				transform.Translate(0, 0, delta * m_WalkSpeed);
			}
			if ((!this.IsJumping) && (m_externalMoveForward != 0)) {
				transform.Translate (0, 0, delta * m_externalMoveForward);
			}
		}
		// 壁に沿って移動
		else
		{
			// Flying uses the current height as input to the stage's height-to-position lookup,
			// advancing it by WalkSpeed per second.
			float ang = transform.position.y;
			ang += m_WalkSpeed * delta;
			Vector3 pos = GameManager.Instance.Stage.GetStagePositionAtHeight( ang );
			transform.position = pos;
		}

		// ステージに対しての角度を正す
		Vector3 retPos = AdjustStagePosition(transform.position);

		return retPos;

	}
	public bool RayHitStage
	{
		get
		{
			return IsRayHitStage_;
		}
	}



	bool IsRayHitStage_;
	bool IsRayHitAll_;
	RaycastHit rayHitStage_ = new RaycastHit();
	RaycastHit rayHitAll_ = new RaycastHit();
	/// <summary>
	/// Faces the character along the circle and projects pos onto it. For example, pos (3, y, 4)
	/// with Radius 10 gives atan2 of about 53°, a yaw of -53° and x,z of (6, 8). A non-positive
	/// WalkSpeed turns it 180° to face backwards.
	/// </summary>
	protected virtual Vector3 AdjustStagePosition( Vector3 pos, bool superJump = false )
	{
		float delta = GameManager.Instance.DeltaTime;
		// 角度として回転させて自らの回転に充てる
		float rad = Mathf.Atan2( pos.z, pos.x );
		// 後ろ走りへの対応。通常走行時は正確に地形の接線回転をいれる（急激な回転を避ける）
		if( 0 < m_WalkSpeed )
		{
			transform.rotation = Quaternion.Euler( 0, -rad * Mathf.Rad2Deg, 0 );
		}
		else
		{
			transform.rotation = Quaternion.Euler( 0, -rad * Mathf.Rad2Deg + 180.0f, 0 );
		}

		// 角度からキャラの位置を求めて移動させる
		float radius = GameManager.Instance.Stage.Radius;

		Vector3 retPos = pos;
		retPos.y = 0;
		retPos = retPos.normalized * radius;


		// 地面に足をつける

		if (superJump)
		{
			// The height comes from the base object rather than pos: with m_Gravity 6 and a 1/60 s
			// frame it drops 0.1, and a negative m_Gravity lifts it.
			retPos.y = m_CharacterBaseObject.transform.position.y - m_Gravity * Time.deltaTime;
		} else{
			retPos.y = m_CharacterBaseObject.transform.position.y - m_Gravity * Time.deltaTime;
		}

	
		return retPos;
	}

	/// <summary>
	/// Both are reset to zero by Jump.
	/// </summary>
	public int FrameCount = 0;
	public float FrameTime = 0;
	/** 足場CGの上を走る高さ調整 */
	protected virtual void ValidateFloor( Vector3 p, Vector3 lastPos )
	{
		// Rays find the ground under p, then choose landing, dying-landing or airborne. The method
		// moves this transform to groundPos and the base object to hitPos, and it updates the
		// flags Jump and others read.
		float delta = GameManager.Instance.DeltaTime;
		float buf = m_Gravity * delta;

		// Stage-only rays are short; rays against stage and rocks reach 10 units, or 30 during an
		// external move.
		float rayDist = m_GetOverHeight * 3;
		float groundDist = 10;
		if ( m_ExternalMovePos != Vector3.zero)
		{
			groundDist = 30;
		}
		m_GroundDistance = groundDist;

		IsRayHitStage_		= false;
		IsRayHitAll_		= false;
		
		// Casts from two points, a quarter unit behind and ahead of p along the base object's
		// facing, and keeps the highest hit of each kind across both.
		Vector3 forwardDir = m_CharacterBaseObject.transform.rotation * Vector3.forward;
		forwardDir *= 0.5f;
		for( int i = 0; i < 2; ++i )
		{
			Vector3 stPos = p - forwardDir * 0.5f + forwardDir * i;
			stPos.y = lastPos.y + m_GetOverHeight;

			RaycastHit hit; hit = new RaycastHit();
			RaycastHit rayHitAll_temp = new RaycastHit();
			bool isHit_hit = false;
			bool isHit_temp = false;

			isHit_hit	= Physics.Raycast( stPos, Vector3.down, out hit, rayDist, LayerMasks.Stage );
			isHit_temp  = Physics.Raycast( stPos, Vector3.down, out rayHitAll_temp, groundDist, LayerMasks.StageAndRocks );

			if( isHit_hit )
			{
				// The first hit of the call is always kept because the flag was cleared above;
				// later hits replace it only if higher.
				if( IsRayHitStage_ == false || rayHitStage_.point.y < hit.point.y )
				{
					IsRayHitStage_ = isHit_hit;
					rayHitStage_ = hit;

					ScaffoldCollider scaffoldCollider = hit.transform.GetComponent<ScaffoldCollider>();
					if( null != scaffoldCollider )
					{
						m_ScaffoldCollider = scaffoldCollider;
					}
				}
			}

			if( isHit_temp )
			{
				if( IsRayHitAll_ == false || rayHitAll_.point.y < rayHitAll_temp.point.y )
				{
					IsRayHitAll_ = isHit_temp;
					rayHitAll_ = rayHitAll_temp;
				}
			}


			if( isHit_temp )
			{
				// Tracks the lowest hit offset from the ray start; the on-foot branch below
				// replaces it with the ray distance.
				if( rayHitAll_temp.point.y - stPos.y  < m_GroundDistance )
				{
					m_GroundDistance = rayHitAll_temp.point.y - stPos.y;
				}
			}
		}

		// キャラがめり込まないよう、地面から押し戻す

		Vector3 groundPos = p;
		// groundPos goes to this transform and hitPos to the base object.
		Vector3 hitPos = Vector3.zero;

		if( m_CanFly == false )	// 飛行しない
		{
			m_GroundDistance = rayHitAll_.distance;

			// Lands when falling or still and the highest hit lies within this frame's drop plus
			// GetOverHeight. With GetOverHeight 1, m_Gravity 6 and delta 1/60, buf is 0.1, so a
			// hit up to 1.1 away lands.
			if( m_Status != Character.CharacterStatus.Die
				&& 0 <= m_Gravity
				&& IsRayHitAll_
				&& rayHitAll_.distance <= buf + m_GetOverHeight )
			{
				if( IsRayHitStage_ )
				{
					groundPos.y = rayHitStage_.point.y;
				}
				// 安定しない足場ラインへうまく乗せるための処置
				if( groundPos.y - m_GroundPos.y > groundDist )
				{
					// A ground rise larger than groundDist over the last ground height is rejected
					// and p's height is kept.
					groundPos.y = p.y;
				}



				hitPos = groundPos;
				// The base object rests on the highest stage or rock hit, while the transform
				// follows the stage surface.
				hitPos.y = rayHitAll_.point.y;

				// 着陸
				m_Gravity = 0.0f;
				if( m_Status != Character.CharacterStatus.Die && m_Status != Character.CharacterStatus.Walk )
				{
					SetStatus( Character.CharacterStatus.Walk );	// とりあえず歩き状態へ
				}
				m_IsJumping = false;
			}
			// ステージ下部への落下のときは強制的に戻さないための条件分岐
			else if( m_Status == Character.CharacterStatus.Die 
			        && 0 <= m_Gravity
			        && IsRayHitStage_
			        && rayHitStage_.distance <= buf + m_GetOverHeight )
			{

				// A dying character lands only on stage-layer ground, not on rocks.
				m_GroundDistance = rayHitStage_.distance;

				if( IsRayHitStage_ )
				{
					groundPos.y = rayHitStage_.point.y;
					if( groundPos.y - m_GroundPos.y > groundDist )
					{
						groundPos.y = p.y;
					}
					hitPos = groundPos;
				}
				
				// 着陸
				m_Gravity = 0.0f;
				if( m_Status != Character.CharacterStatus.Die && m_Status != Character.CharacterStatus.Walk )
				{
					SetStatus( Character.CharacterStatus.Walk );	// とりあえず歩き状態へ
				}
				m_IsJumping = false;
			}
			// 中空にいる
			else
			{
				// In the air the transform snaps to a stage surface within 3 units, or keeps the
				// last ground height when no stage ray hit; the base object keeps the falling
				// position p.
				if( IsRayHitStage_ )
				{
					if(  Vector3.Distance( transform.position, rayHitStage_.point ) < 3.0f )
					{
						groundPos.y = rayHitStage_.point.y;
					}
				}
				else
				{
					groundPos.y = m_GroundPos.y;
				}

				hitPos = p;

				// Gravity grows by 9.8·delta·m_GravityCorrected per frame, about 3.27 at 20 and
				// 1/60 s, so Jump(-50) peaks after about 15 frames. When m_JumpPeekCorrected is
				// set, speeds between its negative and m_JumpPeekEndCorrected use
				// m_GravityPeekCorrectd.
				if( m_JumpPeekCorrected == -1 )
				{
					m_Gravity += 9.8f * delta * m_GravityCorrected;
				}
				else
				{
					if ( ( -m_JumpPeekCorrected < m_Gravity ) && ( m_Gravity < m_JumpPeekEndCorrected ) ){
						m_Gravity += 9.8f * delta * m_GravityPeekCorrectd;
						} else {
						m_Gravity += 9.8f * delta * m_GravityCorrected;
					}

				}
			}

			// IsOnScaffold, BeJump and IsOnRock all require Walk status. IsOnRock means a
			// stage-and-rocks hit with no stage-layer hit.
			if ( Status == Character.CharacterStatus.Walk && IsRayHitStage_ && rayHitStage_.distance <= m_GetOverHeight + buf * delta )
			{
				m_IsOnScaffold = true;
			}
			else
			{
				m_IsOnScaffold = false;
			}

			if ( Status == Character.CharacterStatus.Walk && IsRayHitAll_ && rayHitAll_.distance <= m_GetOverHeight * 2.0f)
			{
				m_BeJump = true;				
			}
			else
			{
				m_BeJump = false;
			}


			if ( Status == Character.CharacterStatus.Walk && !IsRayHitStage_ && IsRayHitAll_)
			{
				m_IsOnRock = true;				
			}
			else
			{
				m_IsOnRock = false;
			}

		}
		// これへんが空中を飛んでいれば（スロー時など）地形の判定と接触したら強制的に地形の上に戻す
		else
		{
			// A flying character lands only on stage-layer ground; in the air it falls with a
			// multiplier of 1, and both objects use groundPos.
			if( 0 <= m_Gravity && IsRayHitStage_ && rayHitStage_.distance <= buf + m_GetOverHeight )
			{
				if( IsRayHitStage_ )
				{
					groundPos.y = rayHitStage_.point.y;
					hitPos = groundPos;
				}

				// 着陸
				m_Gravity = 0.0f;
			}
			else
			{
				if( IsRayHitStage_ )
				{
					if(  Vector3.Distance( transform.position, rayHitStage_.point ) < 3.0f )
					{
						groundPos.y = rayHitStage_.point.y;
					}
				}
				else
				{
					groundPos.y = m_GroundPos.y;
				}

				hitPos = groundPos;
				
				m_Gravity += 9.8f * delta * 1.0f;
			}
		}

		// ジャンプ上限
		if( MaxJumpHeightLimit < hitPos.y - transform.position.y )
		{
			// The height is clamped against the old transform height and again against the new
			// ground height, so the base object ends no more than MaxJumpHeightLimit above
			// groundPos; for example, limit 7, ground 2 and hitPos 12 give 9.
			hitPos.y = transform.position.y + MaxJumpHeightLimit;
		}

		transform.position = groundPos;

		// ジャンプ上限
		if( MaxJumpHeightLimit < hitPos.y - groundPos.y )
		{
			hitPos.y = groundPos.y + MaxJumpHeightLimit;
		}

		m_CharacterBaseObject.transform.position = hitPos;
		if( false == m_IsJumping && IsRayHitStage_ )
		{
			m_OnScaffoldLastPos = transform.position;	// 竹馬に乗る前の位置を記録しておく
		}
		// The next call compares ground rises against this.
		m_GroundPos = transform.position;
	
	}
	/// <summary>
	/// Starts a jump only when not already jumping and the last ValidateFloor set BeJump. pow
	/// becomes m_Gravity, so negative values launch upward; the return value tells whether the jump
	/// started.
	/// </summary>
	public virtual bool Jump( float pow, bool jumpTrigger )
	{
		if( ( false == m_IsJumping ) && ( true == m_BeJump ) ) 
		{
			FrameCount = 0;
			FrameTime = 0;

			m_JumpTriggerTime = 0.0f;
			m_JumpAirTimeCnt = 0.0f;
			m_Gravity = pow; 
			m_IsJumping = true;
			m_JumpTrigger = jumpTrigger;
			SetStatus( CharacterStatus.Jump );
			
			if( m_UseJumpEffect )
			{
				JumpEffect();
			}
			
			return true;
		}
		return false;
	}

	private void JumpEffect()
	{
		// No effect until a scaffold collider has been found.
		if( null == StageScaffold )
		{
			return;
		}
		m_JumpEffect.PlayEffect( m_GroundPos, StageScaffold.GroundType );
	}

	/// <summary>
	/// Returns to the start point on the ground, clears jump and gravity state and reactivates the
	/// character.
	/// </summary>
	public virtual void Reset()
	{
		transform.position = m_ResetPosition;
		transform.rotation = Quaternion.identity;
		m_CharacterBaseObject.transform.position = transform.position;
		m_GroundPos = transform.position;
		m_Gravity = 0;
		m_JumpTrigger = false;
		m_IsJumping = false;
		m_JumpTriggerTime = 0;
		SetStatus( CharacterStatus.Wait );
		m_MaxHeight = 0;
		ExternalMoveForward = 0;

		IsActive = true;
	}

	/// <summary>
	/// type is not used here.
	/// </summary>
	public virtual void SetStatus( CharacterStatus s, int type = 0 )
	{
		if( m_Status != s )
		{
			m_Status = s;
		}
	}

	public virtual void TouchCharacter( Character character, Collider collider )
	{
	}
	protected virtual void LastUpdate()
	{
	}

	/// <summary>
	/// -1 turns off the peak gravity band in ValidateFloor.
	/// </summary>
	protected float m_JumpPeekCorrected = -1;
	protected float m_JumpPeekEndCorrected = -1;
	protected float m_GravityCorrected = 20.0f;
	protected float m_GravityPeekCorrectd = 20.0f;

}
