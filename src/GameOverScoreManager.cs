/*
 * Shows the current score and the high score on two number labels, capping both at 99999, and
 * slides the score object between positions. Start records the object's starting position, which
 * MoveDefaultPosition uses as its target. Both move methods share one coroutine handle, so a new
 * move cancels the one in progress.
 */
using UnityEngine;
using System.Collections;

public class GameOverScoreManager : MonoBehaviour
{
    [SerializeField]
    private GameObject  m_ScoreObject;
    [SerializeField]
    private NumberLabel m_Score;
    [SerializeField]
    private NumberLabel m_HighScore;
    private IEnumerator m_Anim;

    /// <summary>
    /// Starting local position captured in Start; ResetPosition treats -1 as not yet captured.
    /// </summary>
    private float m_BaseX;
    private float m_BaseY;

    /// <summary>
    /// Last values written, used to skip label updates when nothing changed.
    /// </summary>
    private float m_fScore;
    private float m_fHighScore;

    public float BaseX{ get{ return m_BaseX; } }
    public float BaseY{ get{ return m_BaseY; } }

    void Start()
    {
        m_Score.Number = 0;
        m_BaseX = m_ScoreObject.transform.localPosition.x;
        m_BaseY = m_ScoreObject.transform.localPosition.y;
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void Reset()
    {
        // reset forces the labels to be rewritten even when the stored value already matches.
        SetScore( 0.0f, true );
        SetScoreScale( 1.0f );
        SetHighScore( StatusManager.Instance.HeightRecord, true );
    }

    void ResetPosition()
    {
        if( m_BaseY == -1 ) {
            m_BaseY =     m_ScoreObject.transform.localPosition.y;
        }

        if( m_BaseX == -1 ) {
            m_BaseX =     m_ScoreObject.transform.localPosition.x;
        }

        m_ScoreObject.transform.localPosition = new Vector3( 
            m_BaseX, m_BaseY, m_ScoreObject.transform.localPosition.z );
    }

    public void SetScore( float height, bool reset = false )
    {
        if( height != m_fScore || reset ) {
            // Values above 99999 are capped and the fraction is dropped: 123456.7 shows 99999, and
            // 12.9 shows 12.
            if( height > 99999.0f ) {
                m_fScore = 99999.0f;
            } else {
                m_fScore = height;
            }
            m_Score.Number = (int)m_fScore;
        }
    }

    public void SetScoreScale( float scale )
    {
        // Scale is applied to x and y only, and only when it differs from the current x scale.
        if( scale != m_Score.transform.localScale.x ) {
            m_Score.transform.localScale = new Vector3( scale, scale, 1.0f );
        }
    }

    public void SetHighScore( float height, bool reset = false )
    {
        if( height != m_fHighScore || reset ) {
            if( height > 99999.0f ) {
                m_fHighScore = 99999.0f;
            } else {
                m_fHighScore = height;
            }
            m_HighScore.Number = (int)m_fHighScore;
        }
    }

    public Coroutine MoveDefaultPosition( float showTime )
    {
        // Stopping the previous animation keeps two coroutines from moving the object at once; the
        // returned Coroutine can be yielded on to wait for the move.
        if( m_Anim != null ) {
            StopCoroutine( m_Anim );
        }
        m_Anim = _MovePosition( m_BaseX, m_BaseY, showTime );
        return StartCoroutine( m_Anim );
    }

    public Coroutine MovePosition( float x, float y, float showTime )
    {
        if( m_Anim != null ) {
            StopCoroutine( m_Anim );
        }
        m_Anim = _MovePosition( x, y, showTime );
        return StartCoroutine( m_Anim );
    }

    IEnumerator _MovePosition( float x, float y, float showTime )
    {
        // 位置を補正
        float bx = m_ScoreObject.transform.localPosition.x;
        // The start point is read when the coroutine begins, so a move that interrupts another
        // starts from wherever the object was left.
        float by = m_ScoreObject.transform.localPosition.y;

        // The first frame only waits; movement begins on the next.
        yield return null;

        float t = 0.0f;
        while( true ) {
            // Linear over showTime seconds: with showTime 0.5 and 0.1 s frames the object covers
            // 20%, 40% and so on, and t is clamped so the last step lands on the target.
            t += Time.deltaTime;
            if( t >= showTime ) {
                t = showTime;
            }
            m_ScoreObject.transform.localPosition = new Vector3( 
                bx + (x - bx) * t / showTime, by + (y - by) * t / showTime, 0 );
    
            yield return null;
            if( t >= showTime ) {
                break;
            }
        }

        // Snaps to the exact target, with z set to 0 as in the loop.
        m_ScoreObject.transform.localPosition = new Vector3( 
            x, y, 0 );

        yield return null;
    }
}
