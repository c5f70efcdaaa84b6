/*
 * In-game HUD. Every frame it copies the score and height record from GameManager into labels and
 * shows the pause button only in the Game status. In the two tutorial play modes it picks a
 * tutorial caption from the player's maximum height. m_BananaModeFinishPos stays -1 until a height
 * or marker is recorded, and Setup sets it back to -1. Debug buttons and labels follow
 * StatusManager flags unless IsHideDebugButton is set. The time-scale buttons step Time.timeScale
 * by 0.5 within 0.1 to 1.0 and store the value in StatusManager.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour {

	// NumberLabel
	[SerializeField]
	private NumberLabel	m_Score;

	// UIButton
	[SerializeField]
	private UIButton	m_PauseButton;

	// NumberLabel
	[SerializeField]
	private NumberLabel	m_HighScore;

	// TouchGesture
	[SerializeField]
	private GameObject	m_TouchGetsureObject;

	// DebugButton
	[SerializeField]
	private UIButton	m_SuperJumpButton;

	// DebugButton
	[SerializeField]
	private UIButton	m_BananaButton;

	// DebugLabel
	[SerializeField]
	private GameObject m_DebugBalanceInfo;

	// DebugLabel
	[SerializeField]
	private GameObject m_GameScale;

	// DebugLabel
	[SerializeField]
	private UILabel m_GameScaleLabel;

	// Tutorial
	[SerializeField]
	private TutorialTelop	m_TutorialTelop;

	// privateフィールド

	// バナナ状態になる場所が決まっているなら
	// バナナ中になったら入れて、バナナ状態が終ったら数値を消す
	[SerializeField]
	private float m_BananaModeFinishPos = -1.0f;

	// デバッグボタン非表示フラグ
	private bool m_isHideDebugButton;

	/// <summary>
	/// Setting this applies the debug visibility immediately.
	/// </summary>
	public bool IsHideDebugButton
	{
		get
		{
			return m_isHideDebugButton;
		}
		
		set
		{
			m_isHideDebugButton = value;
			ShowDebugButtons();
		}
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		string strCoinCounter = string.Empty;

		m_Score.Number = GameManager.Instance.PlayScore;
		// The height record is a float cut to int, so 12.9 shows as 12.
		m_HighScore.Number = (int)GameManager.Instance.HeightRecord;

		// ゲーム状態のみ表示
		if(GameManager.Instance.Status == GameManager.GameStatus.Game) {
			// SetActive is called only when the visibility actually changes.
			if(!m_PauseButton.gameObject.activeSelf) {
				m_PauseButton.gameObject.SetActive(true);
			}
		} else {
			if(m_PauseButton.gameObject.activeSelf) {
				m_PauseButton.gameObject.SetActive(false);
			}
		}

		// デバッグ用

		// それぞれ100枚ずつ足す
		if ( Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Alpha1) )	GameManager.Instance.AddCoin( 100, Coin.Type.Gold );
		// Only in debug builds: key 1 adds gold and key 2 adds silver.
		if ( Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Alpha2) )	GameManager.Instance.AddCoin( 100, Coin.Type.Silver );

		// 通常モードチュートリアル
		if(StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1) {
			
			// 現在の高さ
			float fPlayerMaxHeight = GameManager.Instance.Player.MaxHeight;

			// The finish height is captured once per run: either on first passing 30 outside
			// PowerUpRun, or on reaching PowerUpRunFinishWait. If both hold in the same frame, the
			// second assignment wins.
			if(m_BananaModeFinishPos == -1.0f) {

				if(fPlayerMaxHeight > 30 &&
				   GameManager.Instance.Player.EventState != PlayerCharacter.ItemEvent.PowerUpRun) {
					// バナナ状態になる場所を探す
					m_BananaModeFinishPos = fPlayerMaxHeight;
				}

				if(GameManager.Instance.Player.EventState == PlayerCharacter.ItemEvent.PowerUpRunFinishWait) {
					// バナナ状態になる場所を探す
					m_BananaModeFinishPos = fPlayerMaxHeight;
				}
			}
			

			// Height bands are tested in order and the first match shows its caption; heights
			// between bands stop the caption. For example, 16 shows the long-jump prompt, and 17.5
			// with no recorded finish height shows nothing.
			if(fPlayerMaxHeight < 1) {

				// タップでジャンプ
				m_TutorialTelop.StartShow(
					LocalizedManager.Instance.GetLocalizedValue("Tutorial_Jump", "画面をタップすると\nジャンプ！！" ), 
					true
				);

			} else if(15.5 < fPlayerMaxHeight &&
			   fPlayerMaxHeight < 17) {

				// ロングタップで大ジャンプ
				m_TutorialTelop.StartShow(
					LocalizedManager.Instance.GetLocalizedValue("Tutorial_LongJump", 
                                                                "画面をロングタップすると\n大ジャンプ！！" ), 
					true
				);

			} else if(18 < fPlayerMaxHeight &&
			   fPlayerMaxHeight < 22) {

				// トラップを避ける
				m_TutorialTelop.StartShow(
					LocalizedManager.Instance.GetLocalizedValue("Tutorial_Trap", 
                                                                 "タイミングよく\nトラップを避けよう！！" ),
					true
				);

			} else if (24 < fPlayerMaxHeight &&
            	   fPlayerMaxHeight < 28 ) {
				
				// バナナアイテム
				if(StatusManager.Instance.Language != SystemLanguage.Japanese) {
					// 英語表記が無い為、リソースから登録する。
					m_TutorialTelop.ShowEnglishData(0);
				} else {
					// Japanese uses literal text with an icon. Other languages use stored data
					// chosen by index.
					m_TutorialTelop.StartIconLabelShow(
	            	    "をGetで無敵に！？\n  ジャンプでGet！" , 
		                TutorialIconLabel.IconKind.Banana, 
		                true);
				}
			} else if (m_BananaModeFinishPos != -1 &&
			   m_BananaModeFinishPos < fPlayerMaxHeight &&
			   fPlayerMaxHeight < (m_BananaModeFinishPos+3) ) {

				// Shown for 3 units above the recorded height; a recorded 32 gives 32 < height <
				// 35.
				m_TutorialTelop.StartShow(
	                LocalizedManager.Instance.GetLocalizedValue("Tutorial_GoTop", 
                                                                 "岩やトラップを避けながら\n上を目指そう！！" ),
					true
				);

			} else {
				m_TutorialTelop.StopShow(true);
			}
		} else if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial3) {
			// バナナモードチュートリアル

			// 現在の高さ
			float fPlayerMaxHeight = GameManager.Instance.Player.MaxHeight;

			// Tutorial3 has its own bands, and the first matching band wins here as well.
			if(3 < fPlayerMaxHeight &&
			   fPlayerMaxHeight < 10 ) {
				
				// バナナ状態を５つとるとすげーぞチュートリアル

				if(StatusManager.Instance.Language != SystemLanguage.Japanese) {
					// 英語表記が無い為、リソースから登録する。
					m_TutorialTelop.ShowEnglishData(1);
				} else {
					m_TutorialTelop.StartIconLabelShow(
	            	    "を５つGetすると！？" , 
		                TutorialIconLabel.IconKind.BatchyIcon, 
		                true);
				}

			} else if(m_BananaModeFinishPos == -1 &&
			          11 < fPlayerMaxHeight &&
				      fPlayerMaxHeight < 20 && 
			          GameManager.Instance.BonusCharacter.IsDisplay) {
					
					if(StatusManager.Instance.Language != SystemLanguage.Japanese) {
						// 英語表記が無い為、リソースから登録する。
						m_TutorialTelop.ShowEnglishData(2);
					} else {
						m_TutorialTelop.StartIconLabelShow(
	               		    "に触れてみよう！！" , 
		                	TutorialIconLabel.IconKind.Batchy, 
		                	true);
					}

					if(GameManager.Instance.BonusCharacter.IsDisplay == false) {
						m_BananaModeFinishPos = 0;
					}

			} else if (20 < fPlayerMaxHeight && 
			   m_BananaModeFinishPos == -1 ) {

				// Zero marks the bonus character as gone. The touch-prompt band, which needs -1,
				// then stays closed until Setup.
				if(GameManager.Instance.BonusCharacter.IsDisplay == false) {

					m_BananaModeFinishPos = 0;
				}

				m_TutorialTelop.StopShow(true);

			} else {
				m_TutorialTelop.StopShow(true);
			}

		} else {
			// Outside both tutorial modes, the caption is stopped every frame.
			m_TutorialTelop.StopShow(false);
		}
	}

	/// <summary>
	/// グレースケール
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	/// <param name="grayFlag">グレースケールフラグ</param>
	public void SetGrayScale(GameObject obj, bool grayFlag) {
		// Find Material from GameObject
		Renderer renderer = obj.GetComponent<Renderer>();
		if (renderer != null) {
			// Only the first material is changed. renderer.materials gives this renderer its own
			// material instances, so objects sharing the material are unaffected.
			Material material = renderer.materials[0];
			if (material != null) {
				// Set gray scale
				if (grayFlag) {
					material.SetFloat("_GrayScale", 1f);
				} else {
					material.SetFloat("_GrayScale", 0f);
				}
			}
		}
	}

	public void Setup() {
		m_TutorialTelop.StopShow(false);

		// ゲームの初期化と同時に呼ぶ必要が有る
		GameTouchGesture obj = m_TouchGetsureObject.GetComponent<GameTouchGesture>();
		// Clears the recorded tutorial height so the next run captures it again.
		m_BananaModeFinishPos = -1;
		if(obj != null) {
			obj.Setup();
		}
	}

	/// <summary>
	/// ポーズボタンがクリックされたとき
	/// </summary>
	public void OnClick_Pause() {

		GameManager.Instance.AudioSEManager.UITap.Play(); 

		// ポーズ
		GameManager.Instance.SetStatus(GameManager.GameStatus.Pause, false);

	}
	
	void OnDisable() {
		m_TutorialTelop.StopShow(false);
	}

	void OnEnable() {
		
		if(GameManager.Instance != null) {
			m_Score.Number = GameManager.Instance.PlayScore;
		}

		m_TouchGetsureObject.gameObject.SetActive( true );
		
		// Drops any pending Invoke of StartGame, because StartGame is called directly below.
		CancelInvoke("StartGame");
		
		ShowDebugButtons();
		StartGame(); // デバッグ用のボタン用の設定を行ってから開始する
	}

	private void ShowDebugButtons()
	{
		// Nothing changes until StatusManager exists. The IsHideDebugButton setter runs this again
		// later.
		if ( StatusManager.Instance != null )
		{
			if ( m_isHideDebugButton == false )
			{
				// 加速ボタン
				m_SuperJumpButton.gameObject.SetActive( StatusManager.Instance.IsShowSuperJumpButton );

				// バナナボタン
				m_BananaButton.gameObject.SetActive( StatusManager.Instance.IsShowBananaButton );
						
				// デバッグ用バランス表示
				if ( StatusManager.Instance.IsShowBalanceInfo )
				{
					m_DebugBalanceInfo.SetActive( true );
				}else{
					m_DebugBalanceInfo.SetActive( false );
				}
				
				// デバッグ用ゲームスケール
				if ( StatusManager.Instance.IsShowGameScaleButton )
				{
					m_GameScale.SetActive( true );
					m_GameScaleLabel.text = "TimeScale : " + StatusManager.Instance.GameScale;
				}else{
					m_GameScale.SetActive( false );
				}
			}
			else
			{
				m_SuperJumpButton.gameObject.SetActive( false );
				m_BananaButton.gameObject.SetActive( false );
				m_DebugBalanceInfo.SetActive( false );
				m_GameScale.SetActive( false );
			}
		}
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	private void StartGame()
	{
		m_TouchGetsureObject.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// バナナボタンがクリックされたとき
	/// </summary>
	public void OnClick_Banana()
	{
		GameManager.Instance.AudioSEManager.UITap.Play(); 
		
		// バナナを食べた処理
		GameManager.Instance.Player.EventPowerUpRun();
	}
	
	/// <summary>
	/// 加速ボタンがクリックされたとき
	/// </summary>
	public void OnClick_SuperJump()
	{
		GameManager.Instance.AudioSEManager.UITap.Play(); 
		
		// 加速処理
		GameManager.Instance.Player.EventSuperJump();
	}
	
	/// <summary>
	/// 時間加算ボタン
	/// </summary>
	public void OnClick_TimeScaleAdd()
	{
		GameManager.Instance.AudioSEManager.UITap.Play(); 
		
		float fTmpTimeScale = StatusManager.Instance.GameScale;
		
		if ( fTmpTimeScale == 0.1f )
		{
			// 0.1 counts as 0, so the steps go 0.1 → 0.5 → 1.0 and not to 0.6.
			fTmpTimeScale = 0.0f;
		}
		
		// 0.5ずつ加算
		fTmpTimeScale += 0.5f;
		
		// 最大1.0
		if ( 1.0f <= fTmpTimeScale )
		{
			fTmpTimeScale = 1.0f;
		}
		
		// 値が変わっていれば保存
		if ( StatusManager.Instance.GameScale != fTmpTimeScale )
		{
			// Only written when the value changes; pressing add at 1.0 gives 1.5, which is capped
			// back to 1.0, so nothing happens.
			StatusManager.Instance.GameScale = fTmpTimeScale;
			
			m_GameScaleLabel.text = "TimeScale : " + fTmpTimeScale;
			
			// ゲームスケール
			Time.timeScale = fTmpTimeScale;
		}
	}
	
	/// <summary>
	/// 時間減算ボタン
	/// </summary>
	public void OnClick_TimeScaleSub()
	{
		GameManager.Instance.AudioSEManager.UITap.Play(); 
		
		float fTmpTimeScale = StatusManager.Instance.GameScale;
		
		// 0.5ずつ減算
		fTmpTimeScale -= 0.5f;
		
		// 最小0.1
		if ( fTmpTimeScale < 0.1f )
		{
			// Steps go 1.0 → 0.5 → 0.1: 0.5 - 0.5 = 0 falls below the floor and becomes 0.1. A
			// further press leaves 0.1 unchanged.
			fTmpTimeScale = 0.1f;
		}
		
		// 値が変わっていれば保存
		if ( StatusManager.Instance.GameScale != fTmpTimeScale )
		{
			StatusManager.Instance.GameScale = fTmpTimeScale;
			
			m_GameScaleLabel.text = "TimeScale : " + fTmpTimeScale;
			
			// ゲームスケール
			Time.timeScale = fTmpTimeScale;
		}
	}
}
