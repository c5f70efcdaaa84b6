/*
 * Switches the game's UI panels on and off as the game status changes. Outside code drives it by
 * calling ShowUI, which compares the requested status with the last one it handled (m_Status). It
 * then either toggles panels directly or starts a coroutine that fades to the title, fades into
 * play or stages the game-over panel. While those coroutines run they set m_isLockBackKey, which
 * BackSetting reports to callers. Ad results only arrive through ResultAdsence_OnClosed, which
 * stores them; the next Update turns them into a coin reward and refreshes the game-over panel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/*! UIの状態に合わせて、表示と非表示を切り替える*/
public class UIManager : MonoBehaviour
{
	/*! タイトルパネル*/
	[SerializeField]
	private UIPanel m_TitlePanel;

	/*! ゲーム中パネル*/
	[SerializeField]
	private UIPanel m_GamePanel;

	/*! ポーズパネル*/
	[SerializeField]
	private UIPanel m_PausePanel;

	/*! ガチャ取得パネル*/
	[SerializeField]
	private UIPanel m_GetGachaPanel;

	/*! クレジットパネル*/
	[SerializeField]
	private UIPanel m_CreditPanel;

	/*! キャラクター選択パネル*/
	[SerializeField]
	private UIPanel m_CharacterSelectPanel;

	/*! ギフトパネル*/
	[SerializeField]
	private UIPanel m_GiftPanel;

	/*! ガチャ結果パネル*/
	[SerializeField]
	private UIPanel m_GachaResultPanel;

	/*! ロード中パネル*/
	[SerializeField]
	private UIPanel m_LoadingPanel;

	/*! インジケーター表示パネル*/
	[SerializeField]
	private UIPanel m_IndicatorPanel;

	/*! 設定パネル*/
	[SerializeField]
	private UIPanel m_SettingPanel;

	/*! 実績パネル*/
	[SerializeField]
	private UIPanel m_AchievementPanel;

	/*! ゲームオーバーパネル*/
	[SerializeField]
	private UIPanel m_GameOverPanel;

	/*! オプションパネル*/
	[SerializeField]
	private UIPanel m_OptionPanel;

	/*! キャラクター情報パネル*/
	[SerializeField]
	private UIPanel m_CharacterInfoPanel;

	/*! ストーリー情報パネル*/
	[SerializeField]
	private UIPanel m_StoryInfoPanel; 
	
	/*! 言語選択パネル*/
	[SerializeField]
	private UIPanel m_LangaugePanel;

	/*! 情報パネル*/
	[SerializeField]
	private UIPanel m_InfoPanel;

	/*! 暗転、明転用パネル*/
	[SerializeField]
	private UIPanel m_BlackOut;

	/*! ゲーム本編用ブルーム効果*/
	[SerializeField]
	private BloomEffect m_MainBloomEffect;

	/*! 一番最初に描くパネル*/
	[SerializeField]
	private UIPanel m_AlwaysDraw;

	/*! ファイルからロードしたかどうか*/
	private bool m_isFirstLoad = false;

	/*! タイトル表示コルーチン*/
	private IEnumerator m_ShowTitleCoroutine = null;

	/*! ゲーム表示コルーチン*/
	private IEnumerator m_ShowGameCoroutine = null;

	/*! 一つ前のステータス*/
	private GameManager.GameStatus m_Status;

	/*! 広告終了フラグ*/
	private bool m_isAdsenceEnd = false;

	/*! 広告の種類*/
	private AdSenceManager.ShowKind m_BufKind;

	/*! 広告の結果*/
	private string m_BufStatus = "";

	/*! バックキーを押せない状態*/
	private bool m_isLockBackKey = false;

    /*! 初期化*/
    private void Awake()
	{
		// Every listed panel starts hidden, the title included. Start runs after Awake and turns
		// the title back on, so the opening layout relies on that order. m_AlwaysDraw is not
		// touched here.
		m_TitlePanel.gameObject.SetActive(false);
		m_GamePanel.gameObject.SetActive(false);
		m_PausePanel.gameObject.SetActive(false);
		m_GetGachaPanel.gameObject.SetActive(false);
		m_GachaResultPanel.gameObject.SetActive(false);
		m_GiftPanel.gameObject.SetActive(false);
		m_CreditPanel.gameObject.SetActive(false);
		m_CharacterSelectPanel.gameObject.SetActive(false);
		m_IndicatorPanel.gameObject.SetActive(false);
		m_LoadingPanel.gameObject.SetActive(false);
		m_SettingPanel.gameObject.SetActive(false);
		m_AchievementPanel.gameObject.SetActive(false);
		m_GameOverPanel.gameObject.SetActive(false);
		m_OptionPanel.gameObject.SetActive(false);
		m_CharacterInfoPanel.gameObject.SetActive(false);
		m_StoryInfoPanel.gameObject.SetActive(false);
		m_LangaugePanel.gameObject.SetActive(false);
		m_InfoPanel.gameObject.SetActive(false);
		m_BlackOut.gameObject.SetActive(false);
	}

	/*! 開始処理*/
	private void Start()
	{
		// The title is shown directly rather than through ShowUI, so m_Status still holds its
		// default value after startup.
		m_TitlePanel.gameObject.SetActive(true);

		// ベリはじめの時のみ表示させる
		if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1)
		{
			// This is the same play-info display the title coroutines make at their end, but
			// without their IsShowPlayInfoPanel check.
			m_InfoPanel.gameObject.SetActive(true);

			InfoPanel panel = m_InfoPanel.GetComponent<InfoPanel>();
			if( panel != null)
			{
				panel.Show(InfoPanel.InfoKind.PlayInfo);
			}
		}

		if (!m_AlwaysDraw.gameObject.activeSelf)
		{
			m_AlwaysDraw.gameObject.SetActive(true);
		}

		// ブラーサイズ設定
		SetBlurSize(50f, 1);

		Debug.Log("Screen Height:" + Screen.height);
	}

	// Update is called once per frame
	private void Update()
	{
		// The settings load is retried every frame until UpdateGameParameter returns true. After
		// that this block never runs again.
		if (!m_isFirstLoad)
		{
			SettingPanel panel = null;
			if ((panel = m_SettingPanel.GetComponent<SettingPanel>()) != null)
			{
				if (panel.UpdateGameParameter(true))
				{
					m_isFirstLoad = true;
				}
			}
			else
			{
				// Without a SettingPanel component there is nothing to load, so the flag is set at
				// once and no retries follow.
				m_isFirstLoad = true;
			}
		}

		if( m_isAdsenceEnd)
		{
			// The flag is cleared before the reward is worked out, so each close callback grants
			// exactly one reward.
			m_isAdsenceEnd = false;

			GameOverPanel panel = m_GameOverPanel.GetComponent<GameOverPanel>();
			if (panel != null)
			{
				int randValue = GameManager.Random.Next(0, 100);
				int gold   = 0;
				int silver = 0;
				int copper = 0;

				// UnityAd always uses the gold table. AdMob uses it only when the stored status
				// text contains "Movie". Every other combination falls to the silver table below.
				if (m_BufKind == AdSenceManager.ShowKind.UnityAd || (m_BufKind == AdSenceManager.ShowKind.AdMob && m_BufStatus.IndexOf("Movie") >= 0))
				{
					// With randValue = 60, the first test fails (60 ≥ 40) and the second passes
					// (60 < 75), so gold = 8. Values from 95 up reach the final branch and give
					// 20.
					if (randValue < 40)
					{
						gold = 5;
					}
					else if (randValue < 75)
					{
						gold = 8;
					}
					else if (randValue < 85)
					{
						gold = 10;
					}
					else if (randValue < 95)
					{
						gold = 15;
					}
					else
					{
						gold = 20;
					}
				}
				else
				{
					// Values below 90 pay silver. The top of the range switches to gold instead:
					// 90–94 gives 1 gold and 95 and above give 5 gold.
					if (randValue < 30)
					{
						silver = 5;
					}
					else if (randValue < 50)
					{
						silver = 8;
					}
					else if (randValue < 70)
					{
						silver = 10;
					}
					else if (randValue < 80)
					{
						silver = 15;
					}
					else if (randValue < 90)
					{
						silver = 20;
					}
					else if (randValue < 95)
					{
						gold = 1;
					}
					else
					{
						gold = 5;
					}
				}

				// Only an exact "Skipped" status halves the reward. Integer division rounds down:
				// 5 becomes 2, 15 becomes 7 and 1 gold becomes 0.
				if (m_BufStatus == "Skipped")
				{
					copper /= 2;
					silver /= 2;
					gold   /= 2;
				}

				// All three AddCoin calls are made even when an amount is zero.
				GameManager.Instance.AddCoin(copper, Coin.Type.Copper);
				GameManager.Instance.AddCoin(silver, Coin.Type.Silver);
				GameManager.Instance.AddCoin(gold,   Coin.Type.Gold);

				// The panel is refreshed as a move from GetCoin to GameOver. m_Status itself is
				// not changed here.
				panel.Setup(GameManager.GameStatus.GetCoin, GameManager.GameStatus.GameOver);
			}
		}
	}

	/*! インジケーターを表示、非表示の設定*/
	public void ShowIndicator( bool show)
	{
		if (m_IndicatorPanel != null)
		{
			m_IndicatorPanel.gameObject.SetActive(show);
		}
	}

	/*! 表示処理*/
	private void ShowTitle( UIPanel panel)
	{
		// The running title fade is stopped before a new one starts, so at most one title fade
		// from this method is active. The stored IEnumerator is what StopCoroutine needs to find
		// it.
		if (m_ShowTitleCoroutine != null)
		{
			StopCoroutine(m_ShowTitleCoroutine);
			m_ShowTitleCoroutine = null;
		}

		m_ShowTitleCoroutine = ShowTitleEx(panel);

		StartCoroutine(m_ShowTitleCoroutine);
	}

	/*! 表示処理*/
	private void ShowGame( GameManager.GameStatus before)
	{
		if (m_ShowGameCoroutine != null)
		{
			StopCoroutine(m_ShowGameCoroutine);
			m_ShowGameCoroutine = null;
		}

		m_ShowGameCoroutine = ShowGameCorutine(before);

		StartCoroutine(m_ShowGameCoroutine);
	}

	/*! UIを状態に合わせて表示を切り替える*/
	public void ShowUI(GameManager.GameStatus status, bool forced = false)
	{
		// A repeated status is ignored unless forced is true.
		if (m_Status != status || forced )
		{
			if (status == GameManager.GameStatus.Title)
			{

				/* プレイ回数カウンターのリセットを解除 AppLovinでの動画再生で前画面に戻るとPlayCounterが0となってしまうバグが発生*/
				if (StatusManager.Instance != null && StatusManager.Instance.PlayCounterManager.LockPlayCounter != -1)
				{
					// A LockPlayCounter of -1 means no value is held. Any other value is copied
					// back into PlayCounter before the title is shown.
					int count = StatusManager.Instance.PlayCounterManager.LockPlayCounter;
					StatusManager.Instance.PlayCounterManager.PlayCounter = count;
				}

				if (m_Status == GameManager.GameStatus.CharacterSelect)
                {
					CharacterSelectPanel panel = m_CharacterSelectPanel.GetComponent<CharacterSelectPanel>();
					// If the character changed, a full title fade runs and hides the selection
					// panel at its end. Otherwise the two panels are swapped at once without a
					// fade.
					if (panel != null && panel.IsChangeCharacter)
					{
						// ゲームシーンに戻る処理を阻害
						if (m_ShowGameCoroutine != null)
						{
							StopCoroutine(m_ShowGameCoroutine);
							m_ShowGameCoroutine = null;
						}

						ShowTitle(m_CharacterSelectPanel);
					}
					else
					{
						m_CharacterSelectPanel.gameObject.SetActive(false);

						TitlePanel panel1 = m_TitlePanel.GetComponent<TitlePanel>();
						if (panel1 != null)
						{
							// IsFadeIn is set before the title object is activated, so the value
							// is already in place when the title enables.
							panel1.IsFadeIn = false;
						}

						m_TitlePanel.gameObject.SetActive(true);
					}
                }
				else if( m_Status == GameManager.GameStatus.Achievement || m_Status == GameManager.GameStatus.GetGift || m_Status == GameManager.GameStatus.GetGacha || m_Status == GameManager.GameStatus.Option)
				{
					// Leaving any of these four screens hides all four, whichever one was open.
					m_OptionPanel.gameObject.SetActive(false);
					m_GiftPanel.gameObject.SetActive(false);
					m_GetGachaPanel.gameObject.SetActive(false);
					m_AchievementPanel.gameObject.SetActive(false);

					TitlePanel panel = m_TitlePanel.GetComponent<TitlePanel>();
					if (panel != null)
					{
						panel.IsFadeIn = false;
					}

					m_TitlePanel.gameObject.SetActive(true);
				}
				else
				{
					// For any previous status not listed below, panel stays null and ShowTitleEx
					// skips its panel-specific steps.
					UIPanel panel = null;
					if (m_Status == GameManager.GameStatus.GameOver || m_Status == GameManager.GameStatus.Continue)
					{
						panel = m_GameOverPanel;
					}
					else if (m_Status == GameManager.GameStatus.GachaResult)
					{
						panel = m_GachaResultPanel;
					}
					else if (m_Status == GameManager.GameStatus.Pause)
					{
						panel = m_PausePanel;
					}

					// ゲームシーンに戻る処理を阻害
					if (m_ShowGameCoroutine != null)
					{
						StopCoroutine(m_ShowGameCoroutine);
						m_ShowGameCoroutine = null;
					}

					ShowTitle(panel);
				}
			}
			else if (status == GameManager.GameStatus.Game)
			{
				// Play resumes at StatusManager's game speed each time the game status is entered.
				Time.timeScale = StatusManager.Instance.GameScale;

				if (m_Status == GameManager.GameStatus.Pause)
				{
					// Resuming from pause is an immediate panel swap with no coroutine.
					m_GamePanel.gameObject.SetActive(true);
					m_PausePanel.gameObject.SetActive(false);
				}
				else
				{
					// タイトルに戻る処理を阻害
					if (m_ShowTitleCoroutine != null)
					{
						// Stopping the title fade keeps its remaining steps, such as
						// GameManager.Reset, from running after play begins.
						StopCoroutine(m_ShowTitleCoroutine);
					}

					ShowGame(m_Status);
				}
			}
			else if (status == GameManager.GameStatus.Pause)
			{
				m_GamePanel.gameObject.SetActive(false);
				m_PausePanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.ContinueInfo)
			{
				ShowInfoPanel(InfoPanel.InfoKind.Continue);
			}
			else if (status == GameManager.GameStatus.GameOver || status == GameManager.GameStatus.Continue)
			{
				GameOverPanel panel =  m_GameOverPanel.GetComponent<GameOverPanel>();
				if (panel != null)
				{
					// Setup receives both the previous and the new status, so the panel can tell
					// how it was reached.
					panel.Setup(m_Status,  status);
				}

				// Coming straight from play, the panel is revealed after a delay by the coroutine.
				// From any other screen it is shown at once.
				if( m_Status == GameManager.GameStatus.Game || m_Status == GameManager.GameStatus.ContinueInfo) 
				{ 
					// The coroutine is started by its method name on this component.
					StartCoroutine("ShowGameOverAction");
				}
				else
				{
					m_GamePanel.gameObject.SetActive(false);
					m_GetGachaPanel.gameObject.SetActive(false);
					m_GachaResultPanel.gameObject.SetActive(false);
					m_GiftPanel.gameObject.SetActive(false);
					m_AchievementPanel.gameObject.SetActive(false);
					m_GameOverPanel.gameObject.SetActive(true);
				}
			}
			else if (status == GameManager.GameStatus.Option)
			{
				m_CreditPanel.gameObject.SetActive(false);
				m_CharacterInfoPanel.gameObject.SetActive(false);
				m_StoryInfoPanel.gameObject.SetActive(false);
				m_LangaugePanel.gameObject.SetActive(false);
				m_TitlePanel.gameObject.SetActive(false);
				m_OptionPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.GetCoin)
			{
				// Returning here skips the m_Status update at the end of the method. The previous
				// status is kept, so a later call with that same status is still ignored unless
				// forced.
				return;
			}
			else if (status == GameManager.GameStatus.GetGacha)
			{
				m_TitlePanel.gameObject.SetActive(false);
				m_CharacterSelectPanel.gameObject.SetActive(false);
				m_GetGachaPanel.gameObject.SetActive(true);
				m_GachaResultPanel.gameObject.SetActive(false);
				m_GameOverPanel.gameObject.SetActive(false);

				// LastStatus is not overwritten when coming back from GachaResult. A gacha →
				// result → gacha loop therefore keeps the status from before the first gacha,
				// which GetGachaBackStatus returns.
				if (m_Status != GameManager.GameStatus.GachaResult)
				{
					GachaEventPanel panel = m_GetGachaPanel.GetComponent<GachaEventPanel>();
					if (panel != null)
					{
						panel.LastStatus = m_Status;
					}
				}
			}
			else if (status == GameManager.GameStatus.GachaResult)
			{
				m_GachaResultPanel.gameObject.SetActive(true);
				m_GetGachaPanel.gameObject.SetActive(false);
			}
			else if (status == GameManager.GameStatus.GetGift)
			{
				m_TitlePanel.gameObject.SetActive(false);
				m_GameOverPanel.gameObject.SetActive(false);

				m_GiftPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.Credit)
			{
				m_OptionPanel.gameObject.SetActive(false);
				m_CreditPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.CharacterInfo)
			{
				m_OptionPanel.gameObject.SetActive(false);
				m_CharacterInfoPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.StoryInfo)
			{
				m_OptionPanel.gameObject.SetActive(false);
				m_StoryInfoPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.Language)
			{
				m_LangaugePanel.gameObject.SetActive(true);
				m_OptionPanel.gameObject.SetActive(false);
			}
			else if (status == GameManager.GameStatus.CharacterSelect)
			{
				m_GachaResultPanel.gameObject.SetActive(false);
				m_GetGachaPanel.gameObject.SetActive(false);
				m_TitlePanel.gameObject.SetActive(false);
				m_CharacterSelectPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.Achievement)
			{
				m_GameOverPanel.gameObject.SetActive(false);
				m_TitlePanel.gameObject.SetActive(false);
				m_AchievementPanel.gameObject.SetActive(true);
				// The achievement panel records the status it was opened from.
				m_AchievementPanel.GetComponent<AchievementPanel>().LastStatus = m_Status;
			}
			else if (status == GameManager.GameStatus.LoadingFile)
			{
				m_TitlePanel.gameObject.SetActive(false);
				m_LoadingPanel.gameObject.SetActive(true);
			}
			else if (status == GameManager.GameStatus.Setting)
			{
				m_SettingPanel.gameObject.SetActive(true);
				m_TitlePanel.gameObject.SetActive(false);
			}

			// Every branch except GetCoin reaches this line, so m_Status always reflects the last
			// status that was applied.
			m_Status = status;
		}
	}

	/*! 戻り可能か判断*/
	public bool BackSetting()
	{
		// While a transition coroutine holds the lock, back is refused.
		if (m_isLockBackKey)
		{
			return false;
		}

		if (m_Status == GameManager.GameStatus.Option)
		{
			OptionPanel panel = m_OptionPanel.GetComponent<OptionPanel>();
			if (panel != null)
			{
				// In Option, the panel runs its own back handling and back is reported as allowed.
				panel.BackSetup();
				return true;
			}
		}
		else if ( m_Status == GameManager.GameStatus.GetGift)
		{
			GiftPanel panel = m_GiftPanel.GetComponent<GiftPanel>();
			if (panel != null)
			{
                // In GetGift, the gift panel decides whether back is allowed.
                return panel.CanBackPanel();
			}
		}
		else
		{
			return true;
		}

		// This line is reached only when the Option or GetGift panel has no matching component.
		return false;
	}

	/*! ガチャ前のステータスを返す*/
	public GameManager.GameStatus GetGachaBackStatus()
	{
        // GetGachaBackStatus falls back to Title when the gacha panel has no GachaEventPanel.
        GachaEventPanel panel = m_GetGachaPanel.GetComponent<GachaEventPanel>();
        if (panel != null)
		{
			return panel.LastStatus;
		}

		return GameManager.GameStatus.Title;
	}

	/*! レコメンドパネル表示中かどうか*/
	public bool IsShowRecomenPanel()
	{
		TitlePanel panel = m_TitlePanel.GetComponent<TitlePanel>();
		if (panel != null)
		{
			return panel.IsShowRecomenPanel();
		}

		return false;
	}

	/*! レコメンド非表示*/
	public void HideRecomenPanel()
	{
		TitlePanel panel = m_TitlePanel.GetComponent<TitlePanel>();
		if (panel != null)
		{
			panel.HideRecomenPanel();
		}
	}

	/*! 情報パネル表示中かどうか*/
	public bool ShowInfoPanel()
	{
		// This overload only reports whether the info panel object is active. It does not show
		// anything.
		if (m_InfoPanel.gameObject.activeSelf)
		{
			return true;
		}

		return false;
	}

	/*! 情報表示*/
	public void ShowInfoPanel(InfoPanel.InfoKind kind)
	{
		// The object is activated before Show is called, so the component runs on an active
		// object.
		m_InfoPanel.gameObject.SetActive(true);

		InfoPanel panel = m_InfoPanel.GetComponent<InfoPanel>();
		if (panel != null)
		{
			panel.Show(kind);
		}
	}

	/*! 情報パネル非表示*/
	public void HideInfoPanel()
	{
		// Hiding is left to the InfoPanel component; this method does not deactivate the object
		// itself.
		InfoPanel panel = m_InfoPanel.GetComponent<InfoPanel>();
		if (panel != null)
		{
			panel.HideInfoPanel();
		}
	}
	

	/*! 動画終了時に呼ばれるコールバック*/
	public void ResultAdsence_OnClosed(AdSenceManager.ShowKind kind, string status)
	{
		// The callback only stores its arguments and raises the flag. The reward is worked out in
		// the next Update.
		m_BufKind = kind;
		m_BufStatus = status;
		m_isAdsenceEnd = true;
	}
	
	/*! エラー起きたときに呼ばれるコールバック*/
	public void ResultAdsence_OnError(AdSenceManager.ShowKind kind, string status)
	{
	}

	/* ブラーサイズ設定*/
	private void SetBlurSize( float size, int down)
	{
		// Downsampling applies only when down is at least 1 and the screen is at least 1920 pixels
		// tall. For example, SetBlurSize(50, 1) on a 1280-pixel-tall screen sets downsample to 0.
		m_MainBloomEffect.BlurSize = size;

		if (down >= 1)
		{
			if (Screen.height >= 1920)
			{
				m_MainBloomEffect.BlurDownsample = down;
			}
			else
			{
				m_MainBloomEffect.BlurDownsample = 0;
			}
		}
		else
		{
			m_MainBloomEffect.BlurDownsample = 0;
		}
	}

	/*! プレイヤーパラメータによって自機の状態を設定*/
	private void SetPlayerParam()
	{
		// The player's parameters are reapplied only when it has none or when the active
		// parameter's ID differs. This avoids resetting an unchanged player.
		if (StatusManager.Instance != null && GameManager.Instance != null && GameManager.Instance.Player != null)
		{
			PlayerParam data = StatusManager.Instance.GetActivePlayerParam();
			PlayerSetting player = GameManager.Instance.Player.GetComponent<PlayerSetting>();

			if (data != null && player != null )
			{
				if (player.Param == null || data.ID != player.Param.ID)
				{
					player.SetPlayerParam(data, false);
				}
			}
		}
	}

	/*! ゲームオーバー演出を行う*/
	IEnumerator ShowGameOverAction()
	{
		// The back key stays locked until the panel has been shown.
		m_isLockBackKey = true;

		GameOverPanel gopanel = m_GameOverPanel.GetComponent<GameOverPanel>();

		// 残りUI削除
		m_GamePanel.gameObject.SetActive(false);
		m_GetGachaPanel.gameObject.SetActive(false);
		m_GachaResultPanel.gameObject.SetActive(false);
		m_GiftPanel.gameObject.SetActive(false);
		m_AchievementPanel.gameObject.SetActive(false);

		// The panel is kept transparent and inactive during the delay. It is then reactivated,
		// still at alpha 0, for a frame before gopanel.Show runs.
		m_GameOverPanel.alpha = 0;
		m_GameOverPanel.gameObject.SetActive(false);

		// WaitForSeconds uses scaled time, so this 0.8 s delay follows Time.timeScale.
		yield return new WaitForSeconds(0.8f);

		m_GameOverPanel.gameObject.SetActive(true);
		m_GameOverPanel.alpha = 0;

		yield return null;

		if (gopanel != null)
		{
			gopanel.Show();
		}

		// The lock is released even when gopanel is null.
		m_isLockBackKey = false;

		yield return null;
	}

	/*! コンティニュー用に残りのUIを非表示にする*/
	IEnumerator ShowContinuePanel()
	{
		// 残りUI削除
		m_GamePanel.gameObject.SetActive(false);
		// The gameplay-side panels are hidden, then the coroutine waits 0.5 s with nothing after
		// the wait.
		m_GetGachaPanel.gameObject.SetActive(false);
		m_GachaResultPanel.gameObject.SetActive(false);
		m_GiftPanel.gameObject.SetActive(false);
		m_AchievementPanel.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);
	}

	/*! タイトルを表示する*/
	IEnumerator ShowTitleEx(UIPanel panel)
	{
		// Deactivating the title for one frame makes its later SetActive(true) fire its disable
		// and enable callbacks again.
		if (m_TitlePanel.gameObject.activeSelf)
		{
			m_TitlePanel.gameObject.SetActive(false);
			yield return null;
		}

		m_isLockBackKey = true;
		m_TitlePanel.alpha = 0;
		m_BlackOut.alpha = 0;

		m_TitlePanel.gameObject.SetActive(true);
		m_BlackOut.gameObject.SetActive(true);

		// The passed panel stays visible under the black-out while the fade runs, and is hidden
		// only after it.
		if (panel != null)
		{
			panel.gameObject.SetActive(true);
		}

		// Each check spares the passed panel. With panel = m_PausePanel, for example, pause stays
		// up while every other listed panel is hidden.
		if (panel != m_SettingPanel)
		{
			m_SettingPanel.gameObject.SetActive(false);
		}

		if (panel != m_GamePanel)
		{
			m_GamePanel.gameObject.SetActive(false);
		}

		if (panel != m_PausePanel)
		{
			m_PausePanel.gameObject.SetActive(false);
		}

		if (panel != m_GameOverPanel)
		{
			m_GameOverPanel.gameObject.SetActive(false);
		}

		if (panel != m_GetGachaPanel)
		{
			m_GetGachaPanel.gameObject.SetActive(false);
		}

		if (panel != m_GachaResultPanel)
		{
			m_GachaResultPanel.gameObject.SetActive(false);
		}

		if (panel != m_GiftPanel)
		{
			m_GiftPanel.gameObject.SetActive(false);
		}

		if (panel != m_CharacterSelectPanel)
		{
			m_CharacterSelectPanel.gameObject.SetActive(false);
		}

		if (panel != m_AchievementPanel)
		{
			m_AchievementPanel.gameObject.SetActive(false);
		}

		if (panel != m_IndicatorPanel)
		{
			m_IndicatorPanel.gameObject.SetActive(false);
		}

		if (panel != m_LoadingPanel)
		{
			m_LoadingPanel.gameObject.SetActive(false);
		}

		// Title and black-out fade in over 0.5 s, with t capped at showTime. With a frame time of
		// 0.2 s, alpha runs 0.4, 0.8, then 1.0. The loop breaks only after the frame showing alpha
		// 1 has been yielded.
		float t = 0f;
		float showTime = 0.5f;

		while (true)
		{
			t += Time.deltaTime;

			if (t >= showTime)
			{
				t = showTime;
			}

			m_TitlePanel.alpha = t / showTime;
			m_BlackOut.alpha = t / showTime;
			yield return null;

			if (t >= showTime)
			{
				break;
			}
		}

		// 広告を読み込む
		BpAdsenceManager.Instance.LoadAdscence();

		// データセーブ
		StatusManager.Instance.SaveAllData();

		// The garbage collection runs while the screen is covered by the black-out.
		System.GC.Collect();

		yield return new WaitForSeconds(0.3f);

		// The player's parameters are applied before GameManager.Reset runs.
		SetPlayerParam();

		if (panel != null)
		{
			panel.gameObject.SetActive(false);
		}

		// Each kind of panel that was kept gets its own cleanup after being hidden.
		if (panel == m_CharacterSelectPanel)
		{
			CharacterSelectPanel cp = panel.GetComponent<CharacterSelectPanel>();
			if (cp != null)
			{
				cp.HideCharacterSelectCamera();
			}
		}
		else if(panel == m_GameOverPanel)
		{
			GameOverPanel gpanel  = m_GameOverPanel.GetComponent<GameOverPanel>();
			
			if (gpanel != null)
			{
				gpanel.Hide3DObject();
			}
		}
		else if( panel == m_PausePanel)
		{
			GameManager.Instance.ResetDummyStatus();
		}

		// Hiding the black-out reveals the fully opaque title.
		m_BlackOut.gameObject.SetActive(false);

		GameManager.Instance.Reset();

		// ベリはじめの時のみ表示させる
		if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1 && !StatusManager.Instance.IsShowPlayInfoPanel)
		{
			m_InfoPanel.gameObject.SetActive(true);

			InfoPanel ipanel = m_InfoPanel.GetComponent<InfoPanel>();
			if (ipanel != null)
			{
				ipanel.Show(InfoPanel.InfoKind.PlayInfo);
			}
		}

		// The lock is released only after reset and the optional info panel, and the blur is then
		// set back to its title strength.
		m_isLockBackKey = false;

		SetBlurSize(50f, 1);

		yield return null;
	}

	/*! タイトルを表示する*/
	IEnumerator ShowTitle()
	{
		// This variant fades only the title, without the black-out, a kept panel, ad loading or
		// saving.
		if (m_TitlePanel.gameObject.activeSelf)
		{
			m_TitlePanel.gameObject.SetActive(false);
			yield return null;
		}

		m_isLockBackKey = true;
		m_TitlePanel.alpha = 0;

		m_SettingPanel.gameObject.SetActive(false);
		m_TitlePanel.gameObject.SetActive(true);
		m_GamePanel.gameObject.SetActive(false);
		m_PausePanel.gameObject.SetActive(false);
		m_GameOverPanel.gameObject.SetActive(false);
		m_GetGachaPanel.gameObject.SetActive(false);
		m_GachaResultPanel.gameObject.SetActive(false);
		m_GiftPanel.gameObject.SetActive(false);
		m_CharacterSelectPanel.gameObject.SetActive(false);
		m_AchievementPanel.gameObject.SetActive(false);
		m_IndicatorPanel.gameObject.SetActive(false);
		m_LoadingPanel.gameObject.SetActive(false);

		float t = 0f;
		float showTime = 0.5f;

		while (true)
		{
			t += Time.deltaTime;

			if (t >= showTime)
			{
				t = showTime;
			}

			m_TitlePanel.alpha = t / showTime;
			yield return null;

			if (t >= showTime)
			{
				break;
			}
		}

		SetPlayerParam();

		GameManager.Instance.Reset();

		// ベリはじめの時のみ表示させる
		if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1 && !StatusManager.Instance.IsShowPlayInfoPanel)
		{
			m_InfoPanel.gameObject.SetActive(true);

			InfoPanel panel = m_InfoPanel.GetComponent<InfoPanel>();
			if (panel != null)
			{
				panel.Show(InfoPanel.InfoKind.PlayInfo);
			}
		}

		m_isLockBackKey = false;

		yield return null;

	}

	
	/*! ゲーム中を表示する*/
	IEnumerator ShowGameCorutine(GameManager.GameStatus before)
	{
		// The back key stays locked until the game panel is set up at the end.
		m_isLockBackKey = true;

		if (before == GameManager.GameStatus.Title)
		{
			// Coming from the title, the title is forced fully visible so it can fade out from
			// alpha 1.
			m_TitlePanel.alpha = 1;
			m_TitlePanel.gameObject.SetActive(true);
		}

		m_GameOverPanel.gameObject.SetActive(false);

		SetBlurSize(50f, 1);
		
		yield return null;
		
		float t = 0f;
		// The title fades out over 0.4 s while the blur is reduced.
		float showTime = 0.4f;

		while (true)
		{
			t += Time.deltaTime;

			if (t >= showTime)
			{
				t = showTime;
			}

			if (before == GameManager.GameStatus.Title)
			{
				m_TitlePanel.alpha = 1 - (t / showTime);
			}

			// Up to t = 0.2, downsample rises as (int)(2·t/0.2): t = 0.05 gives 0, t = 0.1 gives 1
			// and t = 0.2 gives 2. After that, blur size drops to 0 with downsample 1 on tall
			// screens and 0 otherwise.
			if (t > 0.2f)
			{
				SetBlurSize(0f, 1);
			}
			else if (t > 0.3f)
			{
				SetBlurSize(0f, 0);
			}
			else
			{
				m_MainBloomEffect.BlurDownsample = (int)(2 * (t / 0.2f));
			}

			yield return null;

			if (t >= showTime)
			{
				break;
			}
		}

		// The blur ends fully off whatever the last frame set.
		SetBlurSize(0f, 0);

		if (before == GameManager.GameStatus.Title)
		{
			m_TitlePanel.gameObject.SetActive(false);
		}
		
		// The game panel appears only after the fade, and Setup runs on it each time play is
		// entered this way.
		m_GamePanel.gameObject.SetActive(true);

		GamePanel panel = m_GamePanel.GetComponent<GamePanel>();
		if (panel != null)
		{
			panel.Setup();
		}

		m_isLockBackKey = false;
	}
}
