/*
 * Drives a pursuer that follows the player up the stage. It stays idle until the player's ground
 * height reaches 20, then tracks it, jumping when the player is higher and teleporting up when it
 * is left 60 units behind. A penalty trigger switches it from Chase to Dash, which enables its
 * collider and speeds it up until it reaches the height captured when the dash began. Touching the
 * player during Game status kills the player and switches to CatchUp. Up to four extra animators
 * copy its wait and catch-up state while their objects are active, and the Mlt chase turns on once
 * the sky reaches HighLayer.
 */
using UnityEngine;

public class ChaserManager : Character
{
    public enum ChaseMode
    {
        Wait,
        Chase,
        Dash,
        Tired,
        CatchUp,
    }
    public const string FLG_IS_WAIT = "IsWait";
    public const string TRIGGER_CATCHUP = "CatchUpTrigger";
    public const string TRIGGER_RESET = "ResetTrigger";

    [SerializeField]
    protected Collider m_Collider;

    [SerializeField]
    PenaltyTrigger m_PenaltyTrigger;

    Character m_TargetCharacter;

    /// <summary>
    /// Height target for jumps. It is refreshed every frame in Chase but frozen at the DashStart
    /// value during Dash.
    /// </summary>
    Vector3 TargetGroundPos;

    /// <summary>
    /// Height gap that must be exceeded before a jump: DashEnd sets 20 for Chase and DashStart sets
    /// 0 for Dash.
    /// </summary>
    public float m_Distance;

    public ChaseMode m_ChaseMode;

    /// <summary>
    /// Multiplier on the player's walk speed, used only while airborne in Dash. DashStart sets it
    /// to 4 and DashEnd to 1.
    /// </summary>
    protected float m_ChaseSpeed = 1.0f;

    //モル追跡アニメーター
    [SerializeField]
    Animator m_DigMltAnimator;

    [SerializeField]
    Animator m_MltAnimator;

    [SerializeField]
    Animator m_MlziAnimator;

    [SerializeField]
    Animator m_MlzoAnimator;

    /// <summary>
    /// Stays 1 in this class, so SetSeVolume passes the volume straight through.
    /// </summary>
    float m_RunSEVolRatio = 1;
    [SerializeField]
    AudioSource m_RunSE;

    //モル登場で高さモード変更後使用（潜る登場の際、変更前が先にカメラ範囲に居ると使えない。よって変更後に使うため）
    bool m_MltDigMode = true;

    //追跡開始のしきい値
    float m_ActionStartHeight = 20.0f;

    //ジャンプ！
    float m_JumpPower = -50.0f;
    Vector3 m_StPos = Vector3.zero;

    /// <summary>
    /// Set once the sky reaches HighLayer, so the Mlt switch happens only once per Reset.
    /// </summary>
    bool m_MltChaseActive = false;
    /// <summary>
    /// True when the last jump found no ground ahead, which raises the airborne speed to 1.5 times
    /// the player's.
    /// </summary>
    bool m_IslongJump = false;
    /// <summary>
    /// While true, Update returns before base.Update, so the chaser is frozen. OnDisable and Reset
    /// clear it.
    /// </summary>
    bool m_IsPause = false;

    /// <summary>
    /// OnPause saves these speeds so that resuming can restore them. Each stays 1 until a pause
    /// stores a value.
    /// </summary>
    float m_DigMltAnimatorSpeed = 1.0f;
    float m_MltAnimatorSpeed = 1.0f;
    float m_MlziAnimatorSpeed = 1.0f;
    float m_MlzoAnimatorSpeed = 1.0f;

    /// <summary>
    /// 初期化メソッド.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GetOverHeight = 2f;
        
        // 開始地点
        m_StPos = transform.position;

        // The digging and Mlt animators both start hidden. SetDigMltLayout shows the digging one,
        // and the HighLayer switch in Update shows Mlt.
        if (m_DigMltAnimator.gameObject.activeSelf)
        {
            m_DigMltAnimator.gameObject.SetActive(false);
        }

        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.gameObject.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();

        m_TargetCharacter = GameManager.Instance.Player;
        m_ChaseSpeed = 0.8f;
    }

    private void OnDisable()
    {
        m_IsPause = false;
    }

    /// <summary>
    /// 更新メソッド.
    /// </summary>
    protected override void Update()
    {
        // While paused, everything is skipped, including the base update.
        if (m_IsPause)
        {
            return;
        }

        base.Update();

        if (IsActive == true && GameManager.Instance.Status == GameManager.GameStatus.Game)
        {
            // 置いていく判定
            if (this.CharacterBaseObject.transform.position.y <= GameManager.Instance.Player.GroundPos.y - 60.0f)
            {
                // Example: with the player's ground at 100 and the chaser at 40 or lower, the
                // chaser moves to 70, 30 below the player. A stranded digging animator is then
                // checked.
                Vector3 pos = GameManager.Instance.Player.GroundPos;
                pos.y -= 30f;
                ExternalPositionMove(pos);
                CheckLeftBehindDigMlt();
            }
            else
            {
                // 通常の追跡
                if (m_ChaseMode == ChaseMode.Chase)
                {
                    TargetGroundPos = m_TargetCharacter.GroundPos;
                }
                // 追跡のジャンプ
                float diff = TargetGroundPos.y - this.GroundPos.y;
                // It jumps only when not already jumping and only when the target is more than
                // m_Distance higher. For example, in Chase a target at 125 and the chaser at 100
                // give 25, which is over 20, so it jumps.
                if (diff > m_Distance && IsJumping == false)
                {
                    RaycastHit info = new RaycastHit();
                    Vector3 rvec = this.CharacterBaseObject.transform.rotation * Vector3.forward;
                    Vector3 raypos;
                    // 通常の追跡中のジャンプ！
                    if (m_ChaseMode == ChaseMode.Chase)
                    {
                        raypos = this.CharacterBaseObject.transform.position + (rvec * 1f);
                    }
                    else
                    {
                        // ダッシュ中のジャンプ！
                        raypos = this.CharacterBaseObject.transform.position + (rvec * 3f);
                    }
                    // The probe starts 1 unit up and 1 unit (Chase) or 3 units (Dash) ahead, then
                    // casts 5 units down against the Stage layer.
                    raypos.y += 1;
                    

                    bool hit = Physics.Raycast(raypos, Vector3.down, out info, 5.0f, LayerMasks.Stage);
                    // Ground ahead gives a short hop at a tenth of the power. No ground gives the
                    // full jump and marks it long, so the airborne speed goes up.
                    if (hit == true)
                    {
                        Jump(m_JumpPower * 0.1f, false);
                        m_IslongJump = false;
                        
                    }
                    else
                    { 
                        Jump(m_JumpPower, false);
                        m_IslongJump = true;
                    }
                }

                // 速度調整
                if (IsJumping == true)
                {
                    // Speed changes only in the air. Dash uses m_ChaseSpeed times the player's
                    // speed, Chase copies the player's speed, and a long jump overrides both with
                    // 1.5 times. On the ground WalkSpeed keeps its last value.
                    if (m_ChaseMode == ChaseMode.Dash)
                    {
                        float speed = m_ChaseSpeed * m_TargetCharacter.WalkSpeed;
                        WalkSpeed = speed;
                    }
                    else
                    {
                        WalkSpeed = m_TargetCharacter.WalkSpeed;
                    }
                   
                    if (m_IslongJump == true)
                    {
                        WalkSpeed = (m_TargetCharacter.WalkSpeed * 1.5f);
                    }

                    // Each extra animator is updated only while its object is active.
                    Animator.SetBool(FLG_IS_WAIT, false);

                    if (m_MltAnimator.gameObject.activeSelf)
                    {
                        m_MltAnimator.SetBool(FLG_IS_WAIT, false);
                    }

                    if (m_MlziAnimator.gameObject.activeSelf)
                    {
                        m_MlziAnimator.SetBool(FLG_IS_WAIT, false);
                    }

                    if (m_MlzoAnimator.gameObject.activeSelf)
                    {
                        m_MlzoAnimator.SetBool(FLG_IS_WAIT, false);
                    }
                }
                else
                {
                    Animator.SetBool(FLG_IS_WAIT, true);

                    if (m_MltAnimator.gameObject.activeSelf)
                    {
                        m_MltAnimator.SetBool(FLG_IS_WAIT, true);
                    }

                    if (m_MlziAnimator.gameObject.activeSelf)
                    {
                        m_MlziAnimator.SetBool(FLG_IS_WAIT, true);
                    }

                    if (m_MlzoAnimator.gameObject.activeSelf)
                    {
                        m_MlzoAnimator.SetBool(FLG_IS_WAIT, true);
                    }
                }

                // A penalty trigger starts a dash only from Chase. A dash ends once the frozen
                // target height is no longer above the chaser's ground.
                if (m_ChaseMode == ChaseMode.Chase && null != m_PenaltyTrigger && m_PenaltyTrigger.IsPenaltyTrigger == true)
                {
                    DashStart();
                }
                else if (m_ChaseMode == ChaseMode.Dash)
                {
                    if (TargetGroundPos.y <= this.GroundPos.y)
                    {
                        DashEnd();
                    }
                }
            }

            // 空気状態がモルに切り替り
            if (m_MltChaseActive == false && (int)GameManager.Instance.SkyManager.SkyKind >= (int)SkyManager.Kind.HighLayer )
            {
                // 切り替り
                m_MltDigMode = false;

                // Dig mode is turned off first so that SetDigMltLayout ignores later requests.
                // Then the digging animator is hidden and Mlt is shown running.
                if (m_DigMltAnimator.gameObject.activeSelf)
                {
                    m_DigMltAnimator.gameObject.SetActive(false);
                }

                //モモンガ登場！
                m_MltChaseActive = true;
                m_MltAnimator.gameObject.SetActive(true);
                m_MltAnimator.Play("sit_run_loop");
            }
        }
        else
        {
            // アクティブではない時
            // 開始
            if (IsActive == false)
            {
                // The chaser activates once the player's ground height reaches 20. It then returns
                // to its Awake position, which overrides where Reset placed it.
                if (m_ActionStartHeight <= GameManager.Instance.Player.GroundPos.y)
                {
                    IsActive = true;
                    this.transform.position = m_StPos;
                    return;
                }
            }

            // Following in CatchUp happens only in this branch, that is, once the status is no
            // longer Game or the chaser is inactive.
            if (m_ChaseMode == ChaseMode.CatchUp)
            {
                // 永遠に追従する
                ExternalPositionMove(GameManager.Instance.Player.GroundPos);
            }
        }
    }

    public bool AllowsDigMltLayout
    {
        get
        {
            // True only while dig mode is on and the digging animator is hidden, so only one
            // placement is shown at a time.
            if (m_MltDigMode && !m_DigMltAnimator.gameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
    }

    public void SetDigMltLayout(Vector3 pos, Quaternion rotation)
    {
        if (!m_MltDigMode)
        {
            return;
        }

        // 配置
        m_DigMltAnimator.transform.position = pos;
        
        m_DigMltAnimator.transform.rotation = rotation;
        
        m_DigMltAnimator.gameObject.SetActive(true);
    }

    void CheckLeftBehindDigMlt()
    {
        if (m_DigMltAnimator.gameObject.activeSelf)
        {
            // Hides the digging animator once the player's ground is 20 or more above it.
            if (m_TargetCharacter.GroundPos.y - 20 >= m_DigMltAnimator.transform.position.y)
            {
                m_DigMltAnimator.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// リセットメソッド.
    /// </summary>
    public override void Reset()
    {
        // サモの追っかけ
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        base.Reset();

        // Wait is only temporary, because DashEnd at the end sets Chase, the mode after every
        // Reset.
        this.m_ChaseMode = ChaseMode.Wait;

        // 開始地点にワープ
        transform.rotation = Quaternion.AngleAxis(150 + (Random.value * 10.0f), Vector3.up);
        transform.position = Vector3.zero;
        transform.Translate(GameManager.Instance.Stage.Radius, -8f, 0);
        // Stays inactive until Update sees the player climb high enough.
        IsActive = false;

        m_IsPause = false;

        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.SetBool(FLG_IS_WAIT, true);
        }

        if (m_MlziAnimator.gameObject.activeSelf)
        {
            m_MlziAnimator.SetBool(FLG_IS_WAIT, true);
        }

        if (m_MlzoAnimator.gameObject.activeSelf)
        {
            m_MlzoAnimator.SetBool(FLG_IS_WAIT, true);
        }

        // Reset triggers go only to active extra animators, and the Mlt object is hidden right
        // after.
        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.SetTrigger(TRIGGER_RESET);
        }

        if (m_MlziAnimator.gameObject.activeSelf)
        {
            m_MlziAnimator.SetTrigger(TRIGGER_RESET);
        }

        if (m_MlzoAnimator.gameObject.activeSelf)
        {
            m_MlzoAnimator.SetTrigger(TRIGGER_RESET);
        }

        Animator.SetBool(FLG_IS_WAIT, true);
        Animator.ResetTrigger(TRIGGER_CATCHUP); 
        Animator.SetTrigger(TRIGGER_RESET);

        // Mode初期化
        m_MltDigMode = true;
        m_MltChaseActive = false;

        // Mlt初期化
        if (m_DigMltAnimator.gameObject.activeSelf)
        {
            m_DigMltAnimator.gameObject.SetActive(false);
        }

        // Mlt初期化
        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.gameObject.SetActive(false);
        }

        // ダッシュ終了
        DashEnd();
    }

    /// <summary>
    /// キャラクター接触メソッド.
    /// </summary>
    /// <param name="character">キャラクター.</param>
    /// <param name="collider">実際にキャラクターと接触したコライダー.</param>
    public override void TouchCharacter(Character character, Collider collider)
    {
        // Only the player is caught, and only during Game status. Anything else is ignored.
        if (GameManager.Instance.Status != GameManager.GameStatus.Game)
        {
            return;
        }

        PlayerCharacter player = character as PlayerCharacter;
        if (player == null)
        {
            return;
        }

        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.SetBool(FLG_IS_WAIT, false);
        }

        if (m_MlziAnimator.gameObject.activeSelf)
        {
            m_MlziAnimator.SetBool(FLG_IS_WAIT, false);
        }

        if (m_MlzoAnimator.gameObject.activeSelf)
        {
            m_MlzoAnimator.SetBool(FLG_IS_WAIT, false);
        }

        Animator.SetTrigger(TRIGGER_CATCHUP);

        if (m_MltAnimator.gameObject.activeSelf)
        {
            m_MltAnimator.SetTrigger(TRIGGER_CATCHUP);
        }

        if (m_MlziAnimator.gameObject.activeSelf)
        {
            m_MlziAnimator.SetTrigger(TRIGGER_CATCHUP);
        }

        if (m_MlzoAnimator.gameObject.activeSelf)
        {
            m_MlzoAnimator.SetTrigger(TRIGGER_CATCHUP);
        }

        // Kills the player and switches to CatchUp, so Update keeps the chaser on the player once
        // play stops.
        player.SetStatus(CharacterStatus.Die, 3);
        
        m_ChaseMode = ChaseMode.CatchUp;

        //サモボイス終了
        m_RunSE.Stop();
    }

    // 追跡が終了
    public void DashEnd()
    {
        // 当たり判定停止
        m_Collider.enabled = false;
        // Back to the normal chase: collider off, speed multiplier 1 and a jump gap of 20.
        m_ChaseSpeed = 1.0f;
        m_Distance = 20.0f;

        m_ChaseMode = ChaseMode.Chase;

        m_RunSE.Stop();
    }

    // 追跡開始
    public void DashStart()
    {
        // 当たり判定開始
        m_Collider.enabled = true;
        // Dash settings: collider on, speed multiplier 4, a jump on any height gap, and the target
        // height frozen at the player's current ground position.
        m_ChaseSpeed = 4.0f;
        m_Distance = 0.0f;

        m_ChaseMode = ChaseMode.Dash;

        TargetGroundPos = m_TargetCharacter.GroundPos;

        //サモボイス復帰
        m_RunSE.Stop();

        // Stopping first makes the run sound restart from the beginning.
        m_RunSE.Play();

    }

    public void SetSeVolume(float vol)
    {
        m_RunSE.volume = ( m_RunSEVolRatio * vol );
    }

    public void OnPause(bool isPause)
    {
        m_IsPause = isPause;

        // On pause, each active animator's speed is saved and set to zero, and on resume the saved
        // speed is put back. An animator that was inactive when paused gets its last saved value,
        // which is 1 by default.
        if (m_DigMltAnimator.gameObject.activeSelf)
        {
            if (isPause == true)
            {
                m_DigMltAnimatorSpeed = m_DigMltAnimator.speed;
                m_DigMltAnimator.speed = 0.0f;
            }
            else
            {
                m_DigMltAnimator.speed = m_DigMltAnimatorSpeed;
            }
        }

        if (m_MltAnimator.gameObject.activeSelf)
        {
            if (isPause == true)
            {
                m_MltAnimatorSpeed = m_MltAnimator.speed;
                m_MltAnimator.speed = 0.0f;
            }
            else
            {
                m_MltAnimator.speed = m_MltAnimatorSpeed;
            }
        }

        if (m_MlziAnimator.gameObject.activeSelf)
        {
            if (isPause == true)
            {
                m_MlziAnimatorSpeed = m_MlziAnimator.speed;
                m_MlziAnimator.speed = 0.0f;
            }
            else
            {
                m_MlziAnimator.speed = m_MlziAnimatorSpeed;
            }
        }

        if (m_MlzoAnimator.gameObject.activeSelf)
        {
            if (isPause == true)
            {
                m_MlzoAnimatorSpeed = m_MlzoAnimator.speed;
                m_MlzoAnimator.speed = 0.0f;
            }
            else
            {
                m_MlzoAnimator.speed = m_MlzoAnimatorSpeed;
            }
        }
    }
}
