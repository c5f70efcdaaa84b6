/*
 * Runs the player character every fixed step on top of the Character base class. In the title
 * state it pins the character at the stage radius and plays a repeating idle. In the game state it
 * waits out a start-up input lock, kills the character on a long fall, starts queued item events
 * on the super jump and power-up run controllers, tracks peak height and moves the character.
 * Jumps begin as short and are promoted to long or locked short by changing the base gravity and
 * peak correction fields. LastUpdate then drives jump animation phases, landing callbacks,
 * reaction and idle animations and death presentation. Reset and ReStart both go through
 * ResetCommon.
 */
using UnityEngine;

/// <summary>
/// プレイヤーキャラクタークラス
/// </summary>
public class PlayerCharacter : Character
{
	/// <summary>
	/// 落下致死高さ
	/// </summary>
	public const float HEIGHT_FALL_LIMIT = 14.0f;

	/// <summary>
	/// プレイヤがもつオブジェクト設置位置
	/// </summary>
	public const string PLAYER_RIGHT_HAND = "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Gri_R:Gri_SH_Spine01J/Gri_R:Gri_SH_Spine02J/Gri_R:Gri_SH_Spine03J/Gri_R:Gri_SH_SpineTopJ/Gri_R:Gri_SH_rClavicleJ/Gri_R:Gri_SH_rShoulderJ/Gri_R:Gri_SH_rElbowJ/Gri_R:Gri_SH_rWristJ/Gri_R:Gri_SH_rPalmJ";

	//プレイヤオブジェクトRootのパス
	public const string PLAYER_ROOT_NECK = "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Gri_R:Gri_SH_Spine01J/Gri_R:Gri_SH_Spine02J/Gri_R:Gri_SH_Spine03J/Gri_R:Gri_SH_SpineTopJ/Gri_R:Gri_SH_Neck01J";

	//プレイヤReactiveRoot
	public const string PLAYER_NORMAL_MESH_ROOT = "Gri_R:Gri_G_Grp";
	/// <summary>
	/// GetMeshRootObject falls back to this path when PLAYER_NORMAL_MESH_ROOT is not found under
	/// the current model.
	/// </summary>
	public const string PLAYER_CUBE_MESH_ROOT = "Gri_R:Gri_Cube_G_Grp";
	//Item UpdateRoot
	public const string PLAYER_ITEM_ROOT_NECK = "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Gri_R:Gri_SH_Spine01J/Gri_R:Gri_SH_Spine02J/Gri_R:Gri_SH_Spine03J/Gri_R:Gri_SH_SpineTopJ/Gri_R:Gri_SH_Neck01J/Item:SHNeck";
	public const string PLAYER_ITEM_ROOT = "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Item:SHRoot";

	/// <summary>
	/// noeyeのオブジェクトパス
	/// </summary>
	public const string PLAYER_NORMAL_MESH_Eye_R = "Gri_R:Gri_Eye_R_G";
	/// <summary>
	/// CharacterParamsInit joins these eye paths under PLAYER_NORMAL_MESH_ROOT with "/" to find the
	/// eye objects on the current model.
	/// </summary>
	public const string PLAYER_NORMAL_MESH_Eye_L = "Gri_R:Gri_Eye_L_G";

	/// <summary>
	/// 死亡くり夫ID
	/// </summary>
	private const int DEATH_GORIO_NO = 37;

	/// <summary>
	/// UpdateMove sets Jump_S on the step a jump starts and may promote it to Jump_L. LastUpdate
	/// sets it back to Non on landing.
	/// </summary>
	public enum JumpType {
		Jump_S,
		Jump_M,
		Jump_L,
		SuperJump,
		Non
	}

	/// <summary>
	/// Invoked through SendJumpStatus: with isLanding false at takeoff and when a jump is promoted,
	/// and with true on landing. A null delegate means nobody is notified.
	/// </summary>
	public delegate void JumpTypeCallback( JumpType type, bool isLanding );
	public JumpTypeCallback H_JumpTypeCallback;	//くり夫のジャンプコールバック

	/// <summary>
	/// None means the jump can still be promoted to long. Lock marks it as short. Updated means the
	/// short-jump gravity values were already applied, so they are applied once and promotion is
	/// blocked for the rest of the jump.
	/// </summary>
	private enum ShortJumpState {
		None,
		Lock,
		Updated
	}

	/// <summary>
	/// Set back to None on the step each jump starts, so every jump is judged separately.
	/// </summary>
	private ShortJumpState m_SJumpState = ShortJumpState.None;

	/// <summary>
	/// Non means free play, which lets FixedUpdate start queued events, check for fall death and
	/// unlock input. PowerUpRunFinishWait still uses the power-up run movement path in FixedUpdate,
	/// while the other FinishWait state falls through to UpdateMove.
	/// </summary>
	public enum ItemEvent {
		Non,
		Transition,
		SuperJump,
		PowerUpRun,
		SuperJumpFinishWait,
		PowerUpRunFinishWait
	}
	/// <summary>
	/// チビくり夫/スーパーJumpのモードチェンジ
	/// </summary>
	public enum ModelMode {
		Normal,
		SuperJump
	}
	/// <summary>
	/// 待機モーション選別用
	/// </summary>
	public enum waitAnimeTypes {
		/// <summary>
		/// たたずみ
		/// </summary>
		Nature,
		/// <summary>
		/// 頭かき
		/// </summary>
		ScratchHead,
		/// <summary>
		/// おしり掻き
		/// </summary>
		ScratchAss,
	}
	/// <summary>
	/// 追加ジャンプタイプ
	/// </summary>
	public enum LimitJumpType {
		/// <summary>
		/// 通常ジャンプ
		/// </summary>
		Non,
		/// <summary>
		/// ジャンプS
		/// </summary>
		JumpS,
		/// <summary>
		/// ジャンプL
		/// </summary>
		JumpL
	}
	//無敵状態のオンオフ、外部から操作
	[SerializeField]
	PenaltyTrigger m_PenaltyTrigger;
	/// <summary>
	/// When true, falling below the scaffold threshold does not kill. Item events and
	/// ReturnInvincible set it. ReturnInvincibleFinish clears it only if no item event is running.
	/// </summary>
	private bool m_ImmortalMode = false;

	/// <summary>
	/// Also blocks fall death in FixedUpdate. It is changed only through DebugImmortalMode.
	/// </summary>
	private bool m_DebugImmortalMode = false;
	private float m_immortal_mode_time = 7.0f;

	[SerializeField]
	private GameObject m_SuperJumpModel;
	/// <summary>
	/// The super jump animator is cached in Awake. m_CurrentModelAnimator is captured by
	/// PlayerModelChenge(SuperJump) and handed back by the Normal branch, so the two calls must
	/// alternate with SuperJump first.
	/// </summary>
	private Animator m_SuperJumpModelAnimator;
	private Animator m_CurrentModelAnimator;
	[SerializeField]
	private AudioSource m_JumpSE;
	[SerializeField]
	private AudioSource m_SuperJumpSE;
	[SerializeField]
	private AudioSource m_DamageSE;
	[SerializeField]
	private AudioSource m_DamageSlashSE;
	[SerializeField]
	private AudioSource m_FloatJumpSE;
	[SerializeField]
	private AudioSource m_ActFartSE;
	public AudioSource ActFartSE
	{
		get { return m_ActFartSE; }
	}
	[SerializeField]
	private AudioSource m_CoinSE;
	[SerializeField]
	private Camera m_TitleCamera;
	public Camera TitleCamera
	{
		get { return m_TitleCamera; }
	}
	[SerializeField]
	private Camera m_GameOverCamera;
	public Camera GameOverCamera
	{
		get { return m_GameOverCamera; }
	}

	private JumpType m_CurrentJumpType = JumpType.Non;

	[SerializeField]
	private PowerUpEffect m_PowerUpEffect;
	public bool IsPowerUpMode
	{
		// Reads the active flag of the effect's GameObject rather than a separate field. Awake and
		// ResetCommon deactivate that object.
		get { return m_PowerUpEffect.gameObject.activeSelf; }
	}
	public PowerUpEffect PowerUpEffect
	{
		get { return m_PowerUpEffect; }
	}

	/// <summary>
	/// パワーアップタイム
	/// </summary>
	private float m_fWaitOverTime = 1.0f;
	/// <summary>
	/// Both defaults are overwritten by PlayerParamsSetUp from the balance manager, and each is
	/// clamped to at least 1.0.
	/// </summary>
	private float m_fPowerUpTime = 3.0f;

	private Vector3 m_PowerUpModeScale = new Vector3(2.4f, 2.4f, 2.4f);

	private waitAnimeTypes m_waitAnime;

	/// <summary>
	/// 待機ステート
	/// </summary>
	public waitAnimeTypes WaitAnime {
		get {
			return m_waitAnime;
		}
	}

	private AnimationManager m_AnimationManager;

	/// <summary>
	/// アニメーションコントローラ
	/// </summary>
	[HideInInspector]
	public AnimationManager AnimationManager {
		get {
			return m_AnimationManager;
		}
	}

	/// <summary>
	/// While true, FixedUpdate skips all movement. It is set in the title state and on spike death.
	/// It is cleared when the start input lock expires and in ResetCommon.
	/// </summary>
	private bool m_IsPositionHold = false;

	//移動ロック
	public bool IsPositionHold {
		get {
			return m_IsPositionHold;
		}
		set {
			m_IsPositionHold = value;
		}
	}


	public JumpType CurrentJumpType {
		get {
			return m_CurrentJumpType;
		}
		set {
			m_CurrentJumpType = value;
		}
	}

	/// <summary>
	/// SetReAction stores this only while no item event is running and the character is not
	/// jumping. LastUpdate consumes it and sets it back to Non after choosing a reaction animation
	/// while walking, or during death.
	/// </summary>
	private ReActionController.ReAction m_ReceiveReAction = ReActionController.ReAction.Non;

	[SerializeField]
	private Camera m_GameOverCamera_Fall;
	[SerializeField]
	private Camera m_GameOverCamera_Press;
	[SerializeField]
	private Camera m_GameOverCamera_Spike;
	[SerializeField]
	private Camera m_GameOverCamera_Arrest;

	[SerializeField]
	private EffectController m_ChangeSmoke;
	[SerializeField]
	private EffectController m_FussSmoke;
	[SerializeField]
	private EffectController m_SmokeFart;
	public EffectController SmokeFart {
		get {
			return m_SmokeFart;
		}
	}
	[SerializeField]
	private EffectController m_ClashSmoke;

	[SerializeField]
	private EffectController m_HearUpEffect;
	[SerializeField]
	private EffectController m_GlitterEffect;

	[SerializeField]
	private PlayerSetting m_PlayerSetting;

	[SerializeField]
	private FlashingEffect m_FlashingEffect;

	[SerializeField]
	private PowerUpRunController m_PowerUpRunController;
	[SerializeField]
	private SuperJumpController m_SuperJumpController;

	[SerializeField]
	private AngelRingController m_AngelRingController;
	public AngelRingController AngelRingController {
		get {
			return m_AngelRingController;
		}
	}

	/// <summary>
	/// Base object position taken before this step's move. LastUpdate compares its y with the new y
	/// to choose the rise or fall animation phase.
	/// </summary>
	private Vector3 m_LastPos = Vector3.zero;

	[SerializeField]
	private GameObject m_GriDeadSmoke;

	/// <summary>
	/// 待機モーションの開始遷移時間
	/// </summary>
	public float WaitOverTime {
		get {
			return m_fWaitOverTime;
		}
	}

	/// <summary>
	/// 無敵時間
	/// </summary>
	public float PowerUpTime {
		get {
			return m_fPowerUpTime;
		}
	}

	/// <summary>
	/// Overrides the hold-time rules in UpdateMove. JumpL promotes once air time passes the
	/// threshold, whatever the input. JumpS never promotes and locks short after a short air time.
	/// </summary>
	[SerializeField]
	private LimitJumpType m_LimitJumpType = LimitJumpType.Non;

	private ItemEvent m_EventState = ItemEvent.Non;
	public ItemEvent EventState{ get{ return m_EventState; } set{ m_EventState=value; }}

	/// <summary>
	/// Set by ItemEventFinish when another run of the same item is still queued, and cleared once
	/// nothing is queued.
	/// </summary>
	private ItemEvent m_ReEntryEventState = ItemEvent.Non;

	public ItemEvent ReEntryEventState{ get{ return m_ReEntryEventState;} }

	public LimitJumpType LimitJumpMode
	{
		get { return m_LimitJumpType; }
		set { m_LimitJumpType = value; }
	}

	/// <summary>
	/// Left null when the model's eye is missing or inactive at init. IsActiveLegspiral only
	/// toggles eyes that are not null.
	/// </summary>
	private GameObject m_PlayerEyeObj_L;
	private GameObject m_PlayerEyeObj_R;

	/// <summary>
	/// Last grounded position recorded while a ray hits the stage. ReStart moves the player back
	/// here, and RestartStageSetting probes below it.
	/// </summary>
	private Vector3 m_BeforePosition;
	public Vector3 BeforePosition
	{
		get
		{
			return m_BeforePosition;
		}
		set
		{
			m_BeforePosition = value;
		}
	}

	private bool m_IsActiveLegspiral = false;
	/// <summary>
	/// Turning on shows the Legspiral object and hides the hip item root and both eyes; turning off
	/// reverses each of these. Every SetActive is guarded by the current state, so setting the same
	/// value twice changes nothing.
	/// </summary>
	public bool IsActiveLegspiral
	{
		get
		{
			return m_IsActiveLegspiral;
		}
		set
		{
			m_IsActiveLegspiral = value;
			if(m_IsActiveLegspiral)
			{
				if(!m_AnimationManager.Gri_Legspiral.activeSelf)
				{
					m_AnimationManager.Gri_Legspiral.SetActive(true);
				}
				if(null != m_PlayerSetting.ItemRootHip && m_PlayerSetting.ItemRootHip.activeSelf)
				{
					m_PlayerSetting.ItemRootHip.SetActive(false);
				}
				if(null != m_PlayerEyeObj_L && m_PlayerEyeObj_L.gameObject.activeSelf)
				{
					m_PlayerEyeObj_L.gameObject.SetActive(false);
				}
				if(null != m_PlayerEyeObj_R && m_PlayerEyeObj_R.gameObject.activeSelf)
				{
					m_PlayerEyeObj_R.gameObject.SetActive(false);
				}
			}
			else
			{
				if(m_AnimationManager.Gri_Legspiral.activeSelf)
				{
					m_AnimationManager.Gri_Legspiral.SetActive(false);
				}
				if(null != m_PlayerSetting.ItemRootHip && !m_PlayerSetting.ItemRootHip.activeSelf)
				{
					m_PlayerSetting.ItemRootHip.SetActive(true);
				}
				if(null != m_PlayerEyeObj_L && !m_PlayerEyeObj_L.gameObject.activeSelf)
				{
					m_PlayerEyeObj_L.gameObject.SetActive(true);
				}
				if(null != m_PlayerEyeObj_R && !m_PlayerEyeObj_R.gameObject.activeSelf)
				{
					m_PlayerEyeObj_R.gameObject.SetActive(true);
				}
			}
		}
	}

	private Vector3 m_DefaultScale;
	public Vector3 DefaultScale
	{
		get{ return m_DefaultScale;}
		set{ m_DefaultScale = value;}
	}

	public Vector3 PowerUpModeScale
	{
		get{ return m_PowerUpModeScale;}
		set{ m_PowerUpModeScale = value;}
	}

	[HideInInspector]
	public float
		GorioChangeSize = 1.2f;	//Raycatch確認で利用

	/// <summary>
	/// Holds the last uniform scale applied. DebugGorioSizeChange applies GorioChangeSize only when
	/// it differs and records the result as the default scale. For example, 1.0 to 1.2 gives
	/// localScale (1.2, 1.2, 1.2), which ResetCommon later restores.
	/// </summary>
	private float GorioCurrentSize = 1.0f;

	void DebugGorioSizeChange()
	{
		if(GorioCurrentSize != GorioChangeSize)
		{
			transform.localScale = new Vector3( GorioChangeSize, GorioChangeSize, GorioChangeSize );
			GorioCurrentSize = GorioChangeSize;
			m_DefaultScale = this.transform.localScale;
		}
	}

	/// <summary>
	/// Starts the change smoke for 0.6, then swaps which model's Animator the AnimationManager
	/// drives, with IsWait set on the newly shown animator.
	/// </summary>
	public void PlayerModelChenge( ModelMode mode )
	{
		m_ChangeSmoke.gameObject.SetActive(true);
		m_ChangeSmoke.StartEffect(0.6f);
		//Rollingストーン化
		if( ModelMode.SuperJump == mode ){
			// Remembers the current model's animator, hides that model and gives the
			// AnimationManager the alternate model's animator. CharacterParamsInit(false) then
			// only stops an active glitter effect.
			m_CurrentModelAnimator = m_PlayerSetting.CurrentModel.GetComponent<Animator>();
			m_CurrentModelAnimator.gameObject.SetActive( false );
			this.AnimationManager.Animator = m_SuperJumpModelAnimator;
			m_SuperJumpModel.SetActive( true );
			m_SuperJumpModelAnimator.SetBool("IsWait", true );
			//スイッチ音
			GameManager.Instance.AudioSEManager.CostumeSwitch.Stop();
			GameManager.Instance.AudioSEManager.CostumeSwitch.Play();
			CharacterParamsInit(false);
		}
		//デフォルト状態へ戻す
		else if( ModelMode.Normal == mode )
		{
			m_SuperJumpModel.SetActive( false );
			this.AnimationManager.Animator = m_CurrentModelAnimator;
			m_CurrentModelAnimator.gameObject.SetActive( true );
			m_CurrentModelAnimator.SetBool("IsWait", true );
			//スイッチ音
			GameManager.Instance.AudioSEManager.Smoke.Stop();
			GameManager.Instance.AudioSEManager.Smoke.Play();
			// The Normal branch reruns full init (glitter, animation type and eye lookup) and
			// records the current ground position as the restart point.
			CharacterParamsInit();
			m_BeforePosition = GroundPos;
		}
	}

	/// <summary>
	/// With init true and a Param present, it starts the glitter effect for the Ikemen animation
	/// type and resets it otherwise, passes the type to AnimationManager and looks up the eyes
	/// again. With init false it only resets an active glitter effect. With init true and a null
	/// Param it does nothing.
	/// </summary>
	private void CharacterParamsInit(bool init = true)
	{
		//初期化化
		if(init && null != m_PlayerSetting.Param){
			//イケメンorNormal
			if(PlayerParam.AnimType.Ikemen == m_PlayerSetting.Param.AnimationType){
				//イケメンのきらきらエフェクト初回
				if(!m_GlitterEffect.isActiveAndEnabled)
				{
					m_GlitterEffect.StartEffect(0);
				}
			} else {
				if(m_GlitterEffect.isActiveAndEnabled)
				{
					m_GlitterEffect.Reset();
				}
			}
			m_AnimationManager.SetCharacterType( m_PlayerSetting.Param.AnimationType );
			//目のオブジェクトを取得する
			Transform eye_L = m_PlayerSetting.CurrentModel.transform.Find( PLAYER_NORMAL_MESH_ROOT + "/" + PLAYER_NORMAL_MESH_Eye_L );
			Transform eye_R = m_PlayerSetting.CurrentModel.transform.Find( PLAYER_NORMAL_MESH_ROOT + "/" + PLAYER_NORMAL_MESH_Eye_R );
			// An eye is kept only if it exists and is active, so IsActiveLegspiral never re-shows
			// an eye the model keeps hidden.
			if(null != eye_L && eye_L.gameObject.activeSelf)
			{
				m_PlayerEyeObj_L = eye_L.gameObject;
			}else{
				m_PlayerEyeObj_L = null;
			}
			if(null != eye_R && eye_R.gameObject.activeSelf)
			{
				m_PlayerEyeObj_R = eye_R.gameObject;
			}else{
				m_PlayerEyeObj_R = null;
			}		} else {
			if(!init && m_GlitterEffect.isActiveAndEnabled){
				m_GlitterEffect.Reset();
			}
		}
	}

	protected override void Awake()
	{
		// These are the long-jump correction values for the base class. UpdateMove restores the
		// same four values when a jump is promoted to Jump_L, and Jump(float) overrides two of
		// them at each takeoff.
		this.m_JumpPeekCorrected = 15;
		this.m_JumpPeekEndCorrected = -5;
		this.m_GravityCorrected = 20;
		this.m_GravityPeekCorrectd = 5f;

		
		m_PowerUpEffect.gameObject.SetActive( false );
		
		ImmortalMode = false;


		UseJumpEffect = true;

		if( null == m_AnimationManager )
		{
			m_AnimationManager = this.transform.GetComponent<AnimationManager>();
		}

		if( null == m_PlayerSetting )
		{
			m_PlayerSetting = this.transform.GetComponent<PlayerSetting>();
		}

		// m_SuperJumpModel must be assigned in the inspector. Its animator is cached and the model
		// is hidden so play starts on the normal model. DefaultScale is captured before any
		// scaling is applied.
		m_SuperJumpModelAnimator = m_SuperJumpModel.GetComponent<Animator>();
		if( m_SuperJumpModel.activeSelf ){
			m_SuperJumpModel.SetActive( false );
		}
		m_DefaultScale = this.transform.localScale;
	}

	protected override void Start()
	{
		base.Start();

		PlayerParamsSetUp();

		// Applied after base.Start, so it scales whatever WalkSpeed the base left. For example,
		// 5.0 becomes 5.4.
		WalkSpeed *= 1.08f;

	}

	/// <summary>
	/// m_StartInputLock holds the player after a reset until m_InputWaitCount, advanced by game
	/// delta time, passes m_InputWaitTime (1.5). m_InputLock makes Jump() ignore input and is also
	/// set while item events run or are queued.
	/// </summary>
	private bool m_StartInputLock = true;
	private bool m_InputLock = true;
	private float m_InputWaitCount = 0.0f;
	private float m_InputWaitTime = 1.5f;

	private bool m_InViewBanana = false;
	public bool InViewBanana
	{
		get
		{
			return m_InViewBanana;
		}
		set
		{
			// True is accepted only while no item event runs. Any other write clears the flag.
			if(value && ItemEvent.Non == m_EventState)
			{
				m_InViewBanana = true;
			}else{
				m_InViewBanana = false;			
			}
		}
	}

	private float m_waitTimeCount = 0.0f;
	private float m_AnimeTime = 5.0f;

	/// <summary>
	/// Alternates between the base idle (WaitType 0), held for 5 seconds, and a variant, held for 1
	/// second. The timer uses Time.deltaTime, not GameManager's DeltaTime.
	/// </summary>
	void ChnageWaitAnime(){
		//waittypeが1の時は後2種を再生
		int waitType = m_AnimationManager.GetInteger("WaitType");
		m_waitTimeCount += Time.deltaTime;
		if( m_AnimeTime < m_waitTimeCount ){
			if( 0 != waitType ){
				m_AnimationManager.SetInteger("WaitType", 0 );
				m_AnimeTime = 5.0f;
			} else {
				//待機モーション#001～#003を再生する
				int waitAnimetimgNo = Random.Range(1 , m_AnimationManager.WaitTypelength );
				// Random.Range with ints excludes its upper bound. If WaitTypelength is 4, the
				// variant is 1, 2 or 3, never 0.
				m_AnimationManager.SetInteger("WaitType", waitAnimetimgNo );
				m_AnimeTime = 1.0f;
			}
			m_waitTimeCount = 0;
		}
	}

	/// <summary>
	/// Returns to the base idle and restarts the 5-second wait, so a variant cannot begin right
	/// after a reaction or landing.
	/// </summary>
	void ResetWaitAnime(){
		m_AnimationManager.SetInteger("WaitType", 0 );
		m_waitTimeCount = 0.0f;
		m_AnimeTime = 5.0f;
	}

	/// <summary>
	/// Overridden without calling base, so the base Update logic does not run. Per-step work
	/// happens in FixedUpdate, which also calls LastUpdate.
	/// </summary>
	protected override void Update()
	{
	}

	/// <summary>
	/// Keeps the fall-death clash effect to one play per death. ResetCommon clears it.
	/// </summary>
	private bool m_DiedDirectePlayed = false;

	/// <summary>
	/// 固定レーンの呼び出し部分
	/// </summary>
	protected void FixedUpdate()
	{
		//ゲームタイトル演出固定フレーム単位移動
		if( GameManager.Instance.Status == GameManager.GameStatus.Title )
		{
			// The position is forced every step and movement is held. m_waitTimeCount is reused as
			// a 10-second timer for the throw-stone trigger, and the input wait count is kept at 0
			// so the game-start lock starts fresh.
			transform.position = new Vector3( GameManager.Instance.Stage.Radius, 0.5f, 0 );
			if( m_BeforePosition != transform.position )
			{
				m_BeforePosition = transform.position;
			}
			const float THROWSTONG_TIME = 10.0f;
			MaxHeight = 0;
			m_IsPositionHold = true;
			m_waitTimeCount += GameManager.Instance.DeltaTime;
			if( THROWSTONG_TIME <= m_waitTimeCount )
			{
				m_waitTimeCount = 0.0f;
				m_AnimationManager.SetTriger("IsThrowStone");
			}
			// Clears IsWait and plays Standby once, since IsWait stays false after the first pass.
			if( m_AnimationManager.GetBool("IsWait") ){
				m_AnimationManager.SetBool("IsWait", false );
				m_AnimationManager.Play("Standby");
			}
			m_InputWaitCount = 0.0f;
		} else if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
		{
			// After 0.4 seconds of game time IsWait is set. After 1.5 seconds input, movement and
			// the idle timer are all released.
			if( m_StartInputLock )
			{
				m_InputWaitCount += GameManager.Instance.DeltaTime;
				if( m_InputWaitCount > m_InputWaitTime )
				{
					m_StartInputLock = false;
					m_InputLock = false;
					m_IsPositionHold = false;
					m_waitTimeCount = 0.0f;
				}
				else if( 0.4f < m_InputWaitCount )
				{
					if( !m_AnimationManager.GetBool("IsWait") ){
						m_AnimationManager.SetBool("IsWait", true );
					}
				}
			}
			else
			{
				if( ItemEvent.Non == m_EventState )
				{
					// Kills the character when the base object drops more than 4 units below the
					// last scaffold position; with scaffold y 10, death happens below y 6. The
					// inner check repeats the event test and adds both immortal flags. Type 1
					// selects the fall-death branch in SetStatus.
					if( OnScaffoldLastPos.y - 4.0f > CharacterBaseObject.transform.position.y )
					{
						//死亡
						if( ItemEvent.Non == this.EventState && false == m_ImmortalMode && false == m_DebugImmortalMode )
						{
							this.SetStatus( CharacterStatus.Die, 1 );
						}
					}
					// On a scaffold, a queued super jump is started before a queued power-up run.
					// Input is unlocked only when neither is queued.
					if( IsOnScaffold )
					{
						if( 0 < m_SuperJumpController.SuperJumpRestCount )
						{
							m_SuperJumpController.EventStart();
						}
						else if( 0 < m_PowerUpRunController.BananaRestCount )
						{
							m_PowerUpRunController.EventStart();
						}
						else
						{
							m_InputLock = false;
						}
					}
				}
				// MaxHeight follows the base object's y while an item event runs, and the ground y
				// otherwise.
				if( ItemEvent.Non != m_EventState ){
					if( ItemEvent.SuperJump == m_EventState )
					{
						m_SuperJumpController.EventUpDate();
					}
					else if( ItemEvent.PowerUpRun == m_EventState )
					{
						m_PowerUpRunController.EventUpDate();
					}
					if( this.CharacterBaseObject.transform.position.y > MaxHeight )
					{
						MaxHeight = this.CharacterBaseObject.transform.position.y;
					}
				}else{
					if( this.GroundPos.y > MaxHeight )
					{
						MaxHeight = this.GroundPos.y;
					}
				}
			}
		}


		// Skipped while the position is held. Power-up runs and their finish wait move through the
		// controller at three times the walk speed scaled by delta time. Every other state
		// computes a candidate in UpdateMove and passes it with the previous position to
		// ValidateFloor. LastUpdate and the BeforeStatus copy run even while held, so transitions
		// between statuses are detected on the next step.
		if( false == IsPositionHold )
		{
			m_LastPos = CharacterBaseObject.transform.position;
			Vector3 lastPosition = this.CharacterBaseObject.transform.position;
			//プレイヤ移動
			if( m_EventState == PlayerCharacter.ItemEvent.PowerUpRun ||
			    m_EventState == PlayerCharacter.ItemEvent.PowerUpRunFinishWait)
			{
				m_PowerUpRunController.UpdateMove( 3.0f * this.WalkSpeed * GameManager.Instance.DeltaTime);
			} else {
				Vector3 newPosition = UpdateMove();
				ValidateFloor( newPosition, lastPosition );
			}
		}
		LastUpdate();
		this.BeforeStatus = this.Status;
	}

	/// <summary>
	/// Maps key releases to test actions. The else-if chain handles at most one key per call.
	/// </summary>
	void DebugInputCheck()
	{
		if( Input.GetKeyUp(KeyCode.A) ){
			if( m_SuperJumpModel.activeSelf ){
				this.PlayerModelChenge( ModelMode.Normal );
			}else{
				this.PlayerModelChenge( ModelMode.SuperJump );
			}
		}
		else if( Input.GetKeyUp(KeyCode.S) )
		{
			GameManager.Instance.Stage.PutBonusItems( this.GroundPos, false );
		}
		//パワーアップ
		else if( Input.GetKeyUp(KeyCode.D) ){
			this.EventPowerUpRun();
		}
		//すごく速いチヤージャー回収
		else if( Input.GetKeyUp(KeyCode.F) ){
			GameManager.Instance.Stage.SceneResourceManager.BatchyIconManager.DebugChagerSet( this.transform.position );
		}
		//巻き戻し
		else if( Input.GetKeyUp(KeyCode.G))
		{
			GameManager.Instance.BonusCharacter.RestartFlyingDive();
		}
		//所持オブジェクト再配置
		else if( Input.GetKeyUp( KeyCode.H ) ){
			GameManager.Instance.Stage.DebugStageItemReset();
		}
		//スーパージャンプ
		else if( Input.GetKeyUp(KeyCode.J) ){
			this.EventSuperJump();
		}
		//ポーズ試験
		else if( Input.GetKeyUp(KeyCode.K) )
		{
			GameManager.Instance.Stage.OnPause( !GameManager.Instance.Stage.IsPause );
		}
		else if( Input.GetKeyUp(KeyCode.Q) )
		{
			this.JumpTrigger = !this.JumpTrigger;
		}
	}

	/// <summary>
	/// CancelInvoke cancels every pending Invoke on this component, so each call restarts the timer
	/// from the given time. The glitter effect runs for the same duration.
	/// </summary>
	public void ReturnInvincible( float time )
	{
		m_ImmortalMode = true;
		this.CancelInvoke();
		this.Invoke("ReturnInvincibleFinish", time );
		m_PowerUpEffect.GlitterEffectStart( time );
	}

	public void ReturnInvincibleFinish()
	{
		Debug.Log("end ImmortalMode" );
		// Immortality is kept if an item event is still running when the timer ends.
		if( ItemEvent.Non == this.EventState )
		{
			m_ImmortalMode = false;
		}
	}


	/// <summary>
	/// 無敵状態か？
	/// </summary>
	public bool ImmortalMode
	{
		get
		{
			return m_ImmortalMode;
		}
		set
		{
			m_ImmortalMode = value;
		}
	}

	/// <summary>
	/// 無敵状態か？(デバッグモード)
	/// </summary>
	public bool DebugImmortalMode
	{
		get
		{
			return m_DebugImmortalMode;
		}
		set
		{
			m_DebugImmortalMode = value;
		}
	}

	/// <summary>
	/// 無敵状態か？(残り時間)
	/// </summary>
	public float ImomortalModeTime
	{
		get
		{
			return m_immortal_mode_time;
		}
		set
		{
			m_immortal_mode_time = value;
		}
	}

	/// <summary>
	/// Each pickup adds one queued run, so pickups stack. FixedUpdate starts the run once the
	/// character is on a scaffold with no event active.
	/// </summary>
	public void EventSuperJump()
	{
		m_ImmortalMode = true;
		m_InputLock = true;

		m_SuperJumpController.SuperJumpRestCount ++;
	}
	public void EventPowerUpRun()
	{
		m_ImmortalMode = true;
		m_InputLock = true;
		
		m_PowerUpRunController.BananaRestCount ++;
	}

	/// <summary>
	/// Only PowerUpRun and SuperJump are mapped to a finish-wait state. Other values leave the
	/// state unchanged.
	/// </summary>
	public void ItemEventFinishWait( ItemEvent eventType )
	{
		if( ItemEvent.PowerUpRun == eventType )
		{
			m_EventState = ItemEvent.PowerUpRunFinishWait;
		}
		else if( ItemEvent.SuperJump == eventType )
		{
			m_EventState = ItemEvent.SuperJumpFinishWait;
		}
	}

	/// <summary>
	/// Clears the event state. If more runs of the same item are queued, immortality and the input
	/// lock stay on and the re-entry state is recorded. Otherwise the item music stops, the "Game"
	/// track plays, and the goRun path ends the event.
	/// </summary>
	public void ItemEventFinish( ItemEvent eventType )
	{
		m_EventState = ItemEvent.Non;
		bool goRun = false;
		if( ItemEvent.SuperJump == eventType )
		{
			if( 0 < m_SuperJumpController.SuperJumpRestCount )
			{
				m_ImmortalMode = true;
				m_InputLock = true;
				m_ReEntryEventState = eventType;
			}
			else
			{
				GameManager.Instance.AudioManager.StopAudio("SJShose");
				GameManager.Instance.AudioManager.PlayAudio("Game", -1);
				goRun = true;
				JumpTrigger = false;
			}
		}
		else if( ItemEvent.PowerUpRun == eventType )
		{
			if( 0 < m_PowerUpRunController.BananaRestCount )
			{
				m_ImmortalMode = true;
				m_InputLock = true;
				m_ReEntryEventState = eventType;
			}
			else
			{
				GameManager.Instance.AudioManager.StopAudio("Banana");
				GameManager.Instance.AudioManager.PlayAudio("Game", -1);
				goRun = true;
				JumpTrigger = false;
			}
		}
		// Input is unlocked only when both queues are empty; a banana still queued after the last
		// super jump keeps it locked. The 1.5-second invincibility from ReturnInvincible follows.
		if( goRun )
		{
			if( m_SuperJumpController.SuperJumpRestCount == 0 &&
			   m_PowerUpRunController.BananaRestCount == 0 )
			{
				m_InputLock = false;
			}
			m_ReEntryEventState = ItemEvent.Non;
			ReturnInvincible( 1.5f );
		}
	}

	#region スーパージャンプ処理
	public float SuperJumpGravity{ get { return m_SuperJumpController.SuperJumpGravity; } }
	public float SuperJumpAddForceTime{ get { return m_SuperJumpController.SuperJumpAddForceTime; } }

	#endregion

	
	// ジャンプメソッド
	public void Jump()
	{
		// Ignores the press while input is locked, while already jumping or when the base reports
		// that a jump is not allowed. A grounded position over the stage is saved as the restart
		// point before jumping with power -30.
		if( m_InputLock || IsJumping || false == BeJump ){
			return;
		}

		if( RayHitStage ){
			m_BeforePosition = GroundPos;
		}

		// 引数でジャンプ力を決定
		Jump (-30);
	}

	public bool Jump( float pow )
	{
		// After the base jump succeeds, it clears the debug logs and applies takeoff gravity 5 and
		// peak -1. UpdateMove replaces these values on promotion or short lock. The jump is then
		// counted and the super jump or normal sound plays.
		if( base.Jump( pow, true ) )
		{
			//入力履歴初期化
			DBGJumpInputLogReset();
			m_GravityCorrected = 5.0f;
			m_JumpPeekCorrected = -1.0f;
			m_JumpCount++;
			if( ItemEvent.SuperJump == m_EventState )
			{
				m_SuperJumpSE.Play();
			}
			else
			{
				m_JumpSE.Play();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// ResetCommon clears this count.
	/// </summary>
	private int m_JumpCount = 0;
	public int JumpCount
	{
		get
		{
			return m_JumpCount;
		}
	}
	//-1　無効
	// 1 押
	// 0 離
	private int[] m_DBGJumpInputLog = new int[20];
	/// <summary>
	/// Slots hold 1 for pressed, 0 for released and -1 for unfilled. After a reset, slot 0 is set
	/// to 9 and writing resumes at index 1, which leaves room for 19 step entries.
	/// </summary>
	private int m_DBGJumpInputLogIndex = 0;

	public int[] DBGJumpInputLog
	{
		get{ return m_DBGJumpInputLog; }
	}
	/// <summary>
	/// Stores cumulative time rather than per-step deltas: steps of 0.016 each give 0.016, 0.032,
	/// 0.048. The array holds 15 entries.
	/// </summary>
	private float[] m_DBGJumpDeltaTimeLog = new float[15];
	private int m_DBGJumpDeltaTimeLogIndex = 0;

	public void DBGJumpInputLogReset()
	{
		for( int cnt=0;cnt<m_DBGJumpInputLog.Length;cnt++ )
		{
			m_DBGJumpInputLog[cnt] = -1;
		}
		m_DBGJumpInputLog[0] =9;
		m_DBGJumpInputLogIndex = 1;
		for( int cnt=0;cnt<m_DBGJumpDeltaTimeLog.Length;cnt++ )
		{
			m_DBGJumpDeltaTimeLog[cnt] = -1.0f;
		}
		m_DBGJumpDeltaTimeLogIndex = 0;
		m_DBGSwitchJumpLongFlg = 0;
		m_DBGCurrentJumpType = JumpType.Non;
	}

	/// <summary>
	/// Once the log is full, further steps are dropped instead of wrapping around.
	/// </summary>
	public void DBGPutJumpInputLog( bool triggr )
	{
		if( m_DBGJumpInputLogIndex < m_DBGJumpInputLog.Length )
		{
			if( triggr )
			{
				m_DBGJumpInputLog[m_DBGJumpInputLogIndex] = 1;
			}
			else
			{
				m_DBGJumpInputLog[m_DBGJumpInputLogIndex] = 0;
			}
			m_DBGJumpInputLogIndex++;
		}
	}

	public void DBGJumpDeltaTimeInputLog( float deltatime )
	{
		// Adds the previous entry to make the running total. Once the array is full, nothing is
		// written and the index stays put.
		if( 1 <= m_DBGJumpDeltaTimeLogIndex )
		{
			deltatime += DBGJumpDeltaTimeLog[m_DBGJumpDeltaTimeLogIndex-1];
		}
		if( m_DBGJumpDeltaTimeLogIndex < DBGJumpDeltaTimeLog.Length )
		{
			DBGJumpDeltaTimeLog[m_DBGJumpDeltaTimeLogIndex] = deltatime;
			m_DBGJumpDeltaTimeLogIndex++;
		}
	}
	
	public float[] DBGJumpDeltaTimeLog
	{
		get{ return m_DBGJumpDeltaTimeLog; }	
	}
	
	private int m_DBGSwitchJumpLongFlg = 0;
	public int DBGSwitchJumpLongFlg
	{
		get
		{
			return m_DBGSwitchJumpLongFlg;
		}
	}

	private JumpType m_DBGCurrentJumpType = JumpType.Non;
	public JumpType DBGCurrentJumpType
	{
		get
		{
			return m_DBGCurrentJumpType;
		}
	}

	/// <summary>
	/// Applies jump timing rules during free play, delegates to the super jump controller during
	/// that event, moves forward while airborne or rolling, and returns a position fitted to the
	/// stage.
	/// </summary>
	protected override Vector3 UpdateMove()
	{
		float deltaTime = GameManager.Instance.DeltaTime;
		//バランス生の状態のままだと非常に大きく大幅なジャンプを加せるので小さくする。
		float flmBase = 0.016f;
		// Every threshold is a multiple of 0.016: the long-jump hold time is 0.144 s, the JumpS
		// lock comes after 0.08 s of air time, and short-jump gravity applies after 0.064 s.
		float airTime = 9.0f;
		if( ItemEvent.Non == m_EventState )
		{
			MaxJumpHeightLimit = 9;
			//DBGボタンログ
			DBGPutJumpInputLog( JumpTrigger );
			DBGJumpDeltaTimeInputLog( deltaTime );
			//ジャンプ中
			if( this.IsJumping )
			{
				// JumpTriggerTime grows only while the button is held, whereas JumpAirTimeCnt
				// grows for the whole time in the air.
				if( JumpTrigger ){
					JumpTriggerTime += deltaTime;
					FrameCount++;
					FrameTime = deltaTime;
				}
				JumpAirTimeCnt += deltaTime;
				bool flg = false;

				// flg asks for promotion to long. In JumpL mode it depends only on air time.
				if( LimitJumpType.JumpL == m_LimitJumpType )
				{
					//L固定モード
					if( JumpAirTimeCnt > flmBase  * airTime )
					{
						flg = true;
						m_DBGSwitchJumpLongFlg = 1;
					}
				} else if ( LimitJumpType.JumpS == m_LimitJumpType )
				{
					//S固定モードは計測をしない, なのでダウングレードはない
					flg = false;
					if( flmBase * 5.0f < JumpAirTimeCnt )
					{
						// JumpS mode locks the jump short once air time passes 0.08 s, so it never
						// promotes.
						if( ShortJumpState.None == m_SJumpState )
						{
							m_SJumpState = ShortJumpState.Lock;
						}
					}
				}
				else if( false == JumpTrigger && JumpTriggerTime < flmBase * airTime )
				{
					//Sに降格
					//Sに確定していない場合はロック、コレのせいでリプレイできない場合がある
					if( ShortJumpState.None == m_SJumpState ){
						// Normal mode locks short when the button is released before 0.144 s of
						// hold, for example after 0.1 s. Holding past 0.144 s requests promotion
						// in the else branch.
						m_SJumpState = ShortJumpState.Lock;
					}
				}
				else
				{
					if( JumpTriggerTime > flmBase * airTime )
					{
						flg = true;
						m_DBGSwitchJumpLongFlg = 1;
					}
				}

				//上昇中にモードチェンジ

				if( BeforeStatus != CharacterStatus.Jump && Status == CharacterStatus.Jump )
				{
					// On the first step in Jump status, the jump starts as Jump_S, the short state
					// resets to None and listeners are notified.
					m_CurrentJumpType = JumpType.Jump_S;
					//一時jumptype固定
					this.m_AnimationManager.GoriPlayJump( m_CurrentJumpType );
					m_SJumpState = ShortJumpState.None;
					SendJumpStatus( m_CurrentJumpType , false );
					m_DBGCurrentJumpType = m_CurrentJumpType;
				}
				// Promotion happens at most once per jump, since it needs Jump_S and no lock. It
				// restores the long-jump correction values set in Awake.
				if( flg && ShortJumpState.None == m_SJumpState && JumpType.Jump_S == m_CurrentJumpType )
				{
					m_AnimationManager.GoriPlayJump( JumpType.Jump_L );
					m_CurrentJumpType = JumpType.Jump_L;
					SendJumpStatus( m_CurrentJumpType, false );
					m_DBGCurrentJumpType = m_CurrentJumpType;

					// 初期化
					this.m_JumpPeekCorrected = 15;
					this.m_JumpPeekEndCorrected = -5;
					this.m_GravityCorrected = 20;
					this.m_GravityPeekCorrectd = 5.0f;

				}
				else if( ShortJumpState.Lock == m_SJumpState && m_LimitJumpType != LimitJumpType.JumpL && JumpAirTimeCnt >= flmBase * 4.0f )
				{
					// Applied once air time reaches 0.064 s. The heavier gravity (50) and the
					// peak-end value (30) end the jump early. Updated stops this from repeating
					// and blocks promotion.
					m_SJumpState = ShortJumpState.Updated;

					this.m_GravityCorrected = 50;
					this.m_JumpPeekCorrected = 0;
					this.m_JumpPeekEndCorrected = 30;
					this.m_GravityPeekCorrectd = 15.0f;
				}
			}
			else
			{
				// Grounded, so the next jump measures its hold time from zero.
				JumpTriggerTime = 0;
			}
		} else if( m_EventState == PlayerCharacter.ItemEvent.SuperJump )
		{
			// スーパージャンプ中はJUMP判定を緩める。
			this.m_GravityCorrected = 20;
			// Super jump reapplies gravity 20 and peak -1 on every step, then hands movement to
			// the controller.
			this.m_JumpPeekCorrected = -1;
			m_SuperJumpController.UpdateMove();
		}
		if( this.IsJumping )
		{
			bool flg = true;

			// && binds tighter than ||, so this reads as (released and Jump_S) or JumpS mode. A
			// ray starts 0.3 units ahead and 0.5 units up and is cast 5 units down on the Stage
			// layer. With no stage below, forward motion is stopped for this step.
			if( false == JumpTrigger && m_CurrentJumpType == PlayerCharacter.JumpType.Jump_S || m_LimitJumpType == LimitJumpType.JumpS )
			{
				RaycastHit hit = new RaycastHit();
				bool isHit = false;
				float rayLength = 5f;

				// プレイヤの前方からRayを飛ばす
				Vector3 pos = transform.rotation * Vector3.forward;
				pos *= 0.3f;	// プレイヤの前方から少しだけ前に余分にRayを飛ばす。
				Vector3 playerPos = transform.position + pos; 
				playerPos = new Vector3( playerPos.x, playerPos.y + 0.5f, playerPos.z );	// Rayを少し上から発射させる。(下にすると足場がGravityでジャンプ力に負けて先に沈んでくることがあるので若干上から)

				isHit = Physics.Raycast( playerPos, Vector3.down, out hit, rayLength, LayerMasks.Stage );
				if( false == isHit )
				{
					flg = false;
				}
			}

			if( flg )
			{
				//ジャンプ中前進
				transform.Translate( 0, 0, deltaTime * this.WalkSpeed );
			}
		}
		else
		{
			//転がり推進力
			if( IsActiveLegspiral && Status == CharacterStatus.Walk )
			{
				// Legspiral adds a slow forward roll of 0.5 units per second while walking.
				this.transform.Translate( 0, 0, deltaTime * 0.5f );
			}
			// Records the grounded position as the restart point only while alive and while a ray
			// hits the stage.
			if( Status != CharacterStatus.Die && m_BeforePosition != GroundPos )
			{
				if( RayHitStage )
				m_BeforePosition = GroundPos;
			}
		}
		// The second argument is true only during super jump events.
		Vector3 pos_ = AdjustStagePosition( CharacterBaseObject.transform.position, ItemEvent.SuperJump == m_EventState );
		return pos_;
	}

	// アニメーションのジャンプチェックを毎フレーム行う
	protected override void LastUpdate()
	{
		// ゲーム状態の分岐はcharacterに移動したほうがいいかもゲームオーバー時以外はカルしないように。
		if( GameManager.Instance.Status == GameManager.GameStatus.Game )
		{
			// Rising when y grew since m_LastPos and falling when it shrank. Landing starts from
			// Fall once the ground is within 5 units. Each phase is set only when it changes.
			AnimationManager.JumpState jumpAnimationState = this.m_AnimationManager.GetGoriJumpState();
			if( m_LastPos.y < CharacterBaseObject.transform.position.y && jumpAnimationState != AnimationManager.JumpState.Rise )
			{
				//上昇に移行
				m_AnimationManager.SetGoriJumpState( AnimationManager.JumpState.Rise );
			}
			else if( m_LastPos.y > CharacterBaseObject.transform.position.y && jumpAnimationState != AnimationManager.JumpState.Fall )
			{
				//落下に移行
				m_AnimationManager.SetGoriJumpState( AnimationManager.JumpState.Fall );
			}
			else if( jumpAnimationState == AnimationManager.JumpState.Fall && jumpAnimationState != AnimationManager.JumpState.Landing && 5.0f >= GroundDistance )
			{
				//着地に遷移
				m_AnimationManager.SetGoriJumpState( AnimationManager.JumpState.Landing );
			}
			//着地
			if( Status == CharacterStatus.Walk && BeforeStatus == CharacterStatus.Jump )
			{
				// Listeners are told about the landing. The edge check runs only if a jump type
				// was active. The type is then cleared, and the jump flags and idle animation are
				// reset.
				SendJumpStatus( m_CurrentJumpType, true );
				if( JumpType.Non != m_CurrentJumpType )
				{
					//接地エッジ床判定
					m_AnimationManager.CheckLandingEdge();
				}
				m_CurrentJumpType = JumpType.Non;
				ResetJumpFlags();
			}
			//見つけた演出再生
			if( m_InViewBanana && ItemEvent.Non == m_EventState )
			{
				// A sighted Banana shows the find animation. Otherwise walking clears the
				// sighting, the find flag and Legspiral.
				if( !m_AnimationManager.GetBool("IsFindBanana" ) ){
					m_AnimationManager.SetBool("IsFindBanana", true );
				}
			}
			else{
				if( Status == CharacterStatus.Walk )
				{
					if( m_InViewBanana ){
						m_InViewBanana = false;
					}
					if( m_AnimationManager.GetBool("IsFindBanana" ) ){
						m_AnimationManager.SetBool("IsFindBanana", false );
					}
					if( IsActiveLegspiral ){
						IsActiveLegspiral = false;
					}
				}
				// The landing step skips idle handling, so the reset done on landing is not
				// overwritten.
				if( Status == CharacterStatus.Walk && BeforeStatus == CharacterStatus.Jump )
				{
					
				}
				else if( Status == CharacterStatus.Walk && ItemEvent.Non == m_EventState )
				{
					// With no reaction, idle variants cycle. With a reaction, the idle resets and
					// the reaction clip plays unless a clip earlier in this order is already
					// playing: BounceLittle, then ScaredStone, then ScaredSpike. The reaction is
					// then consumed.
					if( ReActionController.ReAction.Non == this.m_ReceiveReAction )
					{
						//##Reaction系アニメ中は再生しない
						ChnageWaitAnime();
					}
					else
					{
						//一時再生停止とアニメーションが再生されていない時は待機アニメを呼び出す
						//日付変更線はポップアップ以外の障害物に当たるとアニメーション非表示なので、条件で非表示になっているアニメーション以外は、クラッシュのさせる
						ResetWaitAnime();
						AnimatorStateInfo animatorInfo = m_AnimationManager.GetCurrentAnimatorStateInfo(0);
						if( ReActionController.ReAction.FallStone == m_ReceiveReAction )
						{
							if( !animatorInfo.IsName("Wait.BounceLittle") )
							{
								m_AnimationManager.Play("Wait.BounceLittle");
								m_FloatJumpSE.Play();
							}
						}
						else if( ReActionController.ReAction.RollingStone == m_ReceiveReAction )
						{
							//スーパージャンプ時は再生しない
							if( this.IsPowerUpMode )
							{
								// Returning here leaves the RollingStone reaction stored and skips
								// the angel ring update for this step.
								return;
							}
							if( !animatorInfo.IsName("Wait.BounceLittle") &&
							   !animatorInfo.IsName("Wait.ScaredStone") )
							{
								m_AnimationManager.Play("Wait.ScaredStone");
							}
						}
						else if( ReActionController.ReAction.Spear == m_ReceiveReAction )
						{
							if( !animatorInfo.IsName("Wait.BounceLittle") &&
							   !animatorInfo.IsName("Wait.ScaredStone") &&
							   !animatorInfo.IsName("Wait.ScaredSpike") )
							{
								m_AnimationManager.Play("Wait.ScaredSpike");
							}
						}
						m_ReceiveReAction = ReActionController.ReAction.Non;
					}
				}
			}
		}else if( GameManager.Instance.Status == GameManager.GameStatus.GameOver ||
		         GameManager.Instance.Status == GameManager.GameStatus.Continue )
		{
			// During game over or continue, RollOverSnag with DeathType 0 plays the rollover clip.
			// The stored reaction and Legspiral are then cleared.
			if( Status == CharacterStatus.Die )
			{
				if( m_ReceiveReAction == ReActionController.ReAction.RollOverSnag &&
				   m_AnimationManager.GetInteger("DeathType") == 0 )
				{
					m_AnimationManager.Play("Gri_dead_rock_rollover" );
				}
				m_ReceiveReAction = ReActionController.ReAction.Non;
				if( IsActiveLegspiral ){
					IsActiveLegspiral = false;
				}
				//落ちながらに死亡
				if( 1 == m_AnimationManager.GetInteger( "DeathType" ) && GroundDistance < 3.0f )
				{
					// For DeathType 1 within 3 units of the ground, a 2-unit ray is cast down from
					// 1 unit above. The first hit triggers FallClash on the scaffold surface plus
					// the clash smoke. A hit without a ScaffoldCollider or surface returns early.
					RaycastHit hit = new RaycastHit();
					bool isHit = false;
					float rayLength = 2f;
					
					// プレイヤの前方からRayを飛ばす
					Vector3 playerPos = transform.position;
					playerPos.y++;
					isHit = Physics.Raycast( playerPos, Vector3.down, out hit, rayLength, LayerMasks.Stage );
					if( isHit && !m_DiedDirectePlayed )
					{
						ScaffoldCollider sc = hit.transform.GetComponent<ScaffoldCollider>();
						if( null == sc || null == sc.StageScaffold.ScaffoldSurface ){
							return;
						}
						ScaffoldSurface ss = sc.StageScaffold.ScaffoldSurface;
						ss.FallClash( hit.point, true );
						m_ClashSmoke.gameObject.SetActive( true );
						m_ClashSmoke.StartEffect( 0.5f );
						m_DiedDirectePlayed = true;
					}
				}

				if( null != m_PlayerSetting )
				{
					// For the character whose ID matches DEATH_GORIO_NO, once it is no longer
					// jumping, the model is hidden and the dead smoke object is shown at local (0,
					// 1.3, 0.5) along with a pooled smoke effect. The activeSelf guard makes this
					// run once.
					if( m_PlayerSetting.Param.ID == DEATH_GORIO_NO &&
					   !IsJumping )
					{
						if(!m_GriDeadSmoke.activeSelf)
						{
							m_GriDeadSmoke.SetActive( true );
							m_PlayerSetting.CurrentModel.SetActive( false );
							Vector3 pos = Vector3.zero;
							pos.y = 1.3f;
							pos.z = 0.5f;
							m_GriDeadSmoke.transform.localPosition = pos;

							GameManager.Instance.Stage.SceneResourceManager.SmokeEffectManager.PlayEffect( m_GriDeadSmoke.transform.position, 0.3f );
						}
					}
				}
			}
		}
		// Runs in every game status whenever HeavenReach is set, and is fed the current height.
		if( m_AngelRingController.HeavenReach ){
			m_AngelRingController.UpDateAngelRing( this.transform.position.y );
		}
	}

	/// <summary>
	/// プレイヤオブジェクトのステートを変更する
	/// </summary>
	/// <param name="s">変更するステータス</param>
	/// <param name="type">データ的には死亡なのでデータモーション再生用にほしい</param>
	public override void SetStatus( CharacterStatus s, int type = 0 )
	{
		// Acts only when the status changes. Die chooses the camera, sound and game-over counter
		// by type: 1 is a fall and pauses the stage, 0 is press, 2 is spike (it pauses the floor
		// trap and holds position), and 3 is hanging with 10 s of smoke. A camera field replaces
		// the current one only when it is assigned.
		if( Status != s )
		{
			switch( s )
			{
				case CharacterStatus.Wait:
					break;
				case CharacterStatus.Walk:
					break;
				case CharacterStatus.Die:
					if( 1 == type )
					{
						//落下死
						if( null != m_GameOverCamera_Fall )
						{
							m_GameOverCamera = m_GameOverCamera_Fall;
						}
						GameManager.Instance.Stage.OnPause( true );
						GameManager.Instance.AudioSEManager.DropClashDamage.Play();
						StatusManager.Instance.AddGameOverCountFromFall();
					}
					else if( 0 == type )
					{
						//転がり死
						if( null != m_GameOverCamera_Press )
						{
							m_GameOverCamera = m_GameOverCamera_Press;
						}
						m_DamageSE.Play();

						StatusManager.Instance.AddGameOverCountFromRock();
					}
					else if( 2 == type )
					{
						//ささり死
						if( null != this.StageScaffold ){
							
							this.StageScaffold.PauseFloorTrap();				
						}
						if( null != m_GameOverCamera_Spike )
						{
							m_GameOverCamera = m_GameOverCamera_Spike;
						}
						IsPositionHold = true;
						m_DamageSlashSE.Play();

						StatusManager.Instance.AddGameOverCountFromTrap();
					}
					else if( 3 == type )
					{
						//宙吊り死
						if( null != m_GameOverCamera_Arrest )
						{
							m_GameOverCamera = m_GameOverCamera_Arrest;
						}
						m_FussSmoke.gameObject.SetActive(true);
						m_FussSmoke.StartEffect(10f);
						//専用SE
						GameManager.Instance.AudioSEManager.CapturedDamage.Play();
						StatusManager.Instance.AddGameOverCountFromTimeUp();
					}
					// The character whose ID matches DEATH_GORIO_NO always ends with the spike
					// camera, whatever the death type.
					if( null != m_PlayerSetting && m_PlayerSetting.Param.ID == DEATH_GORIO_NO )
					{
						if( null != m_GameOverCamera_Spike )
						{
							m_GameOverCamera = m_GameOverCamera_Spike;
						}
					}
					// Every death type then plays the death animation, enters GameOver, stops all
					// three music tracks, resets the power-up effect, ends immortality and hides
					// the angel ring. The base always receives type 0.
					m_AnimationManager.GoriDeadAnime( type );
					GameManager.Instance.SetStatus( GameManager.GameStatus.GameOver, false );
					
					GameManager.Instance.AudioManager.StopAudio("Game");
					GameManager.Instance.AudioManager.StopAudio("SJShose");
					GameManager.Instance.AudioManager.StopAudio("Banana");

					m_PowerUpEffect.Reset();
					ImmortalMode = false;
					m_AngelRingController.HideAngelRing();
					break;
				case CharacterStatus.Jump:
					break;
			}
			base.SetStatus( s, 0 );
		}
	}



	/// <summary>
	/// アニメーションコントローラのフラグを殺す
	/// </summary>
	void ResetAnimatorFlags()
	{
		this.m_AnimationManager.ResetAnimatorFlags();
	}

	/// <summary>
	/// アニメーションコントローラのフラグを殺す
	/// </summary>
	void ResetJumpFlags()
	{
		this.m_AnimationManager.ResetJumpFlags();
		ResetWaitAnime();
	}

	/// <summary>
	/// Copies timings from the balance manager and clamps each to at least 1.0; for example, 0.5
	/// becomes 1.0. CharacterParamsInit then refreshes the model-dependent state.
	/// </summary>
	private void PlayerParamsSetUp()
	{
		ValrevelSettingTool.GameBalanceManager balanceManager = StatusManager.Instance.BalanceManager;
		m_fPowerUpTime = balanceManager.InvincibleTime;
		if( 1.0f >= m_fPowerUpTime )
		{
			m_fPowerUpTime = 1.0f;
		}
		m_fWaitOverTime = balanceManager.WaitOverTime;
		if( 1.0f >= m_fWaitOverTime )
		{
			m_fWaitOverTime = 1.0f;
		}
		m_SuperJumpController.SuperJumpAddForceTime = balanceManager.SuperJumpTime;

		CharacterParamsInit();

	}

	/// <summary>
	/// The order is base reset, then the shared reset, clearing picked sub characters, Standby, and
	/// finally reloading parameters, so CharacterParamsInit sees the current model.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		this.ResetCommon();

		GameManager.Instance.Stage.SubCharacterManager.PickedSubCharacterClear();

		m_AnimationManager.Play("Standby");

		PlayerParamsSetUp();
	}

	public void RestartStageSetting()
	{
		// Casts a ray 5 units down from the restart point. On a miss, it rotates the player 6
		// degrees about the world up axis through the origin and tries once more, and that
		// rotation stays on the transform. On a hit with a ScaffoldCollider, trap and pit flags
		// are cleared on the hit scaffold and at offsets -1, 0 and 1.
		RaycastHit hit = new RaycastHit();
		bool isHit = false;
		Vector3 playerPos = this.m_BeforePosition;
		for( int cnt = 0; cnt < 2; cnt ++ )
		{
			isHit = Physics.Raycast( playerPos, Vector3.down, out hit, 5f, LayerMasks.Stage );
			if( isHit )
			{
				ScaffoldCollider sc = hit.transform.GetComponent<ScaffoldCollider>();
				if( null != sc )
				{
					sc.StageScaffold.IsTrap = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, 1 ).IsPitFall = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, 1 ).IsTrap = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, 0 ).IsPitFall = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, 0 ).IsTrap = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, -1 ).IsPitFall = false;
					GameManager.Instance.Stage.GetScaffoldAtOffset( sc.StageScaffold, -1 ).IsTrap = false;
				}
				break;
			}
			if( 0 == cnt )
			{
				this.transform.RotateAround( Vector3.zero, Vector3.up, 6f );
				playerPos = this.transform.position;
			}
		}
	}
	/// <summary>
	/// 仕切り直すよりは再設定するモードリトライ
	/// </summary>
	public void ReStart()
	{
		// The order matters. The shared reset comes first, then Walk status and the move to the
		// restart point, with the base object zeroed so both agree. Trap clearing probes from that
		// point, and 4 seconds of invincibility follow.
		ResetCommon();
		SetStatus( CharacterStatus.Walk, 0 );
		this.transform.position = m_BeforePosition;
		CharacterBaseObject.transform.localPosition = Vector3.zero;
		GroundPos = m_BeforePosition;
		RestartStageSetting();
		m_AnimationManager.Play("Standby");

		m_ImmortalMode = true;
		this.CancelInvoke();
		this.Invoke("ReturnInvincibleFinish", 4.0f );
	}

	private void ResetCommon()
	{
		// Pending Invokes such as ReturnInvincibleFinish are cancelled first so none fires after
		// the reset. If the alternate model is active it is swapped back, which reruns
		// CharacterParamsInit.
		CancelInvoke();
		m_JumpCount = 0;
		if( m_SuperJumpModel.activeSelf ){
			PlayerModelChenge( ModelMode.Normal );
		}
		ResetAnimatorFlags();
		this.transform.localScale = m_DefaultScale;
		
		m_PowerUpEffect.gameObject.SetActive( false );
		
		m_CurrentJumpType = JumpType.Non;
		m_ReceiveReAction = ReActionController.ReAction.Non;
		m_EventState = ItemEvent.Non;
		SuperJumpMode = false;
		m_InViewBanana = false;
		m_IsPositionHold = false;
		
		m_ImmortalMode = false;
		
		// Re-arms the start-up lock, so FixedUpdate waits another 1.5 s before input.
		m_StartInputLock = true;
		m_InputLock = true;
		m_InputWaitCount = 0.0f;
		if( IsActiveLegspiral ){
			IsActiveLegspiral = false;
		}
		
		m_PowerUpEffect.Reset();
		m_PowerUpEffect.gameObject.SetActive( false );

		m_PowerUpRunController.Reset();
		m_SuperJumpController.Reset();

		if( m_SmokeFart.isActiveAndEnabled ){
			m_SmokeFart.gameObject.SetActive( false );
		}

		if( m_ChangeSmoke.isActiveAndEnabled )
		{
			m_ChangeSmoke.gameObject.SetActive(false);
		}
		if(m_FussSmoke.isActiveAndEnabled){
			m_FussSmoke.gameObject.SetActive(false);
		}
		if( m_ClashSmoke.isActiveAndEnabled )
		{
			m_ClashSmoke.gameObject.SetActive(false);
		}
		GameManager.Instance.Stage.OnPause( false );
		m_AngelRingController.Reset();

		if( m_GriDeadSmoke.activeSelf ){
			m_GriDeadSmoke.SetActive( false );
		}
		if( null != m_PlayerSetting && !m_PlayerSetting.CurrentModel.activeSelf )
		{
			m_PlayerSetting.CurrentModel.SetActive(true);
		}

		m_DiedDirectePlayed = false;
	}


	/// <summary>
	/// The sound is restarted so rapid pickups each play. One coin of the coin's medal type is
	/// added.
	/// </summary>
	public void GetCoin( Coin coin ){
		m_CoinSE.Stop();
		m_CoinSE.Play();
		GameManager.Instance.AddCoin( 1, coin.MedalType );
	}

	/// <summary>
	/// The Banana is hidden, the sighting cleared, one power-up run queued and the pickup counted.
	/// </summary>
	public void GetBanana( Banana banana ){
		banana.gameObject.SetActive( false );
		GameManager.Instance.AudioSEManager.GetSpItem.Stop();
		GameManager.Instance.AudioSEManager.GetSpItem.Play();
		m_InViewBanana = false;
		EventPowerUpRun();
		StatusManager.Instance.AddGetBananaCount();
	}

	public void GetJumpShose( JumpShose jumpShose ){
		jumpShose.gameObject.SetActive( false );
		GameManager.Instance.AudioSEManager.GetSpItem.Stop();
		GameManager.Instance.AudioSEManager.GetSpItem.Play();
		EventSuperJump();
	}

	public void GetBatchyChager( BatchyChager batchyChager ){
		batchyChager.gameObject.SetActive( false );
		GameManager.Instance.AudioSEManager.GetBatchyIcon.Stop();
		GameManager.Instance.AudioSEManager.GetBatchyIcon.Play();
	}

	/// <summary>
	/// The icon is passed to the manager before it is deactivated.
	/// </summary>
	public void GetBatchyIcon( BatchyIconController batchyIcon ){
		GameManager.Instance.Stage.SceneResourceManager.BatchyIconManager.PushGetIcon( batchyIcon );
		batchyIcon.gameObject.SetActive( false );
		GameManager.Instance.AudioSEManager.GetBatchyIcon.Stop();
		GameManager.Instance.AudioSEManager.GetBatchyIcon.Play();
	}

	/// <summary>
	/// サブキャラの追尾開始
	/// </summary>
	/// <param name="subChara">Sub chara.</param>
	public void AddSubCharacter( SubCharacter subChara ){
		// Each added sub character is also worth one copper coin.
		GameManager.Instance.Stage.SubCharacterManager.PlayerAddSubCharacter( subChara );
		GameManager.Instance.AddCoin( 1, Coin.Type.Copper );
	}

	public void AddBreakRockCount(){
		StatusManager.Instance.AddBreakRockCount();
	}

	/// <summary>
	/// くり夫の反応
	/// </summary>
	/// <param name="act">Act.</param>
	/// <param name="side">Side.</param>
	public void SetReAction( ReActionController.ReAction act, ReActionController.Side side )
	{
		// Reactions arriving during item events or jumps are dropped.
		if( ItemEvent.Non == m_EventState && !this.IsJumping ){
			m_ReceiveReAction = act;
		}
	}

	/// <summary>
	/// アニメーションイベント受信関数。
	/// </summary>
	/// <param name="para">Parameter.</param>
	public void ReceiveAnimationEvent( float para ){
		//イベント毎処理
		if( para == 0 ){
		}
		else if( para == 1 )
		{
			//タイマーリセット
			m_waitTimeCount = 0.0f;
			// Value 1 restarts the idle timer and is forwarded. Value 0 is ignored, 3 turns
			// Legspiral on, and 4 starts the effect for 0.4 and restarts its sound. Values are
			// compared exactly as sent by the animation event.
			m_AnimationManager.ReceiveAnimationEvent( para );
		}
		else if( para == 3 )
		{
			//手足紐エフェクト
			if( !m_IsActiveLegspiral){
				IsActiveLegspiral = true;
			}
		}
		else if( para == 4 )
		{
			//キラキラエフェクト
			if( !m_HearUpEffect.gameObject.activeSelf ){
				m_HearUpEffect.StartEffect( 0.4f );
			}
			GameManager.Instance.AudioSEManager.Kirarin.Stop();
			GameManager.Instance.AudioSEManager.Kirarin.Play();
		} else {
			// Any other value is forwarded to the AnimationManager unchanged.
			m_AnimationManager.ReceiveAnimationEvent( para );
		}
	}

	/// <summary>
	/// メッシュルートを見つける
	/// </summary>
	/// <returns>The mesh root object.</returns>
	public GameObject GetMeshRootObject(){
		// Tries the normal mesh root first, then the cube root. Returns null if the current model
		// has neither.
		GameObject renderObj = FindChildObj( m_PlayerSetting.CurrentModel, PLAYER_NORMAL_MESH_ROOT );
		if( null == renderObj )
		{
			renderObj = FindChildObj( m_PlayerSetting.CurrentModel, PLAYER_CUBE_MESH_ROOT );
		}
		return renderObj;
	}

	private GameObject FindChildObj( GameObject tObj, string path )
	{
		GameObject tretObj = null;
		// The path may contain "/" segments. A missing child yields null instead of throwing.
		Transform retTran = tObj.transform.FindChild( path );
		if( null != retTran )
		{
			tretObj = retTran.gameObject;
		}
		return tretObj;
	}

	public void SetLimitJumpType() {
	}

	/// <summary>
	/// Shared by takeoff, promotion and landing so every notification goes through one null check.
	/// </summary>
	public void SendJumpStatus( JumpType type, bool isLanding ) {
		if( H_JumpTypeCallback != null ) {
			H_JumpTypeCallback( type, isLanding );
		}
	}
}
