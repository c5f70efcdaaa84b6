/*
 * Fades a UISprite's alpha, in FadeColor, over FadeTime seconds, then resets and deactivates its
 * own GameObject. FADE_IN runs alpha from 1 down to 0 and FADE_OUT from 0 up to 1. The callback
 * from SetCallBack fires only when a fade-out ends.
 */
using UnityEngine;

public class FadeSprite : MonoBehaviour
{
	public delegate void CallBack();
	
	public float FadeTime = 1.0f;
	public enum FADE_TYPE{
		FADE_IN = 0,
		FADE_OUT,
	}

	public FADE_TYPE FadeType = FADE_TYPE.FADE_OUT;
	
	public Color FadeColor;
	
	private CallBack cb;
	private UISprite m_Sprite;
	private float m_FadeTimer;
	
	public bool IsComplete
	{
		get{ return ( m_FadeTimer >= FadeTime ); }
	}
	
	// Use this for initialization
	void Awake()
	{
		m_Sprite = GetComponent<UISprite>();
	}
	
	// Use this for initialization
	void Start()
	{
		Reset();
	}
	
	// Update is called once per frame
	void Update()
	{
		if( FadeType == FADE_TYPE.FADE_IN )
		{
			// Alpha is taken before the timer advances, so the first frame is fully opaque; with
			// FadeTime 1 and the timer at 0.25, alpha is 0.75.
			float alpha = m_FadeTimer / FadeTime;
			alpha = 1.0f - alpha;
		
			m_Sprite.color = new Color( FadeColor.r , FadeColor.g , FadeColor.b , alpha );
			m_FadeTimer += Time.deltaTime;
		}
		else
		{
			m_FadeTimer += Time.deltaTime;
			float alpha = m_FadeTimer / FadeTime;
			m_Sprite.color = new Color( FadeColor.r , FadeColor.g , FadeColor.b , alpha );
		}

		if( IsComplete )
		{
			if( FadeType == FADE_TYPE.FADE_OUT )
			{
				if( cb != null ) cb.Invoke();
			}
			Reset();
			gameObject.SetActive( false );
		}
			
	}
	
	public void Reset()
	{
		float alpha = 0f;
		if( FadeType == FADE_TYPE.FADE_IN )
		{
			alpha = 1.0f - alpha;
		}
		// Start look: opaque for a fade-in, transparent for a fade-out.
		m_Sprite.color = new Color( FadeColor.r , FadeColor.g , FadeColor.b , alpha );
		
		m_FadeTimer = 0;
	}
	
	public void SetCallBack( CallBack up )
	{
		cb = up;	
	}
}
