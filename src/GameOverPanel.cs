/*
 * Drives the game-over result screen in two parts: setup with coin settlement, then a chained
 * sequence of effects. Setup records the earned and held coins, passes the earned coins to
 * StatusManager, saves, and decides whether continuing is allowed. Show starts the sequence: a
 * white fade, the stage and score rise, an optional new-record effect, the coin effect and, after
 * a new record, the button rise. The sequence ends in the Result state. A screen tap skips one
 * stage at a time. The continue panel reports back through SetResultStatus, which Start wires as
 * its callback, and Retry or Restart leave the screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームオーバーパネル.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
	/// <summary>
	/// 演出種別.
	/// </summary>
	public enum AnimationType{
		WhiteInOut = 0,				//結果画面表示前のホワイトアウト
		StartAnim,					//スタート
		StageAnim,					//ステージ表示
		CoinAnim,					//獲得コインのアニメーション
		NewRecord,					//ハイスコア更新
		ShowButton,					//ボタンの上昇
		EndAnim,					//演出終了
	};

	/// <summary>
	/// リザルトの状態.
	/// </summary>
	public enum ResultStatus{
		/// <summary>
		/// SetResultStatus ignores a status equal to the current one, so reporting the same value
		/// twice does nothing.
		/// </summary>
		None = 0,		//なし
		GameOver,		//ゲームオーバー
		Continue,		//コンティニュー表示
		Result,			//リザルト操作可能
		Retry,			//リザルトリトライ
		Restart,		//リザルトリスタート
		StartContinue,	//広告表示からコンティニュー
	}

	/// <summary>
	/// ステータス変更の通知.
	/// </summary>
	public delegate void SetStatus( ResultStatus status );

	/// <summary>
	/// 画面タッチの通知.
	/// </summary>
	public delegate void TouchScreen();

	/// <summary>
	/// ゲームオーバーステージマネージャ.
	/// </summary>
	[SerializeField] RStageManager m_StageManager;
	/// <summary>
	/// コンティニューパネル.
	/// </summary>
	[SerializeField] GameOverContinuePanel m_ContinuePanel;
	/// <summary>
	/// コイン獲得パネル.
	/// </summary>
	[SerializeField] GameOverCoinPanel m_CoinPanel;
	/// <summary>
	/// スコアラベル.
	/// </summary>
	[SerializeField] GameOverScoreManager m_ScoreLabel;
	/// <summary>
	/// ハイスコアラベル.
	/// </summary>
	[SerializeField] UILabel m_HighScoreLabel;
	/// <summary>
	/// ゲームオーバー画面のタッチ処理.
	/// </summary>
	[SerializeField] GameOverTouchGesture m_Gesture;
	/// <summary>
	/// ニューレコード演出用オブジェクト.
	/// </summary>
	[SerializeField] GameObject m_ResultObject;
	/// <summary>
	/// アイコンキャラ.
	/// </summary>
	[SerializeField] Transform m_IconChar;
	/// <summary>
	/// ホワイトアウトパネル.
	/// </summary>
	[SerializeField] UISprite m_WhiteOut;
	/// <summary>
	/// ロックコライダー.
	/// </summary>
	[SerializeField] GameObject m_LockCollider;
	/// <summary>
	/// アニメーションコルーチン.
	/// </summary>
	private IEnumerator m_ShowAnimation = null;
	/// <summary>
	/// 演出種別.
	/// </summary>
	private AnimationType m_AnimationType = AnimationType.EndAnim;
	/// <summary>
	/// 結果画面のステータス.
	/// </summary>
	private ResultStatus m_ResultStatus;
	/// <summary>
	/// ステータスの保持.
	/// </summary>
	private ResultStatus m_StatusBuf;
	/// <summary>
	/// 追加する金コインの数.
	/// </summary>
	private int m_iAddGoldCoinCount = 0;
	/// <summary>
	/// 追加する銀コインの数.
	/// </summary>
	private int m_iAddSilverCoinCount = 0;
	/// <summary>
	/// 追加する銅貨コインの数.
	/// </summary>
	private int m_iAddBronzeCoinCount = 0;
	/// <summary>
	/// プレイヤーが所持している金コインの数.
	/// </summary>
	private int m_iGoldCoinCount = 0;
	/// <summary>
	/// プレイヤーが所持している銀コインの数.
	/// </summary>
	private int m_iSilverCoinCount = 0;
	/// <summary>
	/// プレイヤーが所持している銅貨コインの数.
	/// </summary>
	private int m_iBronzeCoinCount = 0;
	/// <summary>
	/// 横方向の移動距離.
	/// </summary>
	private float m_fMoveX = 0.0f;
	/// <summary>
	/// 新記録かどうか.
	/// </summary>
	private bool m_isNewRecord = false;

	///	<summary>
	///	演出種別プロパティ.
	///	</summary>	
	public AnimationType Type { get { return m_AnimationType; } }

	/// <summary>
	/// On enable.
	/// </summary>
	void OnEnable() {
		// The white overlay is switched on but transparent, and the lock collider blocks input
		// until Show releases it.
		Debug.Log ("GameOverPanel OnEnable");
		m_WhiteOut.gameObject.SetActive (true);
		m_WhiteOut.alpha = 0.0f;
		if (!m_LockCollider.activeSelf) {
			m_LockCollider.SetActive (true);
		}
	}
	
	/// <summary>
	/// On disable.
	/// </summary>
	void OnDisable()
	{
		m_WhiteOut.gameObject.SetActive (false);
		m_WhiteOut.alpha = 0.0f;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Both callbacks must be wired before the panel reports clicks or the gesture reports
		// taps.
		m_ContinuePanel.CallbackStatus = SetResultStatus;

		m_Gesture.CallbackTouchScreen = OnTouchScreen;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update (){}

	/// <summary>
	/// Setup the specified lastStatus and status.
	/// </summary>
	/// <param name="lastStatus">Last status.</param>
	/// <param name="status">Status.</param>
	public void Setup( GameManager.GameStatus lastStatus, GameManager.GameStatus status )
	{
		m_AnimationType = AnimationType.EndAnim;

		//表示をステージ最大距離から表示位置に設定
		m_fMoveX = GameManager.Instance.WindowSize.x;

		//演出表示開始
		m_AnimationType = AnimationType.StartAnim;

		//コイン獲得量を最初は表示しない
		m_CoinPanel.gameObject.SetActive (false);

		// Clears the score display before the sequence runs it again.
		m_ScoreLabel.Reset ();

		//身長の色設定
		m_StageManager.ResetLayers();

		//獲得コイン数を取得
		m_iAddGoldCoinCount = GameManager.Instance.GoldCoinsCount;
		// Earned counts come from GameManager and held counts from StatusManager, both read before
		// AddCoin. For example, with 10 gold held and 3 earned, SetupCoins in _ShowWhiteInOut gets
		// 10 and _ShowCoinAnim animates 3.
		m_iAddSilverCoinCount = GameManager.Instance.SilverCoinsCount;
		m_iAddBronzeCoinCount = GameManager.Instance.CopperCoinsCount;

		m_iGoldCoinCount = StatusManager.Instance.GoldCoinsCount;
		m_iSilverCoinCount = StatusManager.Instance.SilverCoinsCount;
		m_iBronzeCoinCount = StatusManager.Instance.CopperCoinsCount;

		StatusManager.Instance.AddCoin (m_iAddGoldCoinCount, Coin.Type.Gold, false);
		StatusManager.Instance.AddCoin (m_iAddSilverCoinCount, Coin.Type.Silver, false);
		StatusManager.Instance.AddCoin (m_iAddBronzeCoinCount, Coin.Type.Copper, false);

		// Saves the settled coins before any effect plays.
		SingletonMonoBehaviour<GameData>.Instance.Save();

		//継続できない場合はボタンを表示しない
		if (null != m_ContinuePanel) {
			// Only GameStatus.GameOver blocks continuing; any other status is treated as able to
			// continue. m_StatusBuf keeps this choice for the later button display, while
			// m_ResultStatus moves on.
			if (status == GameManager.GameStatus.GameOver) {
				m_StatusBuf = ResultStatus.GameOver;
				m_ResultStatus = ResultStatus.GameOver;
			} else {
				m_StatusBuf = ResultStatus.Continue;
				m_ResultStatus = ResultStatus.Continue;
			}
			//ニューレコード判定をコンティニュー前から有効にする
			float highScore = StatusManager.Instance.HeightRecord;
			float height = GameManager.Instance.PlayScore;
			// With a new record the continue panel is kept invisible and its buttons hidden, so
			// _ShowButtonAnim can raise it later. Otherwise the panel is shown at once with its
			// buttons.
			if (height > highScore) {
				m_isNewRecord = true;
				m_ContinuePanel.gameObject.SetActive (true);
				m_ContinuePanel.ShowButtons( false );
				m_ContinuePanel.GetComponent<UIPanel>().alpha = 0.0f;
			} else {
				m_isNewRecord = false;
				m_ContinuePanel.gameObject.SetActive (true);

				//表示時点でステータスを取得して判定
				if (m_StatusBuf == ResultStatus.Continue) {
					m_ContinuePanel.ShowButtons(true);
					m_ContinuePanel.ShowContinueButton( true );
				} else {
					// Passing false as the second argument disables the continue button, whether
					// or not an ad is ready.
					m_ContinuePanel.ShowButtons( true, false );
					m_ContinuePanel.ShowContinueButton( false );
				}
				m_ContinuePanel.GetComponent<UIPanel>().alpha = 1.0f;
			}
		}
	}

	/// <summary>
	/// Stops the coin animation.
	/// </summary>
	public void StopCoinAnimation()
	{
		// Guards the call because this may be invoked when no coin panel is assigned.
		if (m_CoinPanel != null) {
			m_CoinPanel.StopCoin ();
		}
	}

	/// <summary>
	/// Raises the touch screen event.
	/// </summary>
	public void OnTouchScreen()
	{
		// Taps skip effects only before the Result state; from Result onwards they are ignored.
		if (m_ResultStatus == ResultStatus.GameOver || m_ResultStatus == ResultStatus.Continue) {
			//スキップ処理
			if (m_AnimationType != AnimationType.EndAnim) {
				SkipAnimation ();
			}
		}
	}

	/// <summary>
	/// Callbacks the status.
	/// </summary>
	/// <param name="status">Status.</param>
	public void SetResultStatus( ResultStatus status )
	{
		// The previous status is kept, because leaving Result or StartContinue also stops the coin
		// effect.
		if (status != m_ResultStatus) {
			ResultStatus lastStatus = m_ResultStatus;
			//ボタンを押して次の行動を始める点に来てから状態を変更
			m_ResultStatus = status;

			//リザルト状態
			if( status == ResultStatus.Result ){
				// The result music starts only if it is not already playing and the game is in
				// GameOver or Continue.
				if (!GameManager.Instance.AudioManager.IsPlayAudio ("GameResult")) {
					if (GameManager.Instance.Status == GameManager.GameStatus.GameOver || GameManager.Instance.Status == GameManager.GameStatus.Continue) {
						//リザルト時にBGM再生
						GameManager.Instance.AudioManager.PlayAudio ("GameResult", -1.0f);
					}
				}

				//アニメーションの中でもResult状態があるリザルトの場合の画面を表示
				m_AnimationType = AnimationType.EndAnim;
				// EndCoroutine does not stop _ShowCoinAnim, but setting EndAnim first makes its
				// guard skip the next stage.
				EndCoroutine();
			} else if( status == ResultStatus.StartContinue ){
				//コンティニュー開始のステータス
				m_WhiteOut.gameObject.SetActive (true);
				// A fully white overlay covers the screen while the continue ad runs.
				m_WhiteOut.alpha = 1.0f;
				m_CoinPanel.StopCoin ();
			} else {
				//コインが増えるアニメーションの終了
				if (lastStatus == ResultStatus.Result || lastStatus == ResultStatus.StartContinue) {
					m_CoinPanel.StopCoin ();
				}
				// Input stays locked from here, because both branches leave this screen.
				if (!m_LockCollider.activeSelf) {
					m_LockCollider.SetActive (true);
				}

				// Any status other than Retry, including Restart, takes the restart path to Title.
				if( status == ResultStatus.Retry ){
					//リトライ開始
					SingletonMonoBehaviour<GameData>.Instance.GameOverPosition = Vector3.zero;
					SingletonMonoBehaviour<GameData>.Instance.Save();

					GameManager.Instance.SetStatus( GameManager.GameStatus.Game, false );
				}else{
					//リスタート開始
					StatusManager.Instance.AddPlayCount();

					PlayCounterManager pm = StatusManager.Instance.PlayCounterManager;
					PlayCounterManager.PlayMode mode = pm.Mode;
					// Outside normal play, the current play mode's tutorial is unlocked before
					// returning to the title.
					if( mode != PlayCounterManager.PlayMode.NormalPlay ){
						StatusManager.Instance.PlayCounterManager.UnlockTutorial( mode );
					}

					GameManager.Instance.SetStatus( GameManager.GameStatus.Title, false );
				}
			}
		}
	}
		
	/// <summary>
	/// Starts the animation.
	/// </summary>
	/// <param name="type">Type.</param>
	private void StartAnimation( AnimationType type )
	{
		m_AnimationType = type;

		// The two opening stages stop any running chain first; the later stages are started from
		// the end of the stage before them.
		if (type == AnimationType.WhiteInOut) {
			EndCoroutine ();
			m_AnimationType = AnimationType.WhiteInOut;
			// Started by name so that EndCoroutine can stop it by name.
			StartCoroutine ("_ShowWhiteInOut");
		} else if (type == AnimationType.StartAnim) {
			EndCoroutine ();
			float height = GameManager.Instance.PlayScore;
			// This coroutine takes an argument and is started from an IEnumerator, so it can only
			// be stopped through the stored reference, not by name.
			m_ShowAnimation = _ShowAnimation (height);
			StartCoroutine (m_ShowAnimation);
		} else if (type == AnimationType.NewRecord) {
			StartCoroutine ("_ShowNewRecord");
		} else if (type == AnimationType.CoinAnim) {
			StartCoroutine ("_ShowCoinAnim");
		} else if (type == AnimationType.ShowButton) {
			StartCoroutine ("_ShowButtonAnim");
		}
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		// Releases the input lock that OnEnable set, so the taps that skip effects get through.
		if (m_LockCollider.activeSelf) {
			m_LockCollider.SetActive (false);
		}
		StartAnimation (AnimationType.WhiteInOut);
	}

	/// <summary>
	/// 3Dオブジェクトを非表示にする.
	/// </summary>
	public void Hide3DObject(){
		// The coin panel is hidden and its effect is stopped.
		m_CoinPanel.gameObject.SetActive (false);
		m_CoinPanel.StopCoin ();
	}

	/// <summary>
	/// Shows the result.
	/// </summary>
	private void ShowResult()
	{
		EndCoroutine ();
	}

	private void EndCoroutine(){
		// Stops the stored _ShowAnimation enumerator, then each coroutine that was started by
		// name.
		if (m_ShowAnimation != null) {
			StopCoroutine (m_ShowAnimation);
		}
		StopCoroutine ("_ShowWhiteInOut");
		StopCoroutine ("_ShowNewRecord");
		StopCoroutine ("_ShowButtonAnim");
		StopCoroutine ("_ShowWhiteInOut");
	}

	/// <summary>
	/// Skips the animation.
	/// </summary>
	private void SkipAnimation()
	{
		// Each tap moves the sequence on by exactly one stage.
		if( m_AnimationType == AnimationType.StartAnim ){
			m_AnimationType = AnimationType.NewRecord;
			// The stage layers are shown at once with no animation (false), and the record is
			// updated here because the stopped coroutine may not have done it.
			EndCoroutine();
			float height = GameManager.Instance.PlayScore;
			//ステージの表示
			m_StageManager.ShowLayers(GameManager.Instance.Player.MaxHeight, false);

			//記録がハイスコアか判定
			float highScore = StatusManager.Instance.HeightRecord;
			if (height > highScore) {
				StatusManager.Instance.HeightRecord = height;
			}

			//終了演出を行う
			if (height > highScore) {
				StartAnimation( AnimationType.NewRecord );
			}else{
				StartAnimation( AnimationType.CoinAnim );
			}
		}else if( m_AnimationType == AnimationType.NewRecord ){
			m_AnimationType = AnimationType.CoinAnim;
			EndCoroutine();
			// The new-record object is hidden at once in place of its fade.
			m_ResultObject.SetActive( false );
			StartAnimation( AnimationType.CoinAnim );
		}else if( m_AnimationType == AnimationType.CoinAnim ){
			// _ShowCoinAnim keeps running, but the type changes here, so its guard at the end does
			// not start a second transition.
			if( m_isNewRecord ){
				m_AnimationType = AnimationType.ShowButton;
				StartAnimation( AnimationType.ShowButton );
			}else{
				SetResultStatus( ResultStatus.Result );
			}
		}else if( m_AnimationType == AnimationType.ShowButton ){
			m_AnimationType = AnimationType.EndAnim;
			StopCoroutine( "_ShowButtonAnim" );
			// Y = 0 is where the rise in _ShowButtonAnim ends.
			m_ContinuePanel.transform.localPosition = new Vector3( m_ContinuePanel.transform.localPosition.x, 0.0f, m_ContinuePanel.transform.localPosition.z );
			//前回コンティニューからリザルトに戻った場合と、継続無しで遷移した場合の判定をしないボタン表示
			if (m_StatusBuf == ResultStatus.Continue) {
				m_ContinuePanel.ShowButtons(true);

				m_ContinuePanel.ShowContinueButton( true );
			} else {
				m_ContinuePanel.ShowButtons( true, false);
				m_ContinuePanel.ShowContinueButton(false);
			}
			m_ContinuePanel.GetComponent<UIPanel>().alpha = 1.0f;
			// Reaching Result sets EndAnim, which ends skipping.
			SetResultStatus( ResultStatus.Result );
		}
	}

	/// <summary>
	/// Shows the white in out.
	/// </summary>
	/// <returns>The white in out.</returns>
	private IEnumerator _ShowWhiteInOut()
	{
		// Fades the white in over 0.5 s in a straight line. For example, at t = 0.25 the alpha is
		// 0.5; clamping t makes the last frame exactly 1 before the loop exits.
		float t = 0.0f;
		float showTime = 0.5f;
		m_WhiteOut.alpha = 0.0f;
		yield return null;
		while (true)
		{
			t += Time.deltaTime;
			if (t >= showTime)
			{
				t = showTime;
			}
			m_WhiteOut.alpha = t / showTime;	//線形で透過
			yield return null;
			
			if (t >= showTime)
			{
				break;
			}
		}
		
		//ホワイトアウトを完了させる
		m_WhiteOut.alpha = 1.0f;
		yield return null;

		//全画面が白で埋まると結果画面を表示
		GetComponent<UIPanel>().alpha = 1.0f;

		// The result panel and coins are set up while the screen is fully white, so the change is
		// hidden.
		m_CoinPanel.gameObject.SetActive (true);
		//獲得コイン表示
		m_CoinPanel.SetupCoins (m_iGoldCoinCount, m_iSilverCoinCount, m_iBronzeCoinCount);
	
		yield return null;

		//ホワイトアウト解除
		//ホワイトアウトを消していく
		t = 0.0f;
		showTime = 0.5f;
		while (true)
		{
			t += Time.deltaTime;
			if (t >= showTime)
			{
				t = showTime;
			}
			// The reverse fade: at t = 0.25 the alpha is again 0.5, reaching 0 at 0.5 s.
			m_WhiteOut.alpha = 1.0f - (t/showTime);	//線形で透過
			yield return null;
		
			if (t >= showTime)
			{
				break;
			}
		}

		//ホワイトアウトを元に戻す
		m_WhiteOut.alpha = 0.0f;

		yield return null;

		//次に処理を送る
		StartAnimation (AnimationType.StartAnim);
	}
	
	/// <summary>
	/// Shows the animation.
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="height">Height.</param>
	private IEnumerator _ShowAnimation( float height )
	{
		// Waits one frame, then waits on the stage manager's coroutine, so the rest runs after the
		// layers finish.
		yield return null;
		//スコアの初期化
		m_ScoreLabel.Reset();
		//ステージの表示
		Coroutine stageAnim = m_StageManager.ShowLayers(GameManager.Instance.Player.MaxHeight, true);
		yield return stageAnim;
		// The balloon is set up from the icon character's position once the stage is in place.
		m_ContinuePanel.SetupBalloon( m_StageManager.IconChar.transform.position );

		//記録がハイスコアか判定
		float highScore = StatusManager.Instance.HeightRecord;
		// highScore is read before being overwritten, so the comparison below still sees the old
		// record.
		if (height > highScore) {
			StatusManager.Instance.HeightRecord = height;
		}
		yield return null;

		//終了演出を行う
		if (height > highScore) {
			StartAnimation( AnimationType.NewRecord );
		}else{
			StartAnimation( AnimationType.CoinAnim );
		}
	}

	/// <summary>
	/// Shows the new record.
	/// </summary>
	/// <returns>The new record.</returns>
	private IEnumerator _ShowNewRecord()
	{
		// Timing: 0.3 s wait, fanfare, 0.2 s, show, about 1.93 s (29/15) on screen, then a 0.3 s
		// fade.
		yield return new WaitForSeconds( 0.3f );

		GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIFanfare).Play();

		yield return new WaitForSeconds( 0.2f );
		UIPanel panel = m_ResultObject.GetComponent<UIPanel>();
		panel.alpha = 1.0f;
		m_ResultObject.SetActive( true );

		yield return new WaitForSeconds( 29.0f / 15.0f );


		float showTime = 0.3f;
		float t = 0.0f;
		while (true)
		{
			t += Time.deltaTime;
			if (t >= showTime)
			{
			t = showTime;
			}
			float unit = t / showTime;
			panel.alpha = 1.0f - unit;
			
			yield return null;
			if (t >= showTime)
			{
				break;
			}
		}
		// The object is switched off after fading so the next showing starts from a clean state.
		m_ResultObject.SetActive( false );
		yield return null;

		StartAnimation( AnimationType.CoinAnim );
	}

	/// <summary>
	/// コイン獲得演出.
	/// </summary>
	private IEnumerator _ShowCoinAnim()
	{
		// The coins start from the icon character at z = -1.
		m_CoinPanel.StartPosition = new Vector3 (m_IconChar.position.x, m_IconChar.position.y, -1.0f);
		// Waits 1.2 s only when AddCoin returns true; otherwise the next stage follows at once.
		if (m_CoinPanel.AddCoin (m_iAddGoldCoinCount, m_iAddSilverCoinCount, m_iAddBronzeCoinCount, true)) {
			yield return new WaitForSeconds (1.2f);
		}
		// Moves on only if no skip has changed the type meanwhile.
		if (m_AnimationType == AnimationType.CoinAnim) {
			if (m_isNewRecord) {
				StartAnimation (AnimationType.ShowButton);
			} else {
				SetResultStatus (ResultStatus.Result);
			}
		}
	}
	
	/// <summary>
	/// ボタンの表示アニメーション.
	/// </summary>
	private IEnumerator _ShowButtonAnim()
	{
		//前回コンティニューからリザルトに戻った場合と、継続無しで遷移した場合の判定をしないボタン表示
		if (m_StatusBuf == ResultStatus.Continue) {
			m_ContinuePanel.ShowButtons(true);
			m_ContinuePanel.ShowContinueButton( true );
		} else {
			m_ContinuePanel.ShowButtons( true, false );
			m_ContinuePanel.ShowContinueButton( false );
		}
		m_ContinuePanel.GetComponent<UIPanel>().alpha = 1.0f;
		// Places the panel 300 units below its final position before the rise.
		m_ContinuePanel.transform.localPosition = new Vector3( m_ContinuePanel.transform.localPosition.x, -300.0f, m_ContinuePanel.transform.localPosition.z );

		yield return null;
		
		float t = 0.0f;
		float showTime = 0.3f;
		float unit = 0.0f;
		while( true )
		{
			t += Time.deltaTime;
			if( t >= showTime )
			{
				t = showTime;
			}
			// unit = 1 − (p − 1)², with p = t/0.3, and y = −300 + 300·unit². At p = 0.5, unit is
			// 0.75, so y is −300 + 168.75 = −131.25; at p = 1, y is 0.
			unit = 1.0f - ( (t / showTime) - 1.0f ) * ( (t / showTime) - 1.0f );
			m_ContinuePanel.transform.localPosition = new Vector3( m_ContinuePanel.transform.localPosition.x, -300.0f + ( 300.0f * unit * unit ), m_ContinuePanel.transform.localPosition.z );
			yield return null;

			if( t >= showTime )
			{
				break;
			}
		}
		
		SetResultStatus( ResultStatus.Result );
		yield return null;
	}
}
