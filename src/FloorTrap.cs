/*
 * Shows, hides and pauses a floor spear trap. Displayed switches the animator, spear collider and
 * both renderers together. Stop and Reset set the animator's "IsPause" bool, using a flag so each
 * change is written only once. OnPause freezes the animator by setting its speed to 0 and restores
 * the saved speed later.
 */
using UnityEngine;

public class FloorTrap : MonoBehaviour
{
    // 参照用
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private Collider m_SpearCollider;
    [SerializeField]
    private MeshRenderer m_LabelRenderer;
    [SerializeField]
    private MeshRenderer m_SpearRenderer;
    
    // アニメーションの停止
    private bool m_isTrapPause = false;

    // コライダー、マテリアルなどの表示状態
    private bool m_Displayed = false;
    /// <summary>
    /// The setter calls SetDisplayed only when the value actually changes.
    /// </summary>
    public bool Displayed
    {
        get { return m_Displayed; }
        set
        {
            if( m_Displayed != value )
            {
                m_Displayed = value;
                SetDisplayed( m_Displayed );
            }
        }
    }

    // ポーズ時の速度比例用
    private float m_Speed = 1f;

    void Awake()
    {
        // Falls back to an Animator on this object when none is assigned.
        if( null == m_Animator )
        {
            m_Animator = transform.GetComponent<Animator>();
        }
    }

    void Start()
    {

    }

    void OnEnable()
    {
        Reset();

        // Restores the saved animator speed, which is 1 until a pause has stored another value.
        OnPause( false );

    }

    public void Initialize()
    {
        if( !m_Animator.gameObject.activeSelf )
        {
            m_Animator.gameObject.SetActive( true );
        }

        if( !m_SpearCollider.gameObject.activeSelf )
        {
            m_SpearCollider.gameObject.SetActive( true );
        }

        if( !m_LabelRenderer.gameObject.activeSelf )
        {
            m_LabelRenderer.gameObject.SetActive( true );
        }

        if( !m_SpearRenderer.gameObject.activeSelf )
        {
            m_SpearRenderer.gameObject.SetActive( true );
        }

        // The field is set directly and SetDisplayed called explicitly, because the setter would
        // skip the work when the field is already false.
        m_Displayed = false;
        SetDisplayed( false );
    }

    public void Reset()
    {
        if( m_isTrapPause )
        {
            m_Animator.SetBool( "IsPause", false );
            m_isTrapPause = false;
        }
    }    

    public void Stop()
    {
        if( !m_isTrapPause )
        {
            m_Animator.SetBool( "IsPause", true );
            m_isTrapPause = true;
        }
    }

    public void OnPause( bool isPouse )
    {
        if( isPouse )
        {
            // Stores the current speed so unpausing returns to it instead of to 1.
            m_Speed = m_Animator.speed;
            m_Animator.speed = 0;
        }
        else
        {
            m_Animator.speed = m_Speed;
        }
        
    }

    private void SetDisplayed( bool displayed )
    {
        m_Animator.enabled = displayed;
        m_SpearCollider.enabled = displayed;
        m_LabelRenderer.enabled = displayed;
        m_SpearRenderer.enabled = displayed;
    }
}
