/*
 * Slides a wrapped content object sideways into and out of view, one frame at a time. Show moves
 * it from its last stored X to 0, and Hide moves it from 0 to 500 or -500. Each of Show and Hide
 * stops both running animations before it starts its own, so only one slide runs at a time.
 * m_BufPosX passes the end X of a slide, or a ResetPosition value, on as the start of the next
 * Show. m_isHide lets a Show that follows a Hide skip the virtual Init.
 */
using UnityEngine;
using System.Collections;

public class GameOverBasePanel : MonoBehaviour {


	// 公開変数
	[SerializeField]
	protected GameObject m_WrapContent;	//ラップコンテンツオブジェクト

	// プロパティ
	public GameOverPanel.SetStatus CallbackStatus{ set{ m_CallbackStatus = value; } }
	
	// privateフィールド
	private float	m_BufPosX = 500f;
	
	/// <summary>
	/// Handles to the running slides, kept so that either one can be stopped before a new one
	/// starts.
	/// </summary>
	protected IEnumerator m_ShowAnim;
	protected IEnumerator m_HideAnim;
	/// <summary>
	/// Set by a hide. The next show clears it instead of calling Init, so Init runs only on a show
	/// that does not follow a hide.
	/// </summary>
	private bool m_isHide;

	/// <summary>
	/// Set through CallbackStatus. Subclasses test it for null before they react to a button.
	/// </summary>
	protected GameOverPanel.SetStatus m_CallbackStatus;

	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// パネルの初期化
	/// </summary>
	protected virtual void Init() {
		m_isHide = false;
	}
	
	/// <summary>
	/// シーケンス終了
	/// </summary>
	public virtual void ShowAnimEnd() 
	{
	}

	/// <summary>
	/// リセットポジション
	/// </summary>
	/// <param name="posX">位置</param>
	public void ResetPosition(float posX) {
		// 初期化
		m_WrapContent.transform.localPosition = new Vector3(posX,
		                                                    m_WrapContent.transform.localPosition.y,
		                                                    m_WrapContent.transform.localPosition.z);
		// The next Show starts its slide from this X.
		m_BufPosX = posX;
	}
	
	/// <summary>
	/// パネル非表示
	/// </summary>
	/// <param name="showTime">時間</param>
	/// <param name="isNext">次へ進む方向に移動するか</param>
	public Coroutine Hide(float showTime, bool isNext) {
		if(m_ShowAnim != null) {
			StopCoroutine(m_ShowAnim);
		}
		
		if(m_HideAnim != null) {
			StopCoroutine(m_HideAnim);
		}
		
		m_HideAnim = _Hide(showTime, isNext);
		return StartCoroutine(m_HideAnim);
	}
	
	/// <summary>
	/// 非表示
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="showTime">Show time.</param>
	/// <param name="isNext">isNext</param>
	private IEnumerator _Hide(float showTime, bool isNext) {
		// By default the panel leaves towards X 500. isNext sends it towards -500 instead.
		float posX = 500f;
		
		if(isNext) {
			posX = -500;
		}
		
		m_isHide = true;
		
		m_WrapContent.SetActive(true);
		
		// 初期化
		m_WrapContent.transform.localPosition = new Vector3(0,
		                                                    m_WrapContent.transform.localPosition.y,
		                                                    m_WrapContent.transform.localPosition.z);
		// One frame is drawn at X 0 before the slide begins.
		yield return null;
		
		float time = 0;
		while(true) {
			time += Time.deltaTime;
			if(time >= showTime) {
				time = showTime;
			}
			
			// Linear slide from 0 to posX. With posX -500 and showTime 0.5, the X is -250 at time
			// 0.25.
			m_WrapContent.transform.localPosition = new Vector3(posX * (time/showTime),
			                                                    m_WrapContent.transform.localPosition.y,
			                                                    m_WrapContent.transform.localPosition.z);
			yield return null;
			
			// Tested after the yield, so the frame at the exact end position is drawn before the
			// loop exits.
			if(time >= showTime) {
				break;
			}
		}
		
		m_WrapContent.transform.localPosition = new Vector3(posX,
		                                                    m_WrapContent.transform.localPosition.y,
		                                                    m_WrapContent.transform.localPosition.z);
		// The next Show slides back in from this side.
		m_BufPosX = posX;
		
		yield return null;
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="showTime">時間</param>
	public Coroutine Show(float showTime) {
		if(m_ShowAnim != null) {
			StopCoroutine(m_ShowAnim);
		}
		
		if(m_HideAnim != null) {
			StopCoroutine(m_HideAnim);
		}
		
		m_ShowAnim = _Show(showTime);
		return StartCoroutine(m_ShowAnim);
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="showTime">Show time.</param>
	private IEnumerator _Show(float showTime) {
		if(m_isHide) {
			m_isHide = false;
		} else {
			Init();
		}
		
		m_WrapContent.SetActive(true);
		
		// 初期化
		m_WrapContent.transform.localPosition = new Vector3(m_BufPosX,
		                                                    m_WrapContent.transform.localPosition.y,
		                                                    m_WrapContent.transform.localPosition.z);
		
		yield return null;
		
		float time = 0;
		while(true) {
			time += Time.deltaTime;
			if(time >= showTime) {
				time = showTime;
			}
			
			// Linear slide from m_BufPosX to 0. From 500 over 0.5 s, the X is 250 at 0.25 s.
			m_WrapContent.transform.localPosition = new Vector3(m_BufPosX * (1.0f-(time/showTime)),
			                                                    m_WrapContent.transform.localPosition.y,
			                                                    m_WrapContent.transform.localPosition.z);
			yield return null;
			
			if(time >= showTime) {
				break;
			}
		}
		
		m_WrapContent.transform.localPosition = new Vector3(0,
		                                                    m_WrapContent.transform.localPosition.y,
		                                                    m_WrapContent.transform.localPosition.z);
		// A later Show with no Hide or ResetPosition in between starts at the centre.
		m_BufPosX = 0;
		
		yield return null;
	}
}
