/*
 * Sets the animator's "IsPause" bool on this spike: Pause sets it, Rest clears it, and every
 * enable clears it again.
 */
using UnityEngine;

public class FloorTropSpike : MonoBehaviour
{
    // 参照用
    [SerializeField]
    private Animator m_Animator;

    void Awake()
    {
        if( null == m_Animator )
        {
            m_Animator = transform.GetComponent<Animator>();
        }
    }

    void OnEnable()
    {
        Rest();
    }
        
    public void Rest()
    {
        m_Animator.SetBool( "IsPause", false );
    }

    public void Pause()
    {
        m_Animator.SetBool( "IsPause", true );
    }
}
