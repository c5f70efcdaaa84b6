/*
 * Controls a rock that rolls under Unity gravity until it touches a scaffold's front trigger, then
 * jumps, circles the stage while airborne, and rolls again once it lands. The mode field drives
 * this: Jump sets JumpRise, Update switches to JumpFall once the rock stops climbing, and
 * SnagLandedEvent returns it to Rolling. BlowOff can interrupt any mode; it pushes the rock
 * outward and deactivates it half a second later. OnEnable calls Reset to undo all of this for a
 * reused rock. A sky kind picks which of the variation renderers is the single visible one.
 */
using UnityEngine;

public class BounceStoneSnag : Snag
{
    /// <summary>
    /// Normal cycle is Rolling, then JumpRise, then JumpFall, then Rolling again; BlowOff ends the
    /// cycle until Reset restores Rolling.
    /// </summary>
    private enum Mode :int
    {
        Rolling = 0,
        JumpRise = 1,
        JumpFall = 2,
        BlowOff = 3,
    }

    [System.Serializable]
    public class StoneVariation
    {
        [SerializeField]
        private SkyManager.Kind m_kindType;
        [SerializeField]
        private MeshRenderer m_NormalRock = null;
        [SerializeField]
        private bool m_IsRotation;

        public SkyManager.Kind KindType { get { return m_kindType; } }
        public MeshRenderer NormalRock { get { return m_NormalRock; } }
        public bool IsRotation { get { return m_IsRotation; } }

    }

    [SerializeField]
    private GameObject m_FireObject = null;
    [SerializeField]
    private AudioSource m_BlowOff = null;
    [SerializeField]
    private StoneVariation[] m_Variations = null;
    /// <summary>
    /// Awake sets this to the first variation; Reset and ChangeKindTYpe dereference it and rely on
    /// it being non-null.
    /// </summary>
    private StoneVariation m_CurrentVariation = null;

    // 速度制限
    private float m_LimitSpeed = 20.0f;
    // 空中での力
    private float m_BounceAddForce = 22.0f;
    // 半径
    private float m_Radius = 10.0f;
    /// <summary>
    /// Downward acceleration built from m_gravity in Start and applied by FixedUpdate only during
    /// the two jump modes.
    /// </summary>
    private Vector3 m_AccVec;
    // 重力
    private float m_gravity = 35f;
    // 岩状態
    private Mode m_CurrentMode = Mode.Rolling;
    // 落下力制御用
    private float hPos = 0.0f;
    // ブロー時の音比例
    private float m_BlowOffVolRatio = 1f;
    // 着地時の音比例
    private float m_RockLandedVolRatio = 1f;

    public StoneVariation CurrentVariation { get { return m_CurrentVariation; } set { m_CurrentVariation = value; } }
    public float LimitSpeed
    {
        get { return m_LimitSpeed; }
        set { m_LimitSpeed = value; }
    }
    public bool IsFireStone
    {
        // Fire state has no field of its own; it is read from and written to the fire object's
        // active flag.
        get { return m_FireObject.activeSelf; }
        set { m_FireObject.SetActive( value ); }
    }

    void Awake()
    {
        // The first variation is the default look; the loop below hides the others so exactly one
        // rock mesh renders.
        m_CurrentVariation = m_Variations[ 0 ];
        m_CurrentVariation.NormalRock.enabled = true;

        for( int i = 1; i < m_Variations.Length; i++ )
        {
            if( m_Variations[ i ].NormalRock.enabled )
            {
                m_Variations[ i ].NormalRock.enabled = false;
            }
        }

    }

    protected override void Start()
    {
        base.Start();

        // Gravity is built once here and applied as an acceleration each physics step, but only
        // while the rock is in the air.
        m_AccVec = new Vector3( 0, -m_gravity, 0 );
        // Replaces the default radius of 10 with the stage radius; the airborne orbit in Update
        // keeps the rock on a circle of this size.
        m_Radius = GameManager.Instance.Stage.Radius;

    }

    protected override void OnEnable()
    {
        // Reset runs before the base enable so a rock reused after BlowOff gets its collider,
        // gravity and Rolling mode back and loses any pending RockDisable.
        Reset();
        base.OnEnable();
    }

    void FixedUpdate()
    {
        if ( m_IsPause ) return;

        // 飛んでいるとき(上昇or落下)は重力発生
        if ( m_CurrentMode == Mode.JumpRise || m_CurrentMode == Mode.JumpFall )
        {
            // Acceleration ignores mass, so every rock falls at the same rate of 35 units per
            // second squared regardless of Rigidbody mass.
            m_RigidBody.AddForce( m_AccVec, ForceMode.Acceleration );
        }

    }

    protected override void Update()
    {
        if ( m_IsPause ) return;

        base.Update();
        // Kinematic is cleared on every unpaused frame, so it stays set only on the frame the rock
        // is hidden below.
        m_RigidBody.isKinematic = false;
        // プレイヤーを追い越してたら非表示
        if ( GameManager.Instance.Player.GroundPos.y > transform.position.y + 30f )
        {
            m_RigidBody.isKinematic = true;
            gameObject.SetActive( false );
        }


        // 跳ね返り中は回転させる
        if ( m_CurrentMode == Mode.JumpRise || m_CurrentMode == Mode.JumpFall )
        {
            // 上昇中→落下中への切り替わりの処理
            if ( m_CurrentMode == Mode.JumpRise )
            {
                // 落下に切り替える
                if ( hPos > transform.position.y )
                {
                    m_CurrentMode = Mode.JumpFall;
                    IsAir = true; // スナッグの画像と軸を変える(頂点に到達したので)
                    hPos = 0.0f;
                }
                // 記憶
                else
                {
                    hPos = transform.position.y;
                }
            }

            var rota = 2.5f;
            var time = GameManager.Instance.DeltaTime;

            Vector3 pos = transform.position;
            float ry = Mathf.Atan2( pos.z, pos.x );
            // The angle advances by 2.5/radius·π radians per second, so the rock moves about 2.5π
            // ≈ 7.85 units per second along the rim whatever the radius. At radius 10 and a 0.02 s
            // step, that is about 0.0157 rad per frame.
            ry -= rota / m_Radius * Mathf.PI * time;
            pos.z = Mathf.Sin( ry ) * m_Radius;
            pos.x = Mathf.Cos( ry ) * m_Radius;
            transform.position = pos;
            // Re-projects the horizontal position onto the circle of m_Radius and keeps the
            // current height.
            pos.y = 0;
            pos = pos.normalized * m_Radius;
            transform.position = new Vector3( pos.x, transform.position.y, pos.z );
            // カメラの方を向かせる
            transform.LookAt(GameManager.Instance.FollowCamera.transform.position);

        }

    }

    void OnDisable()
    {
        // Clears motion and the pause flag so a deactivated rock does not resume with stale
        // velocity or stay paused.
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        m_IsPause = false;
    }

    protected override void OnTriggerEnter( Collider other )
    {
        // 登場中のスキャフォールドのコライダーに触れたか
        if ( "ScaffoldChkColliderFront" == other.name )
        {
            // 通常状態ならジャンプ
            if ( m_CurrentMode == Mode.Rolling )
            {
                Jump();
            }
        }
        // チャージタンバリンモード
        else if ( other.name == "UltimateModeCollider" )
        {
            BlowOff();
        }
        // 地響きコライダーに触れる
        else if ( other.name == "floorShakeCollider" )
        {
            BlowOff();
        }

        // The base handler runs for every trigger, including the ones matched above.
        base.OnTriggerEnter( other );

    }

    protected override void OnCollisionEnter( Collision collision )
    {
        Collider collider = collision.collider;
        BounceStoneSnag stone = collider.GetComponent<BounceStoneSnag>();

        if ( stone != null )
        {
            var pos = transform.position;
            pos.y = 0;
            pos.Normalize();
            // 下にある(既に転がっている)とき
            if ( collider.transform.position.y < this.transform.position.y )
            {
                BlowOff();
            }
        }

        RollingStoneSnag rollStone = collider.GetComponent<RollingStoneSnag>();

        if ( rollStone != null )
        {
            // The rolling stone is destroyed, pushed outward from the stage centre along this
            // rock's horizontal direction with an impulse of 30, and its collider is turned off so
            // it cannot be hit again.
            rollStone.Destruction();

            var pos = transform.position;
            pos.y = 0;
            pos.Normalize();
            rollStone.GetComponent<Rigidbody>().AddForce( pos * 30f, ForceMode.Impulse );
            rollStone.GetComponent<Collider>().enabled = false;
        }

        base.OnCollisionEnter( collision );
    }

    // 地面着地時の処理(親のメソッドのオーバーライド)
    protected override void SnagLandedEvent()
    {
        // 落下開始された場合
        if ( m_CurrentMode == Mode.JumpFall )
        {
            // 通常状態(転がり)に戻る
            m_CurrentMode = Mode.Rolling;
            // Clears the jump's motion and turns Unity gravity back on, because Jump switched it
            // off in favour of the FixedUpdate acceleration.
            RigidBody.velocity = Vector3.zero;
            RigidBody.angularVelocity = Vector3.zero;
            RigidBody.useGravity = true;
        }

        // プレイヤー近くで着地したら怯む判定
        float distance = Vector3.Distance( GameManager.Instance.Player.GroundPos, transform.position );
        // A landing within 4 units of the player's ground position makes the player react.
        if ( 4.0f >= distance )
        {
            GameManager.Instance.Player.SetReAction( ReActionController.ReAction.FallStone, ReActionController.Side.Center );
        }

        // ゲームプレイ中なら着地SE再生
        if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
        {
            RockLanded.Play();
        }

    }

    // 岩が吹き飛ばされた
    public void BlowOff()
    {
        // Each blow-off counts as one broken rock for the player.
        GameManager.Instance.Player.AddBreakRockCount();
        m_CurrentMode = Mode.BlowOff;

        // Disabling the collider stops further hits and landings while the rock flies off.
        m_Collider.enabled = false;
        var pos = transform.position;
        pos.y = 0;
        pos.Normalize();
        // The push points away from the stage centre on the horizontal plane: a rock at (0, 5, 10)
        // normalises to (0, 0, 1) and gets an impulse of (0, 0, 60).
        RigidBody.AddForce( pos * 60f, ForceMode.Impulse );

        // ゲームプレイ中なら吹き飛ばし時SE再生
        if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
        {
            m_BlowOff.Play();
        }

        // Deactivates the rock after 0.5 s; Reset cancels this if the rock is re-enabled first.
        Invoke( "RockDisable", 0.5f );
    }

    public void Jump()
    {
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        // Unity gravity is switched off because FixedUpdate applies its own 35 units/s² while the
        // mode is JumpRise or JumpFall.
        RigidBody.useGravity = false;
        this.transform.LookAt( new Vector3( 0, transform.position.y, 0 ) );
        float addY = 0.15f;
        transform.position = new Vector3( transform.position.x, transform.position.y + addY, transform.position.z );
        // For a mass of 1 this gives 22 units/s upward. Under 35 units/s², that reaches the apex
        // after about 0.63 s, about 6.9 units higher.
        RigidBody.AddForce( Vector3.up * m_BounceAddForce, ForceMode.Impulse );
        m_CurrentMode = Mode.JumpRise;


        // ゲームプレイ中ならSE再生
        if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
        {
            RockLanded.Play();
        }

    }

    public void ChangeKindTYpe( SkyManager.Kind kindType )
    {
        var nextVariation = m_Variations[ 0 ];
        // Returns early if the requested kind is already shown. When no variation matches, the
        // first one is used.
        if ( null != m_CurrentVariation && m_CurrentVariation.KindType == kindType ) return;
        for ( int i = 0; i < m_Variations.Length; i++ )
        {
            if ( m_Variations[ i ].KindType == kindType )
            {
                nextVariation = m_Variations[ i ];
                break;
            }
        }
        if ( null != m_CurrentVariation && m_CurrentVariation.NormalRock.enabled )
        {
            m_CurrentVariation.NormalRock.enabled = false;
        }
        m_CurrentVariation = nextVariation;
        m_CurrentVariation.NormalRock.enabled = true;

    }

    void Reset()
    {
        // Shows the current variation's mesh and clears the air flag, so the rock starts grounded.
        m_CurrentVariation.NormalRock.enabled = true;

        m_Collider.enabled = true;
        RigidBody.useGravity = true;
        m_IsAir = false;

        CancelInvoke( "RockDisable" );
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        
        m_CurrentMode = Mode.Rolling;
    }

    // 岩のDisableメソッド 
    void RockDisable()
    {
        gameObject.SetActive( false );
        // After deactivation the rock is parked at the world origin.
        gameObject.transform.position = Vector3.zero;
    }

    public void OnPauseBounceStone( bool isPause )
    {
        // Pausing is handled entirely by the base class.
        OnPauseSnag( isPause );
    }

    // ポーズ時とポーズ解除時の音声ボリューム制御
    public void SetSeVolume( float vol )
    {
        // Each clip's volume is its ratio times the given level; with both ratios at 1, both clips
        // play at exactly vol.
        RockLanded.volume = m_RockLandedVolRatio * vol;
        m_BlowOff.volume = m_BlowOffVolRatio * vol;
    }
}
