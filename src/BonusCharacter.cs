/*
 * Drives a flying bonus character as a state machine in Update. After the title Standby state it
 * hides; RestartFlyingDive then places it in Flying, or ReStartPositionTop places it in Wait. When
 * the player touches it while it still holds its item box, it drops jump shoes and leaves through
 * ScreenOut and ScreenCross before ScreenHide returns it to Hide. States advance only in Game
 * status and only 0.4 s after Reset; in other non-pause statuses it is pinned at the start
 * position. Visibility is split between IsDisplay, which covers the character renderers and touch
 * collider, and ItemBoxDisplayed, which covers the item box renderers.
 */
using UnityEngine;

/// <summary>
/// ボーナスキャラクターのクラスです.
/// </summary>
public class BonusCharacter : Character
{
    /// <summary>デバッグか</summary>
    [SerializeField]
    private bool m_IsDebug = false;

    /// <summary>詳細アニメーター</summary>
    [SerializeField]
    private Animator m_DetailAnimator = null;

    /// <summary>エフェクト</summary>
    [SerializeField]
    private GameObject m_Effect = null;

    /// <summary>コインのSE</summary>
    [SerializeField]
    private AudioSource m_CoinsSE = null;
    /// <summary>ヘリコプタのSE</summary>
    [SerializeField]
    private AudioSource m_HelicopterSE = null;
    /// <summary>触れた時のSE</summary>
    [SerializeField]
    private AudioSource m_TouchSE = null;

    /// <summary>動きのタイプ</summary>
	private enum MoveType
	{
		/// <summary>
		/// Reset sets Standby, and Hide is the initial and parked state in which Update does
		/// nothing. Flying and Wait are entered from RestartFlyingDive and ReStartPositionTop, and
		/// ScreenOut and ScreenCross are the two exit phases.
		/// </summary>
		Standby,
		Hover,
		Flying,
		ScreenOut,
		ScreenCross,
		Wait,
        Hide,
    }

    /// <summary>追従するキャラクター</summary>
	private Character m_TargetCharacter = null;

    /// <summary>アイテムボックスのメッシュレンダラー</summary>
    [SerializeField]
    private SkinnedMeshRenderer[] m_ItemBoxMeshRenders = null;
    /// <summary>キャラクターのメッシュレンダラー</summary>
    [SerializeField]
    private SkinnedMeshRenderer[] m_CharacterMeshRenderers = null;
    /// <summary>タッチ判定用のColider</summary>
    [SerializeField]
    private Collider m_TouchColider = null;
    /// <summary>持っているアイテムボックス</summary>
    private ItemBox m_HasItemBox = null;
    /// <summary>パワーアップアイテムを使用するか</summary>
    [SerializeField]
    private bool m_UsePoerUpItem = false;

    /// <summary>飛ぶスピード</summary>
    private float m_FlySpeed = 10.0f;
    /// <summary>自分で持ってるか</summary>
	private bool m_ItemHold = true;

    /// <summary>エフェクトのコントローラー</summary>
    [SerializeField]
    private EffectController m_EffectController = null;

    /// <summary>動きのタイプ</summary>
    private MoveType m_MoveType = MoveType.Hide;

    /// <summary>時間カウント</summary>
    private float m_TimeCount = 0.0f;
    /// <summary>画面を横切る時間</summary>
    private float m_ScreenCrossTime = 1.2f;

    /// <summary>待機時間</summary>
    private float m_WaitTime = 0.0f;

    /// <summary>スタートの位置</summary>
    private Vector3 m_StartPosition = Vector3.zero;

    /// <summary>画面端に出るまでのタイマー</summary>
    private float m_ScreenCrossTimeCnt = 0.0f;
    /// <summary>画面外に出た際の目標位置</summary>
    private Vector3 m_ScreenOutTarget = Vector3.zero;
    /// <summary>画面の端に写るときの目標位置</summary>
    private Vector3 m_ScreenCrossTarget = Vector3.zero;

    /// <summary>アイテムボックスの表示</summary>
    private bool m_ItemBoxDisplayed = false;
    /// <summary>ポーズ中か</summary>
    private bool m_IsPause = false;

    /// <summary>アニメーションのスピード</summary>
    private float m_AnimationSpeed = 1.0f;
    /// <summary>詳細アニメーションのスピード</summary>
    private float m_DetailAnimationSpeed = 1.0f;

    /// <summary>表示フラグ</summary>
    private bool m_IsDisplay = false;

    /// <summary>持っているアイテムボックス</summary>
    [HideInInspector]
	public ItemBox HasItemBox
    {
        get { return m_HasItemBox; }
        set { m_HasItemBox = value; }
    }

    /// <summary>飛ぶスピード</summary>
    public float FlySpeed
    {
        set { m_FlySpeed = value; }
        get { return m_FlySpeed; }
    }

    /// <summary>パワーアップアイテムを使用するか</summary>
	public bool UsePowerUpItem
    {
        set { m_UsePoerUpItem = value; }
        get { return m_UsePoerUpItem; }

    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Start () 
	{
        base.Start();

        // The player is cached as the target for the Wait distance check and debug placement. The
        // start position sits on the stage radius, 1 unit up, and the reset position is 200 units
        // below the origin.
        m_TargetCharacter = GameManager.Instance.Player;

        Stage stage = GameManager.Instance.Stage;
        m_StartPosition = new Vector3(stage.Radius, 1.0f, 0.0f);
        m_ResetPosition = new Vector3(0.0f, -200.0f, 0.0f);
    }
	
	/// <summary>
    /// 更新
    /// </summary>
	protected override void Update()
    {
        //ポーズ中
        if( m_IsPause )
        {
            //ヘリコプタの音を消す
            if (m_HelicopterSE.enabled)
            {
                // While paused, the helicopter loop is switched off and no state logic runs;
                // OnPause separately freezes the animators.
                m_HelicopterSE.enabled = false;
            }
            return;
        }

        if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
        {
            //ゲームの開始で少し消えたままにしておく
            m_WaitTime += GameManager.Instance.DeltaTime;
            // m_WaitTime is zeroed only by Reset, so after each Reset the character stays idle for
            // the first 0.4 s of Game status before the helicopter sound is turned back on.
            float outTime = 0.4f;
            if ( m_WaitTime < outTime )
            {
                return;
            }
            //ヘリコプタの音足す
            if (!m_HelicopterSE.enabled)
            {
                m_HelicopterSE.enabled = true;
            }
        }
        else
        {
            //ゲームに移行していない時の処理
            if ( GameManager.Instance.Status != GameManager.GameStatus.Pause )
            {
                //ヘリコプタの音を消す
                if (m_HelicopterSE.enabled)
                {
                    m_HelicopterSE.enabled = false;
                }
                // Outside Game and Pause statuses the character is pinned to m_StartPosition every
                // frame with zero walk speed; in Pause it stays where it is.
                transform.position = m_StartPosition;
                WalkSpeed = 0.0f;
            }
            return;
        }

        // Hide does nothing; the character leaves it only through RestartFlyingDive,
        // ReStartPositionTop or Reset.
        if ( m_MoveType == MoveType.Hide )
        {

        }
        else if ( m_MoveType == MoveType.Flying )
        {
            // Flying moves at walk speed -2 through the base Character update. m_TimeCount is held
            // at zero, so the ScreenOut timer starts fresh when ChangeMoveExit switches state.
            WalkSpeed = -2.0f;

            //低くなったらワープ
            m_TimeCount = 0.0f;

			base.Update();

            // It exits once it is 17 or more below the player's ground height (player ground at
            // 40, character at 23 or lower) or has reached height 0.
            if ( GameManager.Instance.Player.GroundPos.y - 17.0f >= transform.position.y )
            {
                ChangeMoveExit();
            }
            else if ( transform.position.y <= 0.0f )
            {
                ChangeMoveExit();
            }
        }
        else if ( m_MoveType == MoveType.Standby )
        {
            // Standby is counted only in Game status; after 2 s it runs one base update and hides,
            // so the title pose disappears shortly after play begins.
            m_TimeCount += GameManager.Instance.DeltaTime;

            //2秒たったら隠す
            float threshold = 2.0f;
            if (threshold <= m_TimeCount)
            {
                base.Update();

                m_TimeCount = 0.0f;

                //画面から隠す
                ScreenHide();
            }
        }
        else if ( m_MoveType == MoveType.Wait )
        {
            // Wait holds still with zero walk speed, while the base update still runs each frame.
            WalkSpeed = 0.0f;

            m_TimeCount = 0.0f;

            base.Update();

            //20Mより離れたら現在の高さより高い位置までワープ
            if (20.0f < m_TargetCharacter.GroundPos.y - GroundPos.y)
            {
                ReStartPositionTop();
            }
        }
        else if ( m_MoveType == MoveType.ScreenOut )
        {
            float DeltaTime = GameManager.Instance.DeltaTime;

            //時間カウント
            m_TimeCount += DeltaTime;
            
            //歩き速度
            float walkSpeed = 1.0f;

            //前と上と右に移動する 下向き
            Vector3 vec = this.transform.forward - this.transform.up - this.transform.right;
            // The direction is forward minus up minus right in local axes, normalised and scaled
            // to 1 unit per second of game time. The character therefore drifts down and to its
            // left for m_ScreenCrossTime (1.2 s).
            vec.Normalize();
            vec = vec * DeltaTime * walkSpeed;

            //移動
            transform.position += vec;

            //画面切り替えの速度
            if (m_ScreenCrossTime <= m_TimeCount)
            {
                //アイテムボックスを表示してたら隠す
                if (ItemBoxDisplayed)
                {
                    //画面から隠す
                    ScreenHide();
                }
                else
                {
                    //画面に写る
                    m_MoveType = MoveType.ScreenCross;
                    //タイマー初期化
                    m_TimeCount = 0.0f;
                }

            }

        }
        else if ( m_MoveType == MoveType.ScreenCross )
        {
            //最初のフレームでアニメーション開始
            if (m_TimeCount == 0.0f)
            {
                // ScreenOut zeroes m_TimeCount before switching here, so only the first
                // ScreenCross frame starts the forward animation.
                Animator.Play("MoveFowerd");
            }

            //時間カウント
            m_TimeCount += GameManager.Instance.DeltaTime;
            
            //カメラの前方に位置
            m_ScreenCrossTarget = GameManager.Instance.FollowCamera.transform.position;
            //右と前に移動する
            Vector3 rightVec = GameManager.Instance.FollowCamera.transform.right * (-12.0f);
            Vector3 forVec = GameManager.Instance.FollowCamera.transform.forward * 21.0f;
            // Both end points are rebuilt from the camera every frame, so the crossing follows
            // camera movement. The start is 12 left, 21 ahead and 17 below the camera.
            m_ScreenCrossTarget += rightVec + forVec;
            m_ScreenCrossTarget.y += -17.0f;

            //向かう先のベクトル
            m_ScreenOutTarget = GameManager.Instance.FollowCamera.transform.position;
            //右と前に移動する
            Vector3 rightVec2 = GameManager.Instance.FollowCamera.transform.right * 6.5f;
            Vector3 forVec2 = GameManager.Instance.FollowCamera.transform.forward * (-1.0f);
            // The goal is 6.5 right, 1 behind and 6.5 below the camera. The turn toward it uses
            // Unity's Time.deltaTime at rate 5, while the positions use GameManager's DeltaTime.
            m_ScreenOutTarget += rightVec2 + forVec2;
            // Progress is m_ScreenCrossTimeCnt / 1.2, which Vector3.Lerp clamps to 1: at 0.6 s the
            // character is halfway, and from 1.2 s on it sits on the goal, passing the 1-unit
            // distance test and hiding. The counter is cleared only in RestartFlyingDive and
            // ReStartPositionTop.
            m_ScreenOutTarget.y += -6.5f;

            //向きを変える
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((m_ScreenOutTarget - transform.position)), 5.0f * Time.deltaTime);

            //時間計測
            m_ScreenCrossTimeCnt += GameManager.Instance.DeltaTime;

            //補間
            transform.position = Vector3.Lerp(m_ScreenCrossTarget, m_ScreenOutTarget, m_ScreenCrossTimeCnt / m_ScreenCrossTime);

            //ゴールとの距離
            float disManager = Vector3.Distance(this.transform.position, m_ScreenOutTarget);

            //画面横切り終わり
            if (disManager <= 1.0f)
            {
                //画面から隠す
                ScreenHide();
            }
        }
    }

    /// <summary>
    /// 画面非表示状態
    /// </summary>
    private void ScreenHide()
    {
        // The display, speed and timer resets run only while the object is active; the switch to
        // Hide and the move to m_ResetPosition always happen.
        if ( transform.gameObject.activeSelf )
        {
            IsDisplay = false;
            WalkSpeed = 0.0f;
            m_TimeCount = 0.0f;
        }

        m_MoveType = MoveType.Hide;
        transform.position = m_ResetPosition;

        //バッチーアイコンのチェック
        if ( GameManager.Instance.Stage.SceneResourceManager.BatchyIconManager.CheckIconComplete() )
        {
            // After each hide, the stage's icon manager is asked whether its icons are complete,
            // and GameManager is notified if they are.
            GameManager.Instance.BatchyIconCompleate();
        }
    }

    /// <summary>
    /// 飛んでいる状態再開
    /// </summary>
    public void RestartFlyingDive()
    {
        //エフェクト開始
        m_EffectController.StartEffect(0.5f);

        //効果音
        GameManager.Instance.AudioSEManager.Shakin.Stop();
        // Stop before Play restarts the shared sound from the beginning even if it is already
        // playing.
        GameManager.Instance.AudioSEManager.Shakin.Play();

        // The dive point is the stage position 14 above the player's ground height. The scaffold
        // at that height, truncated to an integer, receives FallClash at that point if it exists
        // and is not a pit fall.
        Vector3 pos = GameManager.Instance.Stage.GetStagePositionAtHeight(GameManager.Instance.Player.GroundPos.y + 14.0f);

        StageScaffold st = GameManager.Instance.Stage.GetScaffoldAtHeight((int)pos.y);
        if ((null != st) && !st.IsPitFall)
        {
            st.ScaffoldSurface.FallClash(pos, false);
        }

        //位置設定
        transform.position = pos;

        if (!IsDisplay)
        {
            IsDisplay = true;
        }

        // Entering Flying with the box visible and m_ItemHold set means the next player touch
        // drops the jump shoes; the crossing timer is cleared for the later ScreenCross.
        m_MoveType = MoveType.Flying;

        ItemBoxDisplayed = true;


        m_ScreenCrossTimeCnt = 0.0f;

        Animator.Play("Hover");

        //持っている状態で初期化
        m_ItemHold = true;
    }

    /// <summary>
    /// コンテニュー設定
    /// </summary>
    public void ContinueSetting()
    {
        // Continuing hides the character and moves it to the reset position without touching its
        // animators.
        ScreenHide();
    }

    /// <summary>
    /// もう一度表示
    /// </summary>
    public void ReStartPositionTop()
    {
        // Debug placement puts it 10 ahead of the target along the stage; otherwise it goes to the
        // active scaffold stage's top position.
        if ( m_IsDebug )
        {
            ExternalPositionMove(GameManager.Instance.Stage.GetMovedPosition(m_TargetCharacter.transform.position, 10.0f));

            //アニメーション
            Animator.Play("Hover");
            ItemBoxDisplayed = true;
        }
        else
        {
            ExternalPositionMove( GameManager.Instance.Stage.ActiveScaffoldStageTopPosition );

            //アニメーション
            Animator.Play("Hover");
            ItemBoxDisplayed = true;
        }

        // Both branches end in Wait with the item box visible and held, ready for a touch.
        m_MoveType = MoveType.Wait;
        m_ScreenCrossTimeCnt = 0.0f;

        //持っている状態で初期化
        m_ItemHold = true;
    }

    /// <summary>
    /// スタート位置から飛んでいる位置に移動
    /// </summary>
    public void SetPosition(Vector3 uPos)
    {
        //位置変更
        ExternalPositionMove(uPos);
    }

    /// <summary>
    /// アイテムボックスの表示切り替え
    /// </summary>
    bool ItemBoxDisplayed
    {
        set
        {
            // The setter writes the flag and enables or disables every item box renderer.
            // SetDisplayed writes the same flag directly and leaves these renderers alone.
            m_ItemBoxDisplayed = value;
            for (int i = 0; i < m_ItemBoxMeshRenders.Length; i++ )
            {
                m_ItemBoxMeshRenders[i].enabled = m_ItemBoxDisplayed;
            }
        }
        get
        {
            return m_ItemBoxDisplayed;
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        // If IsDisplay was false, setting it runs SetDisplayed, which marks m_ItemBoxDisplayed
        // true without touching renderers. The check below then sees true, and the setter turns
        // the item box renderers off.
        if ( !IsDisplay )
        {
            //表示
            IsDisplay = true;
        }

        if ( ItemBoxDisplayed )
        {
            ItemBoxDisplayed = false;
        }


        // CancelInvoke with no argument drops any pending ChangeMoveExit and FinishBoost calls, so
        // a touch just before reset cannot send the character off screen afterwards.
        CancelInvoke();

        //座標設定
        transform.position = new Vector3(GameManager.Instance.Stage.InsideRadius, 1.0f, 0.0f);
        // For the title, it is placed on the stage's inner radius, 1 unit up, with the default
        // rotation.
        transform.rotation = Quaternion.identity;

        //エフェクトを非表示
        m_Effect.SetActive(false);
        
        //タイトル表示
        m_MoveType = MoveType.Standby;

        CancelInvoke("ChangeMoveExit");

        m_ItemHold = true;
        m_IsPause = false;

        //ヘリコプタの音足す
        if (!m_HelicopterSE.enabled)
        {
            m_HelicopterSE.enabled = true;
        }

        // Clearing m_WaitTime restarts the 0.4 s hold at the start of the next game.
        m_WaitTime = 0.0f;

        ResetAnimatorFlags();

        // Both animators restart in their Title state with IsGame false; StartGame later sets
        // IsGame true.
        Animator.Play("Title");
        m_DetailAnimator.Play("Title");
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void StartGame()
    {
        // Pending invokes are cancelled before both animators' IsGame flag is switched on.
        CancelInvoke();

        m_DetailAnimator.SetBool("IsGame", true);
        Animator.SetBool("IsGame", true);
    }

    /// <summary>
    /// ブースト終了
    /// </summary>
    private void FinishBoost()
    {

    }

    /// <summary>
    /// アニメーターのフラグ初期化
    /// </summary>
    public void ResetAnimatorFlags()
    {
        // Only animators whose GameObject is active have their flag changed.
        if ( Animator.gameObject.activeSelf )
        {
            Animator.SetBool("IsGame", false);
        }

        if ( m_DetailAnimator.gameObject.activeSelf )
        {
            m_DetailAnimator.SetBool("IsGame", false);
        }
    }

    /// <summary>
    /// ブースト
    /// </summary>
    public void Boost()
    {
        // FinishBoost is scheduled 3 s later; Reset and StartGame cancel it through CancelInvoke.
        Invoke("FinishBoost", 3.0f);
    }

    /// <summary>
    /// キャラクターが触れたとき
    /// </summary>
    public override void TouchCharacter(Character character, Collider collider)
    {
        // Touches count only in Game status outside Standby, and only from a PlayerCharacter.
        if ( GameManager.Instance.Status != GameManager.GameStatus.Game || m_MoveType == MoveType.Standby )
        {
			return;
        }

        PlayerCharacter pc = character as PlayerCharacter;
        if ( null == pc )
        {
            return;
        }

        // m_ItemHold makes the hand-over happen once, so a second touch before ChangeMoveExit
        // fires does nothing. The box disappears at once, and the exit starts 0.55 s later.
        if ( m_ItemHold )
        {
            //タッチSE
            m_TouchSE.Play();

            //アイテムボックス表示削除
            ItemBoxDisplayed = false;

            //画面外に移行
            Invoke("ChangeMoveExit", 0.55f);

            //ジャンプシューズを取得
            StageItem jumpShose = GameManager.Instance.Stage.GetJumpShose();
            //12先の位置を求める
            Vector3 armTargetPos = GameManager.Instance.Stage.GetMovedPosition(transform.position, 12.0f);
            // The jump shoes travel over 0.5 from the animator's position to a point 12 further
            // along the stage and 3 higher.
            armTargetPos.y += 3.0f;
            jumpShose.PutItem(Animator.transform.position, armTargetPos, 0.5f);

            //持たない状態に変化
            m_ItemHold = false;

            StatusManager.Instance.AddBatchyHitCount();

            return;
        }

        return;
    }

    /// <summary>
    /// 画面外に移動する状態に
    /// </summary>
    private void ChangeMoveExit()
    {
        // m_TimeCount is already zero from the Flying or Wait branch, so ScreenOut's 1.2 s timer
        // starts fresh.
        m_MoveType = MoveType.ScreenOut;
        Animator.Play("MoveOut");
    }

    /// <summary>
    /// エフェクトのアニメーション終了
    /// </summary>
    public void FinishEffect()
    {
        // This turns the effect object off, as Reset also does.
        m_Effect.SetActive(false);
    }

    /// <summary>
    /// アイテムを落とす
    /// </summary>
    private void DropItem()
    {

    }

    /// <summary>
    /// ポーズ開始、終了
    /// </summary>
    public void OnPause(bool isPause)
    {
        // Pausing stores each animator's current speed and sets it to 0; resuming restores the
        // speeds saved by the last pause.
        m_IsPause = isPause;

        if (isPause)
        {
            m_AnimationSpeed = Animator.speed;
            Animator.speed = 0.0f;

            m_DetailAnimationSpeed = m_DetailAnimator.speed;
            m_DetailAnimator.speed = 0.0f;
        }
        else
        {
            Animator.speed = m_AnimationSpeed;
            m_DetailAnimator.speed = m_DetailAnimationSpeed;
        }
    }

    /// <summary>
    /// 表示フラグ
    /// </summary>
    public bool IsDisplay
    {
        get
        {
            return m_IsDisplay;
        }

        set
        {
            // SetDisplayed runs only on a real change, so assigning the same value again does no
            // renderer work.
            if (m_IsDisplay != value)
            {
                m_IsDisplay = value;
                SetDisplayed(m_IsDisplay);
            }
        }
    }

    /// <summary>
    /// 表示フラグ切り替え
    /// </summary>
    /// <param name="displayed">表示するか</param>
    private void SetDisplayed(bool displayed)
    {
        // Every character renderer and the touch collider switch together, so a hidden character
        // cannot be touched. The item box flag follows, but its renderers are left to
        // ItemBoxDisplayed.
        m_IsDisplay = displayed;
        m_ItemBoxDisplayed = m_IsDisplay;

        for (int i = 0; i < m_CharacterMeshRenderers.Length; ++i)
        {
            m_CharacterMeshRenderers[i].enabled = m_IsDisplay;
        }
        m_TouchColider.enabled = m_IsDisplay;
    }
}
