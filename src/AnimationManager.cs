/*
 * Wraps the character's Animator. Named parameter constants and enums for death, wait, jump and
 * character types become Animator calls, and clip events launch a thrown stone, a fart effect and
 * camera shakes. The Animator field is never assigned here, so it must be set before any call, and
 * only Play and the jump-state accessors check it for null. Awake finds the reaction controller
 * child by name if none is wired, counts the wait types and hides the leg-spiral object. The jump,
 * death and reset methods set several parameters together so the controller's transitions see a
 * matching set.
 */
using System;
using UnityEngine;

public class AnimationManager : MonoBehaviour {

    // ----------------------
    // animator parameter
    // ----------------------

    // State
    public const string FLG_IS_JUMP = "IsJump";
    /// <summary>
    /// These strings must match the parameter names in the Animator controller exactly.
    /// </summary>
    public const string FLG_IS_WAIT = "IsWait";
    public const string FLG_CHNGED_JUMP_M = "ChangedJump_M";
    public const string FLG_CHNGED_JUMP_L = "ChangedJump_L";
    public const string FLG_IS_DEAD = "IsDead";

    public const string TRIGGER_DEAD_ANIME = "DeadAnime";

    public const string INT_DEATH_TYPE = "DeathType";
    public const string INT_WAIT_TYPE = "WaitType";
    public const string INT_JUMP_STATE = "JumpState";
    public const string INT_CHARACTER_TYPE = "CharacterType";

    public const string TRIGGER_ON_JUMPING = "OnJumping";

    public const string TRIGGER_IS_THROW_STONE = "IsThrowStone";

    public const string FLG_IS_FIND_BANANA = "IsFindBanana";

    public const string FLG_IS_INVINCIBLE = "IsInvincible"; // 無敵状態

    public const string TRIGGER_RESET_START = "ResetStart"; // スタート位置にリセット

    /// <summary>
    /// These values are compared as floats with the number that animation clip events pass to
    /// ReceiveAnimationEvent. Only ThrowStone and SmokeFart cause any action.
    /// </summary>
    public enum ClipEvent
    {
        StartTurnEnd = 0,
        ThrowStone = 1,
        SmokeFart = 2,
        LeGSpiral = 3,
        UpHair = 4,
    }

    /// <summary>
    /// GoriDeadAnime passes these as an int into DeathType, so their order matters: rock is 0, fall
    /// 1, spike 2 and arrest 3.
    /// </summary>
    public enum DeadTypes
    {
        Gri_dead_rock = 0,
        Gri_dead_fall,
        Gri_dead_spike,
        Gri_dead_Arrest,
    }

    /// <summary>
    /// Awake reads the member count, 4, into WaitTypelength.
    /// </summary>
    public enum WaitTypes
    {
        Nomal = 0,
        Overlook,
        Scratch,
        Farts,
    }

    /// <summary>
    /// These are the same numbers that SetCharacterType writes for these four types.
    /// </summary>
    public enum IntCharacterTypeNo
    {
        Sumo = 1,
        Ninja = 2,
        Kabuki = 3,
        Ikemen = 4,
    }

    /// <summary>
    /// ゴリのジャンプ状態
    /// </summary>
    public enum JumpState
    {
        /// <summary>
        /// SetGoriJumpState stores this enum as an int in JumpState, and GetGoriJumpState casts it
        /// back. It returns Non when no Animator is set.
        /// </summary>
        Non = 0,    // 地上
        Rise,       // ジャンプで上昇
        Fall,       // ジャンプで下落
        Landing,    // 着地のアニメーション
    }

    public enum ReActionTypes
    {
        BounceLittle,   // 跳ね返り
        LandingEdgeRight,
        LandingEdgeLeft,
        ScaredStone,    // 石が飛んでくる
        ScaredSpike,    // 空気槍に刺さりそうになった
    }

    /// <summary>
    /// 石を投げるゴリディックのアニメーションオブジェクト.
    /// </summary>
    [SerializeField]
    private ThrowStone m_ThrowStone;

    /// <summary>
    /// This class never assigns it, so it must be set from outside before any method here runs.
    /// </summary>
    [HideInInspector]
    public Animator Animator;

    [SerializeField]
    ReActionController m_ReActionController;

    /// <summary>
    /// Number of WaitTypes values, filled in by Awake.
    /// </summary>
    public int WaitTypelength;

    [SerializeField]
    GameObject m_Gri_Legspiral;

    public GameObject Gri_Legspiral
    {
        get
        {
            return m_Gri_Legspiral;
        }
    }

	// Use this for initialization
	void Awake () {
        if (null == m_ReActionController)
        {
             // Fallback lookup by child name. A child with this name must exist, because the
             // result is used without a null check.
             m_ReActionController = base.transform.FindChild("ReActionColliderContorller").transform.GetComponent<ReActionController>();
        }

        WaitTypelength = Enum.GetValues(typeof(WaitTypes)).Length;

        // The leg-spiral object starts hidden, and other code reaches it through Gri_Legspiral.
        if (m_Gri_Legspiral.activeSelf)
        {
            m_Gri_Legspiral.SetActive(false);
        }
      }

    // Use this for initialization
    void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	// ----------------------
	// public method
	// ----------------------

    public void SetBool( string name  , bool on )
	{
        Animator.SetBool( name, on );
	}

    public bool GetBool( string name )
    {
        return Animator.GetBool( name );
    }

    public void SetInteger( string name  , int index )
	{
        Animator.SetInteger( name, index );
	}

    public int GetInteger( string name )
    {
        return Animator.GetInteger( name );
    }

    public void SetTriger( string name  )
	{
        Animator.SetTrigger( name );
	}
    
    public void ResetTrigger(string name)
    {
        Animator.ResetTrigger(name);
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo( int index )
    {
        return Animator.GetCurrentAnimatorStateInfo( index );
    }

    public void GoriDeadAnime(int deathType)
    {
        // IsDead, the death type and the trigger are set together so the death transition picks
        // the right clip. The stone is then hidden, and the camera shake is invoked by method name
        // one second later.
        Animator.SetBool(FLG_IS_DEAD, true);

        Animator.SetInteger(INT_DEATH_TYPE, deathType);
        Animator.SetTrigger(TRIGGER_DEAD_ANIME);

        this.m_ThrowStone.gameObject.SetActive(false);

        // 死亡アニメーションでカメラを揺らす
        GameManager.Instance.FollowCamera.Invoke("CameraShakeAction", 1.0f);
    }

	public void Play( string name )
	{
		// Play and the jump-state methods accept a missing Animator, but the other wrappers do
		// not.
		if ( null != Animator )
		{ 
			Animator.Play( name );
		}
	}

    public void SetGoriJumpState(JumpState jState)
    {
        if (null != Animator)
        {
            Animator.SetInteger(INT_JUMP_STATE, (int)jState);
        }
    }

    public JumpState GetGoriJumpState()
    {
        if (null == Animator)
        {
            return JumpState.Non;
        }

        return (JumpState)Animator.GetInteger(INT_JUMP_STATE);
    }

    /// <summary>
    /// Maps each type to the CharacterType int: Sumo 1, Ninja 2, Kabuki 3, Ikemen 4, P5 5, Fighter
    /// 6 and anything else 0.
    /// </summary>
    public void SetCharacterType(PlayerParam.AnimType type)
    {
        if (type == PlayerParam.AnimType.Sumo)
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 1);
        }
        else if (type == PlayerParam.AnimType.Ninja)
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 2);
        }
        else if (type == PlayerParam.AnimType.Kabuki)
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 3);
        }
        else if (type == PlayerParam.AnimType.Ikemen)
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 4);
        }
         else if (type == PlayerParam.AnimType.Fighter)
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 6);
        }
        else if(type == PlayerParam.AnimType.P5)                                                                        
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 5);
        }
        else
        {
            Animator.SetInteger(INT_CHARACTER_TYPE, 0);
        }
    }

    public void GoriPlayJump(PlayerCharacter.JumpType jType)
    {
        // On the first press, a short jump sets IsJump and fires OnJumping. While IsJump is still
        // set, a further press restarts the Jump_S_launch state directly as an extra input.
        if (jType == PlayerCharacter.JumpType.Jump_S)
        {
            // 着地待受
            if (!Animator.GetBool(FLG_IS_JUMP))
            {
                Animator.SetBool(FLG_IS_JUMP, true);
                Animator.SetTrigger(TRIGGER_ON_JUMPING);
            }
            // 追加入力受付
            else
            {
                Animator.Play("Jump_S_launch");
            }
        }
        else if (jType == PlayerCharacter.JumpType.Jump_M)
        {
            // Medium and large jumps only fire their triggers and leave the switch from the
            // current jump to the controller.
            Animator.SetTrigger(FLG_CHNGED_JUMP_M);
        }
        else if (jType == PlayerCharacter.JumpType.Jump_L)
        {
            Animator.SetTrigger(FLG_CHNGED_JUMP_L);
        }
        else if(jType == PlayerCharacter.JumpType.SuperJump)
        {
            // SuperJump skips the trigger and enters its state directly. IsJump is set so that
            // later short-jump presses count as extra input.
            Animator.SetBool(FLG_IS_JUMP, true);
            Animator.Play("SuperJump");
        }
    }

    public void ResetJumpFlags()
    {
        // Returns to waiting after a jump: clears the pending start and large-jump triggers, drops
        // IsJump and raises IsWait.
        Animator.ResetTrigger(TRIGGER_ON_JUMPING);
        Animator.ResetTrigger(FLG_CHNGED_JUMP_L);
        Animator.SetBool(FLG_IS_JUMP, false);
        Animator.SetBool(FLG_IS_WAIT, true);
    }

    public void ResetAnimatorFlags()
    {
        // Puts every listed parameter back to its default and restores normal playback speed, for
        // a full restart of the character.
        Animator.SetBool(FLG_IS_JUMP, false);
        Animator.SetBool(FLG_IS_WAIT, false);
        Animator.SetBool(FLG_IS_DEAD, false);
        Animator.SetBool(TRIGGER_DEAD_ANIME, false);
        Animator.ResetTrigger(TRIGGER_ON_JUMPING);
        Animator.ResetTrigger(FLG_CHNGED_JUMP_M);
        Animator.ResetTrigger(FLG_CHNGED_JUMP_L);
        Animator.ResetTrigger(TRIGGER_IS_THROW_STONE);
        Animator.ResetTrigger(FLG_IS_FIND_BANANA);
        Animator.ResetTrigger(FLG_IS_INVINCIBLE);
        Animator.SetInteger(INT_DEATH_TYPE, 0);
        Animator.SetInteger(INT_WAIT_TYPE, 0);
        Animator.SetInteger(INT_JUMP_STATE, 0);
        Animator.ResetTrigger(TRIGGER_IS_THROW_STONE);
        Animator.ResetTrigger(TRIGGER_DEAD_ANIME);
        Animator.speed = 1.0f;
    }

    // ------------------------------------
    // animation ClipEvent
    // ------------------------------------

    /// <summary>
    /// アニメーションイベントハンドラ.
    /// </summary>
    /// <remarks>
    /// 石を投げた時の処理が来る.
    /// </remarks>
    /// <param name="para">Para.</param>
    public void ReceiveAnimationEvent(float para)
    {
        // Example: a clip event passing 1.0 throws a stone and 2.0 shows the fart, while 0, 3 and
        // 4 fall through with no action.
        if (para == (float)ClipEvent.ThrowStone)
        {
            ThrowStoneAction();
        }
        else if (para == (float)ClipEvent.SmokeFart)
        {
            SmokeFartAction();
        }
    }

    private void ThrowStoneAction()
    {
        if (null == this.m_ThrowStone)
        {
            return;
        }

        // グリの右手position(石を持つ)を指定
        Transform right_hand = Animator.transform.Find("Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Gri_R:Gri_SH_Spine01J/Gri_R:Gri_SH_Spine02J/Gri_R:Gri_SH_Spine03J/Gri_R:Gri_SH_SpineTopJ/Gri_R:Gri_SH_rClavicleJ/Gri_R:Gri_SH_rShoulderJ/Gri_R:Gri_SH_rElbowJ/Gri_R:Gri_SH_rWristJ/Gri_R:Gri_SH_rPalmJ");

        // If the hand bone is not found, nothing is thrown. Otherwise the stone flies from the
        // hand to a point 2 units in front of the camera, and its finish event shakes the camera.
        if (null != right_hand)
        {
            // 終了時のイベントを指定
            this.m_ThrowStone.H_FinishEvent = GameManager.Instance.FollowCamera.CameraShakeAction;

            // 石の開始地点
            this.m_ThrowStone.StartPosition = right_hand.position;

            // 石の終点
            Transform camera_transform = GameManager.Instance.FollowCamera.transform;
            Vector3 fo = camera_transform.forward * 2.0f;
            this.m_ThrowStone.EndPosition = camera_transform.position + fo;

            // The stone is activated just before Throw because GoriDeadAnime hides it.
            this.m_ThrowStone.gameObject.SetActive(true);

            this.m_ThrowStone.Throw();
        }
    }

    private void SmokeFartAction()
    {
        // おなら表示
        EffectController effect_controller = GameManager.Instance.Player.SmokeFart;

        // おなら効果を表示する
        effect_controller.gameObject.SetActive(true);
        // The effect object is activated before StartEffect is called with 1.0.
        effect_controller.StartEffect(1.0f);
    }

    public void CheckLandingEdge()
    {
        // When the front scaffold collider finds no floor after a landing, this plays a panic wait
        // if the player is on a rock and the right-edge wait otherwise. A missing floor under the
        // right collider alone plays nothing.
        if (!m_ReActionController.ScaffoldReActionColliderF.FloorCheck())
        {
            // モモンガの上追い中の脚見せだとCharaerRockなる
            if (GameManager.Instance.Player.IsOnRock)
            {
                Animator.Play("Wait.Gri_Panic");
            }
            else
            {
                Animator.Play("Wait.LandingEdgeRight");
            }
        }
        else if (!m_ReActionController.ScaffoldReActionColliderR.FloorCheck())
        {
        }
    }
}
