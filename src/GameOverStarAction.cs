/*
 * Fades in three child sprites named Back, star and front each time the object is enabled, over
 * 1/15 of a second. The star rises to the alpha it had when Awake ran, and the other two rise to
 * full opacity.
 */
using UnityEngine;
using System.Collections;

public class GameOverStarAction : MonoBehaviour
{
    private UISprite m_Background;
    private UISprite m_Star;
    private UISprite m_Foreground;
    private float m_DefalultStarAlpha;

    void Awake()
    {
        // Children with other names are ignored; a missing child leaves its sprite field null.
        for( int i=0; i<transform.childCount; ++i ) {
            Transform child = transform.GetChild( i );
            if( child != null ) {
                if( child.name == "Back" ) {
                    m_Background = child.GetComponent<UISprite>();
                } else if( child.name == "star" ) {
                    m_Star = child.GetComponent<UISprite>();
                    m_DefalultStarAlpha = m_Star.alpha;
                } else if( child.name == "front" ) {
                    m_Foreground = child.GetComponent<UISprite>();
                }
            }
        }
    }

    void OnEnable()
    {
        FeedIn();
    }

    void Update()
    {
	}

    public void FeedIn()
    {
        m_Background.alpha = 0.0f;
        m_Star.alpha = 0.0f;
        m_Foreground.alpha = 0.0f;
        // Stopping by name first keeps a re-enable from running two fades at once.
        StopCoroutine( "_FeedIn" );
        StartCoroutine( "_FeedIn" );
    }
    
	private IEnumerator _FeedIn()
	{
        float showTime = 1.0f/15.0f;
		float time = Time.time;
		float t = 0.0f;
		
		while( true ) {
			t += Time.deltaTime;
			if( t >= showTime ) {
				t = showTime;
			}
			// unit goes from 0 to 1; at 60 frames a second the fade takes about four frames.
			float unit = t / showTime;
			
            m_Background.alpha = unit;

            m_Star.alpha = m_DefalultStarAlpha * unit;

            m_Foreground.alpha = unit;

			yield return null;
			
			if( t >= showTime ) {
				break;
			}
		}

		yield return null;
    }
}
