/*
 * Drives a rock that circles the stage at a fixed angular rate and bounces on the floor under a
 * constant extra downward acceleration. A floor trigger re-launches it upward, no more often than
 * a short interval measured on m_Timer, and also plays the landing sound and can make the player
 * react. Touching other rock types blows them off or destroys them. BlowOff stops the orbit and
 * pushes the rock outward, leaving it to fall away. Pausing freezes the rigidbody and saves its
 * velocity for resuming.
 */
using UnityEngine;

public class BounceStoneSnag2 : Snag
{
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
    private StoneVariation[] m_Variations = null;
    private StoneVariation m_CurrentVariation = null;
        
    // １秒間あたりの回転角度
    private float mAng2Sec = 30.0f;
    // 跳ね返り時の力
    private float m_BounceAddForce = 26.0f;
    // スタジオの半径
    private float m_Radius = 10.0f;
    // 重力
    private Vector3 m_AccVec;
    /// <summary>
    /// m_AccVec is built from this in Awake, and FixedUpdate applies it on every unpaused step,
    /// whether the rock is orbiting or blown off.
    /// </summary>
    private float m_gravity = 35f;
    // 速度制限
    private float m_LimitSpeed = 30.0f;

    // 衝突を判定し続けてしまうのを防ぐ為のカウンター
    private float m_LastBoundsTime;
    /// <summary>
    /// The minimum gap, in m_Timer seconds, between two floor bounces, so one floor contact does
    /// not re-launch the rock repeatedly.
    /// </summary>
    private const float BOUNDS_INTERVAL_TIME = 0.01f;

    /// <summary>
    /// Advances only while the rock is orbiting and unpaused, so bounce spacing is measured on that
    /// clock.
    /// </summary>
    private float m_Timer;
    // 着地時の音比例
    private float m_RockLandedVolRatio = 1.0f;

    /// <summary>
    /// Reset to true on every enable and set to false by BlowOff, which frees the rock from the
    /// circle.
    /// </summary>
    private bool m_IsRotationalOrbit = true;
    public StoneVariation CurrentVariation { get { return m_CurrentVariation; } set { m_CurrentVariation = value; } }
    public bool IsRotationalOrbit { get { return m_IsRotationalOrbit; } set { m_IsRotationalOrbit = value; } }
    public float LimitSpeed
    {
        get { return m_LimitSpeed; }
        set { m_LimitSpeed = value; }
    }
    
    void Awake()
    {
        // The acceleration is built here, before the first FixedUpdate can use it.
        m_AccVec = new Vector3( 0, -m_gravity, 0 );
        m_CurrentVariation = m_Variations[0];
        m_CurrentVariation.NormalRock.enabled = true;

        for ( int i = 1; i < m_Variations.Length; i++ )
        {
            if ( m_Variations[ i ].NormalRock.enabled )
            {
                m_Variations[ i ].NormalRock.enabled = false;
            }
        }

    }

    protected override void Start()
    {
        m_LastBoundsTime = 0;
        m_Radius = GameManager.Instance.Stage.Radius;
        // 反時計回りだとz軸反対方向から出現
        this.transform.position = new Vector3( 0, this.transform.position.y, m_Radius );
    }

    protected override void OnEnable()
    {
        // Clears leftover motion and re-arms the collider, the bounce clock and the orbit for a
        // reused rock.
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        m_Collider.enabled = true;
        m_LastBoundsTime = 0;
        m_IsRotationalOrbit = true;
        
        base.OnEnable();
    }

    void OnDisable()
    {
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
    }
    
    void FixedUpdate()
    {
        if ( m_IsPause ) return;

        // Acceleration ignores mass, so this adds a steady 35 units/s² on top of any gravity set
        // on the rigidbody.
        RigidBody.AddForce( m_AccVec, ForceMode.Acceleration );
    } 

    protected override void Update()
    {
        if ( m_IsPause ) return;

        // ステージ周回モード
        if ( IsRotationalOrbit )
        {
            m_Timer += GameManager.Instance.DeltaTime;
            // ステージを中心に、y軸の正の方向を軸とするように回転
            this.transform.RotateAround( Vector3.zero, Vector3.up, mAng2Sec * Time.deltaTime );
            Vector3 vec3 = this.transform.position;
            // 回転させた後に、半径をあわせて正規化しておく
            vec3.y = 0;
            // Rotating every frame can let the distance from the centre drift, so it is reset to
            // exactly m_Radius while the height is kept.
            vec3 = vec3.normalized * m_Radius;
            transform.position = new Vector3( vec3.x, this.transform.position.y, vec3.z );

            // ステージの中心を向かせる
            this.transform.LookAt( new Vector3( 0, this.transform.position.y, 0 ) );
        }

        base.Update();
    } 
    

    protected override void OnTriggerEnter( Collider other )
    {
        string name = other.name;
        if ( name == "floorCollider" )
        {
            // プレイヤーに当たったかどうか
            float distance = Vector3.Distance( GameManager.Instance.Player.GroundPos, transform.position );
            // Every floor touch within 4 units of the player causes a reaction and, during play, a
            // landing sound, even if it does not bounce.
            if ( 4.0f >= distance )
            {
                GameManager.Instance.Player.SetReAction( ReActionController.ReAction.FallStone, ReActionController.Side.Center );
            }

            if ( GameManager.Instance.Status == GameManager.GameStatus.Game )
            {
                RockLanded.Play();
            }

            float time = m_Timer;
            // 地面に当たって跳ね返り
            if ( time - m_LastBoundsTime > BOUNDS_INTERVAL_TIME )
            {
                if ( other.transform.position.y < this.transform.position.y )
                {
                    this.RigidBody.angularVelocity = Vector3.zero;
                    this.RigidBody.velocity = Vector3.zero;
                    // Velocity is cleared so each bounce is the same height. For a mass of 1, the
                    // 26 impulse gives 26 units/s and about 26²/70 ≈ 9.7 units of rise against 35
                    // units/s².
                    this.RigidBody.AddForce( Vector3.up * m_BounceAddForce, ForceMode.Impulse );
                    m_LastBoundsTime = time;
                }
            }
        }
        // チャージタンバリンモードに対応
        else if ( name == "UltimateModeCollider" )
        {
            BlowOff();
        }
        // 地響きに対応
        else if ( other.name == "floorShakeCollider" )
        {
            BlowOff();
        }
        // 他の岩との衝突
        else
        {
            BounceStoneSnag2 stone = other.GetComponent<BounceStoneSnag2>();

            if ( stone != null )
            {
                var pos = transform.position;
                pos.y = 0;
                pos.Normalize();
                // Unlike the rolling variant, here the lower of two such rocks is the one blown
                // off.
                if ( other.transform.position.y < this.transform.position.y )
                {
                    stone.BlowOff();
                }
            }

            BounceStoneSnag stone2 = other.GetComponent<BounceStoneSnag>();
            if ( stone2 != null )
            {
                // A rock of the other bouncing type is blown off regardless of height.
                stone2.BlowOff();
            }

            RollingStoneSnag rollStone = other.GetComponent<RollingStoneSnag>();

            if ( rollStone != null )
            {
                rollStone.Destruction();

                var pos = transform.position;
                pos.y = 0;
                pos.Normalize();
                rollStone.GetComponent<Rigidbody>().AddForce( pos * 30f, ForceMode.Impulse );
                rollStone.GetComponent<Collider>().enabled = false;
            }

        }

    }

    public void ChangeKindTYpe( SkyManager.Kind kindType )
    {
        var nextVariation = m_Variations[0];
        if ( null != m_CurrentVariation && m_CurrentVariation.KindType == kindType ) return;
        for ( int i = 0; i < m_Variations.Length; i++ )
        {
            if( m_Variations[i].KindType == kindType )
            {
                nextVariation = m_Variations[i];
                break;
            }
        }
        if( null != m_CurrentVariation && m_CurrentVariation.NormalRock.enabled )
        {
            m_CurrentVariation.NormalRock.enabled = false;
        }
        m_CurrentVariation = nextVariation;
        m_CurrentVariation.NormalRock.enabled = true;

    }

    /// <summary>
    /// Left empty so that no collision handling from the base class runs for this rock.
    /// </summary>
    protected override void OnCollisionEnter( Collision collision )
    {
    }

    public void BlowOff()
    {
        // Stopping the orbit ends the circle-pinning in Update, so the outward impulse of 30 can
        // carry the rock off the rim.
        m_IsRotationalOrbit = false;
        var pos = transform.position;
        pos.y = 0;
        pos.Normalize();
        RigidBody.AddForce( pos * 30f, ForceMode.Impulse );
        GameManager.Instance.Player.AddBreakRockCount();
        // スナッグの回収は、落下モーションに任せる
    }
       
    public bool IsPause { get { return m_IsPause; } }

    public void OnPauseBounceStone( bool isPause )
    {
        m_IsPause = isPause;

        // Saves the velocity and makes the body kinematic so physics and collisions stop. On
        // resume, the saved velocity is restored but angular velocity stays zero.
        if ( isPause )
        {
            m_Velocity = RigidBody.velocity;
            RigidBody.isKinematic = true;
            RigidBody.velocity = Vector3.zero;
            RigidBody.angularVelocity = Vector3.zero;
            m_Collider.enabled = false;
        }
        else
        {
            RigidBody.isKinematic = false;
            RigidBody.velocity = m_Velocity;
            m_Collider.enabled = true;
        }

    }

    // ポーズ時とポーズ解除時の音声ボリューム制御
    public void SetSeVolume( float vol )
    {
        // Only the landing sound is scaled; with ratio 1 its volume equals vol.
        RockLanded.volume = m_RockLandedVolRatio * vol;
    }
}
