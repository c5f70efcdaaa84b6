using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// ゲームオーバーコンティニュー画面.
/// </summary>
public class GameOverContinuePanel : MonoBehaviour
{
	/// <summary>
	/// コールバック通知先.
	/// </summary>
	public GameOverPanel.SetStatus m_CallbackStatus = null;
	/// <summary>
	/// コールバック通知先取得設定
	/// </summary>
	public GameOverPanel.SetStatus CallbackStatus{
		set{ m_CallbackStatus = value; } }

	//ゲージが最大までいく時の補正距離
	[SerializeField] float m_BaseWidth = 420;								//基本長さ

	[SerializeField] GameObject m_Gauge = null;					//ゲージ
	[SerializeField] GameObject m_Test = null;

	[SerializeField] ValrevelButton m_ContinueButton = null;					// コンティニュー広告ボタンObject

	[SerializeField] GameObject m_LockCollider = null;		//ロックコライダー

	[SerializeField] Round1Panel m_Round1Panel = null;			// Round1パネル

	[SerializeField] UIButton m_RestartButton = null;				// リスタートボタン
	[SerializeField] UIButton m_FeedButton = null;					// フィードボタン

	private bool m_isClickContinue = false;							//コンティニューボタンクリック判定
	private bool m_isFinishAdsence = false;							//コンティニュー広告の表示終了判定

	private bool m_isStartAnimation = false;						//アニメーション中判定

	public bool IsStartAnimation{
		set{
			m_isStartAnimation = value;
			if( value ){
				// Turning on the animation flag also re-enables the continue button; turning it
				// off leaves the button as it is.
				m_ContinueButton.Enable = true;
			}
		}
	}

	/// <summary>
	/// OnEnable.
	/// </summary>
	void OnEnable(){
		// A click on continue survives the disable/enable caused by the ad, so the reset is
		// skipped while the ad flow is pending.
		if( !m_isClickContinue ){
			m_isStartAnimation = false;

			m_isClickContinue = false;
			m_isFinishAdsence = false;
			if( m_LockCollider.activeSelf ){
				m_LockCollider.SetActive( false );
			}
			if( m_Round1Panel.gameObject.activeSelf ){
				m_Round1Panel.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// アプリケーションが一時停止/再開する.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			// アプリ一時停止から再開
			//アプリ起動中にRound 1ボタンからの起動を確認
			string urlScheme = PlayerPrefs.GetString("urlScheme", string.Empty);
			// A non-empty urlScheme saved in PlayerPrefs means the app was resumed from a link, so
			// the Jalnerel panel opens.
			if ( !string.IsNullOrEmpty( urlScheme ) )
			{
				Debug.Log( "Jalnerel panel show" );
				m_Round1Panel.OnClickRound1Button( false );
			}
		}
	}

	/// <summary>
	/// On disable.
	/// </summary>
	void OnDisable() {
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// Update.
	/// </summary>
	void Update() {
		// Ad callbacks only raise a flag; the retry is sent from Update so it runs on the main
		// loop after the ad has closed.
		if(m_isFinishAdsence){
			// The orientation is forced back to portrait because the ad may leave the screen in
			// another orientation.
			Screen.orientation = ScreenOrientation.Portrait;
			m_isClickContinue = false;
			m_isFinishAdsence = false;
			if (null != m_CallbackStatus) {
				m_CallbackStatus(GameOverPanel.ResultStatus.Retry);
			}
		}
	}
	
	/// <summary>
	/// ゲージスプライトを表示.
	/// </summary>
	public void ShowGauge( bool show )
	{
	}

	/// <summary>
	/// ボタンの有効化.
	/// </summary>
	public void ShowButtons( bool isShow, bool continueButtonShow = true )
	{
		if (m_ContinueButton.gameObject.activeSelf != isShow) {
			m_ContinueButton.gameObject.SetActive (isShow);
		}

		if (m_RestartButton.gameObject.activeSelf != isShow) {
			m_RestartButton.gameObject.SetActive (isShow);
		}

		if (m_FeedButton.gameObject.activeSelf != isShow) {
			m_FeedButton.gameObject.SetActive (isShow);
		}
		m_Round1Panel.ShowButton (isShow);

		// コンティニューボタンを表示していいかどうか
		if (!continueButtonShow) {
			// With continueButtonShow false the button stays in its active state but is disabled.
			m_ContinueButton.Enable = false;

		} else {
			// 表示するか判定
			if(BpAdsenceManager.Instance.IsReadyShowContinueAdsence() )
				m_ContinueButton.Enable = true;
			else
				m_ContinueButton.Enable = false;
		}
	}

	/// <summary>
	/// コンティニューボタンを表示.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> show.</param>
	public void ShowContinueButton( bool isShow )
	{
		if( m_ContinueButton.gameObject.activeSelf != isShow ){
			m_ContinueButton.gameObject.SetActive( isShow );
		}
	}

	/// <summary>
	/// Setups the balloon.
	/// </summary>
	/// <param name="startPos">Start position.</param>
	public void SetupBalloon( Vector3 startPos )
	{
		Vector3 gaugeStartPos = m_Gauge.transform.position;
		// Direction and distance from the start point to the gauge are computed here, but none of
		// them are used.
		float baseX = gaugeStartPos.x - startPos.x;
		float baseY = gaugeStartPos.y - startPos.y;
		float radian = Mathf.Atan2( baseY, baseX );
		float distance = Vector3.Distance( startPos, gaugeStartPos );
	}

	/// <summary>
	/// ContinueAdsence callback.
	/// </summary>
	public void ContinueAdsence_OnClosed( AdSenceManager.ShowKind kind, string status ){
		Debug.Log( "Ad closed" );
		// A skipped ad still ends the ad flow and retries, but the skip is recorded on the game
		// manager.
		if( status.IndexOf( "Skipped" ) >= 0 ){
			GameManager.Instance.IsSkipContinue = true;
		}
		// The flag is raised on every close, skipped or watched, so Update always leaves the ad
		// flow.
		m_isFinishAdsence = true;
	}

	/// <summary>
	/// Ad error
	/// </summary>
	public void ContinueAdsence_OnError( AdSenceManager.ShowKind kind, string status ){
		Debug.Log( "Ad error" );
		// An ad error also ends the flow and retries, so the player is never left behind the lock
		// collider.
		m_isFinishAdsence = true;
	}

	/// <summary>
	/// Raises the continue button click event.
	/// </summary>
	public void OnContinueButtonClick()
	{
		// The lock collider blocks further taps until the ad flow or the status change finishes.
		if( !m_LockCollider.activeSelf ){
			m_LockCollider.SetActive( true );
		}
		BpAnalyticsManager.Instance.SendContinue(true);
		PlayerCharacter player = GameManager.Instance.Player;
		// Position and rotation are saved before the ad so that the retry can restore the player
		// where the run ended.
		SingletonMonoBehaviour<GameData>.Instance.GameOverPosition = player.BeforePosition;
		SingletonMonoBehaviour<GameData>.Instance.Data().GameOverRotationY = player.transform.rotation.eulerAngles.y;
		SingletonMonoBehaviour<GameData>.Instance.Save();

		if( m_CallbackStatus != null ){
			// StartContinue is sent before the ad shows so the result screen whites out and stops
			// the coins first.
			m_CallbackStatus( GameOverPanel.ResultStatus.StartContinue );
		}
		//コンティニューボタン
		if(BpAdsenceManager.Instance.ShowContinueInstitial(
			new AdSenceManager.AdScenceManagerOnClosed(ContinueAdsence_OnClosed),
			new AdSenceManager.AdScenceManagerOnError(ContinueAdsence_OnError))){
			// This is set only when the ad actually started; OnEnable then keeps the pending
			// state.
			m_isClickContinue = true;
		}else{
			if( m_LockCollider.activeSelf ){
				m_LockCollider.SetActive( false );
			}
			// If no ad could be shown, the retry still happens on the next Update, and the lock is
			// released here.
			m_isFinishAdsence = true;
		}
	}

	/// <summary>
	/// Raises the close button click event.
	/// </summary>
	public void OnCloseButtonClick()
	{
		if(!m_LockCollider.activeSelf ){
			m_LockCollider.SetActive( true );
		}
		if( m_CallbackStatus != null ){
			m_CallbackStatus( GameOverPanel.ResultStatus.Result );
		}
		// Restart and close both hand control back through the callback and clear the animation
		// flag.
		m_isStartAnimation = false;
	}

	/// <summary>
	/// Raises the click restart event.
	/// </summary>
	public void OnClickRestart()
	{
		if (!m_LockCollider.activeSelf) {
			m_LockCollider.SetActive (true);
		}

		if( m_CallbackStatus != null ){
			m_CallbackStatus( GameOverPanel.ResultStatus.Restart );
		}
		m_isStartAnimation = false;
	}

	/// <summary>
	/// OnClickFeed.
	/// </summary>
	public void OnClickFeed()
	{
		if( !m_LockCollider.activeSelf ){
			m_LockCollider.SetActive( true );
		}
		// The lock is released when StartScreenShot is called back, after the capture begins.
		GameManager.Instance.ShareScreenShot( GameManager.GameStatus.GameOver, StartScreenShot );
	}

	/// <summary>
	/// Starts the screen shot.
	/// </summary>
	public void StartScreenShot(){
		if(m_LockCollider.activeSelf ){
			m_LockCollider.SetActive( false );
		}
	}

	/// <summary>
	/// Hides the animation.
	/// </summary>
	/// <returns>The animation.</returns>
	public Coroutine HideAnimation()
	{
		// Stopping by name first keeps a second call from running two hide coroutines at once.
		StopCoroutine( "_HideAnimation" );
		return StartCoroutine( "_HideAnimation" );
	}

	/// <summary>
	/// 非表示アニメーションを行う.
	/// </summary>
	IEnumerator _HideAnimation()
	{
		float t = 0.0f;
		float showTime = 0.2f;
		// The continue button is disabled at once so it cannot be tapped during the 0.2 second
		// hide.
		m_ContinueButton.Enable = false;

		while( true )
		{
			t += Time.deltaTime;
			if( t >= showTime )
			{
				t = showTime;
			}
			yield return null;
			// The check after the yield gives one more frame at the clamped end time before the
			// loop exits.
			if( t >= showTime )
			{
				break;
			}
		}

		yield return null;
	}
}
