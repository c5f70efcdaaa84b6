/*
 * Fades a mesh material's alpha over FadeTime seconds: FADE_IN goes from 1 to 0, and FADE_OUT goes
 * from 0 to 1. When the timer reaches FadeTime, a FADE_OUT first runs the registered callback.
 * Then the fade resets its alpha and timer and deactivates its own GameObject, so it must be
 * reactivated to run again.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
	//--------------------------------------
	public float FadeTime = 1.0f;
	
	public enum FADE_TYPE{
		FADE_IN,
		FADE_OUT,
	}
	public FADE_TYPE FadeType = FADE_TYPE.FADE_OUT;
	public Color FadeColor;
	
	private float m_FadeTimer;
	private MeshRenderer m_MeshRenderer;
	public MeshRenderer MeshRenderer
	{
		get { return m_MeshRenderer; }
	}
	private CallBack cb = null;
	public delegate void CallBack();
	//--------------------------------------
	public bool IsComplete
	{
		get { return m_FadeTimer >= FadeTime; }
	}

	void Awake()
	{
		// Reset, which runs from Start, uses this renderer, so it has to be fetched here in Awake
		// first.
		m_MeshRenderer = this.transform.GetComponent<MeshRenderer>();
	}

	void Start()
	{
		Reset();
	}

	void Update()
	{
		if (FadeType == FADE_TYPE.FADE_IN)
		{
			// FADE_IN samples alpha before advancing the timer, while FADE_OUT samples after, so
			// the first fade-in frame shows full alpha.
			float alpha = m_FadeTimer / FadeTime;

			alpha	=	1.0f - alpha;

			m_MeshRenderer.material.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, alpha);

			m_FadeTimer	+=	Time.deltaTime;
		}
		else
		{
			m_FadeTimer += Time.deltaTime;
			float alpha = m_FadeTimer/FadeTime;
			m_MeshRenderer.material.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, alpha);
		}
		//--------------------------------------------------------------
		if (IsComplete)
		{
			// The callback fires only for fade-outs; a fade-in finishes without calling it.
			if (FadeType == FADE_TYPE.FADE_OUT && cb != null)
			{
				cb();
			}
			Reset();
			this.gameObject.SetActive(false);
		}
	}

	public void Reset()
	{
		float alpha = 0.0f;
		if (FadeType == FADE_TYPE.FADE_IN)
		{
			alpha	=	1.0f - alpha;
		}
		m_MeshRenderer.material.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, alpha);
		m_FadeTimer = 0.0f;
	}

	public void SetCallBack(CallBack up)
	{
		cb = up;
	}

}
