/*
 * Moves the first child of this object, found on first use, either at once or linearly over time.
 * m_fBufX and m_fBufY hold the target of the latest move. A move that interrupts an animation
 * therefore snaps the icon to that earlier target before starting its own.
 */
using UnityEngine;
using System.Collections;

public class WipeController : MonoBehaviour
{
    private Transform m_WipeIcon;
	private IEnumerator m_Animation;

    private float m_fDefX;
    private float m_fDefY;

    private float m_fBufX;
    private float m_fBufY;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    private void LoadWipeIcon()
    {
        // Only the first child is used; with no children the icon stays null.
        if( m_WipeIcon == null && transform.childCount > 0 ) {
            m_WipeIcon = transform.GetChild( 0 );
        }
    }

    private void SetPosition( float x, float y )
    {
        if( m_WipeIcon == null ) {
            LoadWipeIcon();
        }

        // Also stores the position as the current target.
        m_WipeIcon.localPosition = new Vector3( x, y, 0 );
        m_fBufX = x;
        m_fBufY = y;
    }

    public void ResetPosition()
    {
        if( m_WipeIcon == null ) {
            LoadWipeIcon();
        }

        if( m_WipeIcon != null ) {
            m_WipeIcon.localPosition = new Vector3( m_fDefX, m_fDefY, 0 );
            // Clears the stored target to 0, 0 rather than to the default position.
            m_fBufX = 0;
            m_fBufY = 0;
        }
    }

    public Coroutine MovePosition( float x, float y, float showTime, bool isAnim = true )
    {
        if( m_WipeIcon == null ) {
            LoadWipeIcon();
        }

        // m_Animation stays set after an animation finishes, so any later move also snaps to the
        // last target first, which is already where the icon is.
        if( m_Animation != null ) {
            StopCoroutine( m_Animation );
            SetPosition( m_fBufX, m_fBufY );
        }

        // Without animation the handle is cleared and null is returned, so a caller that yields on
        // the result waits one frame.
        if( isAnim ) {
            m_Animation = _MovePosition( x, y, showTime );
            return StartCoroutine( m_Animation );
        } else {
            m_Animation = null;
            m_WipeIcon.localPosition = new Vector3( x, y, 0 );
            return null;
        }
    }

    IEnumerator _MovePosition( float x, float y, float showTime )
    {
        // Stored before the first yield, which runs inside StartCoroutine, so the target is
        // already in place when MovePosition returns.
        m_fBufX = x;
        m_fBufY = y;

        // 位置を補正
        float bx = m_WipeIcon.localPosition.x;
        float by = m_WipeIcon.localPosition.y;

        yield return null;

        float t = 0.0f;
        while( true ) {
            // Linear over showTime seconds with t clamped, followed by a final snap to x, y.
            t += Time.deltaTime;
            if( t >= showTime ) {
                t = showTime;
            }
            m_WipeIcon.localPosition = new Vector3( 
                bx + (x - bx) * t / showTime, by + (y - by) * t / showTime, 0 );
            yield return null;
            if( t >= showTime ) {
                break;
            }
        }

        m_WipeIcon.localPosition = new Vector3( x, y, 0 );
        yield return null;
    }
}
