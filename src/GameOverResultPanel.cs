/*
 * Drives the result screen shown after a game over. On initialization it picks which of the coin,
 * gift and gacha buttons to show. The choice depends on the current tutorial mode and on the
 * reward type StatusManager recorded for the previous result, and the new choice is written back
 * to StatusManager. Setup then adjusts button states and refreshes the achievement badge. Each
 * click handler plays the tap sound, and most hand control to GameManager by changing the game
 * status; the gift and achievement handlers first lock every button, and OnEnable unlocks them
 * when the panel is shown again. m_AdsenceStatus remembers whether the coin reward was offered and
 * whether it was taken, so leaving with Retry can report an offer that went untaken.
 */
using UnityEngine;

public class GameOverResultPanel : GameOverBasePanel
{
    [SerializeField]
    private UISprite m_GiftLockIcon;
    [SerializeField]
    private UISprite m_GiftOpenIcon;
    [SerializeField]
    private UILabel  m_GiftTimeLabel;
    [SerializeField]
    private UIButton m_GetCoinButton;
    [SerializeField]
    private UIButton m_GetGiftButton;
    [SerializeField]
    private UIButton m_GetGachaButton;
    [SerializeField]
    private UIButton m_RestartButton;

    /// <summary>
    /// Extra buttons that EnableButton toggles together with the four named ones.
    /// </summary>
    [SerializeField]
    private UIButton[]  m_Buttons;


    /// <summary>
    /// Play mode copied from PlayCounterManager in Init; the achievement handler overwrites it with
    /// NormalPlay so that a later Setup call enables the restart button.
    /// </summary>
    private PlayCounterManager.PlayMode m_Mode;
    /// <summary>
    /// Hidden when no coin offer is on screen, Show while it is offered, Clicked once taken;
    /// OnRetryButton_Click reads it to decide what to report.
    /// </summary>
    private AdsenceStatus m_AdsenceStatus = AdsenceStatus.Hidden;

    /// <summary>
    /// Badge showing the number of unlocked achievements; _ShowBatch sizes its background to the
    /// digit count.
    /// </summary>
    [SerializeField]
    private UILabel  m_BatchLabel;
    [SerializeField]
    private UISprite m_BatchBG;

    //----------------------------------------------------------
    // コンストラクタ
    //----------------------------------------------------------
    public GameOverResultPanel() {
	}
	
    //----------------------------------------------------------
	// 有効化時
    //----------------------------------------------------------
    public void OnEnable()
    {
        // Re-enabling on each activation undoes the lock that the gift and achievement handlers
        // set before leaving this panel.
        EnableButton(true);
    }

    //----------------------------------------------------------
	// 開始処理
    //----------------------------------------------------------
    void Start()
    {
	}

    //----------------------------------------------------------
	// 更新処理
    //----------------------------------------------------------
    void Update()
    {
    }

    //----------------------------------------------------------
    // 何かボタンをクリックした後は他のボタンのクリックを
    // ロックする.
    //
    //----------------------------------------------------------
    public void EnableButton( bool enable )
    {
        // Only the components' enabled flags change here; the isEnabled states chosen by Init,
        // Setup and LockGiftButton are left as they are.
        m_GetGachaButton.enabled = enable;
        m_GetCoinButton.enabled = enable;
        m_GetGiftButton.enabled = enable;
        m_RestartButton.enabled = enable;

        for( int i=0; i<m_Buttons.Length; ++i ){
                m_Buttons[i].enabled = enable;
        }
    }

    //----------------------------------------------------------
    // 初期化処理を行う
    //
    //----------------------------------------------------------
    protected override void Init()
    {
        base.Init();
        // Starts as Hidden each time; only the branches that show the coin button switch it to
        // Show.
        m_AdsenceStatus = AdsenceStatus.Hidden;

        // Reward type chosen on the previous result; the rotation below starts from the type after
        // it.
        StatusManager.ResultPanelType type = StatusManager.Instance.LastResultPanelType;

        PlayCounterManager playCounter = StatusManager.Instance.PlayCounterManager;
        m_Mode = playCounter.Mode;

        Animator animator = null;
        if( animator != null ) {
            animator.SetBool( "IsWait", true );
        }
        // Tutorials 1, 2 and 5 show none of the three reward buttons.
        if( m_Mode == PlayCounterManager.PlayMode.Tutorial1 ||
            m_Mode == PlayCounterManager.PlayMode.Tutorial2 ||
            m_Mode == PlayCounterManager.PlayMode.Tutorial5 ) {
            m_GetGachaButton.gameObject.SetActive( false );
            m_GetCoinButton.gameObject.SetActive( false );
            m_GetGiftButton.gameObject.SetActive( false );
        }
        // Tutorials 1 and 2 allow restarting straight away and unlock their tutorial; Tutorials 3
        // and 4 do not call UnlockTutorial here.
        if( m_Mode == PlayCounterManager.PlayMode.Tutorial1 ) {
            m_RestartButton.isEnabled = true;
            StatusManager.Instance.PlayCounterManager.UnlockTutorial( m_Mode );
        } else if( m_Mode == PlayCounterManager.PlayMode.Tutorial2 ) {
            m_RestartButton.isEnabled = true;
            StatusManager.Instance.PlayCounterManager.UnlockTutorial( m_Mode );
        } else if( m_Mode == PlayCounterManager.PlayMode.Tutorial3 ) {
            // Tutorial 3 forces the gift button with its lock icon and blocks restart;
            // LockGiftButton skips its countdown in this mode.
            m_GetGachaButton.gameObject.SetActive( false );
            m_GetCoinButton.gameObject.SetActive( false );
            m_GetGiftButton.gameObject.SetActive( true );
            m_GiftLockIcon.gameObject.SetActive( true );
            m_GiftOpenIcon.gameObject.SetActive( false );
            m_GiftTimeLabel.gameObject.SetActive( false );
            m_GetGiftButton.isEnabled = true;
            m_RestartButton.isEnabled = false;
        } else if( m_Mode == PlayCounterManager.PlayMode.Tutorial4 ) {
            // Tutorial 4 shows only the gacha button and blocks restart.
            m_GetGachaButton.gameObject.SetActive( true );
            m_GetCoinButton.gameObject.SetActive( false );
            m_GetGiftButton.gameObject.SetActive( false );
            m_RestartButton.isEnabled = false;
        } else if( m_Mode == PlayCounterManager.PlayMode.Tutorial5 ) {
            // Tutorial 5 also shows the achievement badge here, and Setup shows it again at the
            // end.
            m_RestartButton.isEnabled = false;
            StatusManager.Instance.PlayCounterManager.UnlockTutorial( m_Mode );
            _ShowBatch( true );
        } else if( type == StatusManager.ResultPanelType.None ) {
            m_GetCoinButton.gameObject.SetActive( true );
            m_GetCoinButton.isEnabled = true;
            m_GetGachaButton.gameObject.SetActive( false );
            m_GetGiftButton.gameObject.SetActive( false );
            StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Incentive;
            m_AdsenceStatus = AdsenceStatus.Show;
        } else {
            // Tries up to three types, starting with the one after the previous result and
            // wrapping around, and stops at the first that can be shown. With the previous type at
            // integer value 1, check takes 2, 3, then 1; at value 3 it takes 1, 2, then 3. A gacha
            // type is passed over while CanGacha is false, and if no pass matches, the buttons and
            // the recorded type stay as they were.
            for( int i=0; i<3; i++ ) {
                int check = ((int)type + i) % 3 + 1;
                StatusManager.ResultPanelType checkType = (StatusManager.ResultPanelType)check;
                if( checkType == StatusManager.ResultPanelType.Incentive ) {
                    m_GetCoinButton.gameObject.SetActive( true );
                    m_GetCoinButton.isEnabled = true;
                    m_GetGachaButton.gameObject.SetActive( false );
                    m_GetGiftButton.gameObject.SetActive( false );
                    m_GiftTimeLabel.gameObject.SetActive( false );
                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Incentive;
                    m_AdsenceStatus = AdsenceStatus.Show;
                    break;
                } else if( checkType == StatusManager.ResultPanelType.Gift ) {
                    // The gift button is first shown enabled with its lock icon; LockGiftButton
                    // then switches it to the countdown if the next gift is not ready yet.
                    m_GetGiftButton.gameObject.SetActive( true );
                    m_GetGachaButton.gameObject.SetActive( false );
                    m_GetCoinButton.gameObject.SetActive( false );
                    m_GiftOpenIcon.gameObject.SetActive( false );
                    m_GiftTimeLabel.gameObject.SetActive( false );
                    m_GiftLockIcon.gameObject.SetActive( true );
                    m_GetGiftButton.isEnabled = true;
                    LockGiftButton();
                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Gift;
                    // Gift and gacha results offer no coin reward, so Retry reports nothing for
                    // them.
                    m_AdsenceStatus = AdsenceStatus.Hidden;
                    break;
                } else if( checkType == StatusManager.ResultPanelType.Gacha
                    && StatusManager.Instance.CanGacha() ) {
                    m_GetGachaButton.gameObject.SetActive( true );
                    m_GetGachaButton.isEnabled = true;
                    m_GetGiftButton.gameObject.SetActive( false );
                    m_GetCoinButton.gameObject.SetActive( false );
                    m_GiftTimeLabel.gameObject.SetActive( false );
                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Gacha;
                    m_AdsenceStatus = AdsenceStatus.Hidden;
                    break;
                }
            }
        }

        // Runs after every branch, so the mode-specific choices above are followed by the common
        // button and badge refresh.
        Setup();
    }

    //----------------------------------------------------------
    // 初期化処理を行う
    //
    //----------------------------------------------------------
    public void Setup()
    {
        // Unlocks all buttons, then applies the rules shared by every mode.
        EnableButton( true );

        // In normal play restart is enabled whatever Init or LockGiftButton chose.
        if( m_Mode == PlayCounterManager.PlayMode.NormalPlay ) {
            m_RestartButton.isEnabled = true;
        }
        // A visible gacha button is greyed out when StatusManager reports that gacha cannot be
        // used, which also covers Tutorial 4, where Init shows it without that check.
        if( m_GetGachaButton.gameObject.activeSelf && !StatusManager.Instance.CanGacha() &&
            m_GetGachaButton.isEnabled ) {
            m_GetGachaButton.isEnabled = false;
        }

        _ShowBatch( true );
    }

    //----------------------------------------------------------
    // バッジを示す
    //
    //----------------------------------------------------------
    void _ShowBatch( bool objectShow )
    {
        // Does nothing when StatusManager or its AchievementManager is missing, leaving the badge
        // as it was.
        if( StatusManager.Instance != null && StatusManager.Instance.AchievementManager != null ) {
            // Achievement state is refreshed first so the count below reflects it.
            StatusManager.Instance.AchievementManager.UpdateAchievement();
            
            int count = StatusManager.Instance.AchievementManager.GetUnlockDataCount();
            if( count > 0 ) {
                // The label text is assigned only when it changes.
                string str = count + string.Empty;
                if( m_BatchLabel.text != str ) {
                    m_BatchLabel.text = str;
                }
                // Background width follows the digit count: 7 gives 20, 42 gives 30, 150 gives 35.
                if( count >= 100 ) {
                    m_BatchBG.width =  35;
                } else if( count >= 10 )  {
                    m_BatchBG.width =  30;
                } else {
                    m_BatchBG.width =  20;
                }
                // With objectShow false the text and width still update but visibility is left
                // alone; a zero count hides the badge either way.
                if( objectShow ) {
                    m_BatchLabel.gameObject.SetActive( true );
                    m_BatchBG.gameObject.SetActive( true );
                }
            } else {
                m_BatchLabel.gameObject.SetActive( false );
                m_BatchBG.gameObject.SetActive( false );
            }
        }
    }

    //----------------------------------------------------------
    // ギフトボタンをロックする
    //
    //----------------------------------------------------------
    public void LockGiftButton()
    {
        // Tutorial 3 keeps the gift button usable. Otherwise, a non-zero wait until the next gift
        // disables the button, swaps the lock icon for the open one and shows the remaining time.
        // Restart is enabled in that case so the player can still leave.
        if( StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial3 ) {
            if( StatusManager.Instance.GetNextGiftTime() != System.TimeSpan.Zero ) {
                m_GetGiftButton.isEnabled = false;
                m_GiftTimeLabel.gameObject.SetActive( true );
                m_GiftLockIcon.gameObject.SetActive( false );
                m_GiftOpenIcon.gameObject.SetActive( true );

                System.TimeSpan time = StatusManager.Instance.GetNextGiftTime();
                // Hours appear only when non-zero: 1 h 5 min 3 s shows 01:05:03, and 4 min 9 s
                // shows 04:09.
                if( time.Hours > 0 ) {
                    m_GiftTimeLabel.text = string.Format( "{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds );
                } else {
                    m_GiftTimeLabel.text = string.Format( "{0:00}:{1:00}", time.Minutes, time.Seconds );
                }
                m_RestartButton.isEnabled = true;
            }
        }
    }

    //----------------------------------------------------------
    public void LockGetCoinButton()
    {
        // Only Init's coin branches turn this button back on within this panel.
        m_GetCoinButton.isEnabled = false;
    }

    //----------------------------------------------------------
    public void OnGetCoinButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        // 広告クリック
        m_AdsenceStatus = AdsenceStatus.Clicked;
        BpAnalyticsManager.Instance.SendInsentiveClick(true);
        // The buttons are not locked before this status change.
        GameManager.Instance.SetStatus( GameManager.GameStatus.GetCoin, false );
    }

    //----------------------------------------------------------
    public void OnGetGachaButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        // ガチャに進む
        GameManager.Instance.SetStatus( GameManager.GameStatus.GetGacha, false );
    }

    //----------------------------------------------------------
    public void OnGetGiftButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        // Buttons are locked before leaving so no second click lands meanwhile; OnEnable unlocks
        // them on return.
        EnableButton( false );
        // ギフトに進む
        GameManager.Instance.SetStatus( GameManager.GameStatus.GetGift, false );
    }

    //----------------------------------------------------------
    public void OnSettingButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        if( m_CallbackStatus != null ) {
        }
    }

    //----------------------------------------------------------
    public void OnShareButton_Click()
    {
        // Captures a screenshot for sharing, tagged with the GameOver status and no social
        // callback.
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        // シェアする
        GameManager.Instance.ShareScreenShot(
            GameManager.GameStatus.GameOver, (ScreenShotCamera.StartSocialConnecter)null );
    }

    //----------------------------------------------------------
    public void OnAchievementButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        EnableButton( false );
        // 実績を見に行く
        GameManager.Instance.SetStatus( GameManager.GameStatus.Achievement, false ); 
        // Init reloads m_Mode from PlayCounterManager, so this only affects a Setup call made
        // without Init.
        m_Mode = PlayCounterManager.PlayMode.NormalPlay;
    }

    //----------------------------------------------------------
    public virtual void OnRetryButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        // Only an offer that was shown and not taken is reported; Clicked and Hidden send nothing.
        if( m_AdsenceStatus == AdsenceStatus.Show ) {
            BpAnalyticsManager.Instance.SendInsentiveClick(false);
        }
        GameManager.Instance.SetStatus( GameManager.GameStatus.Title, false );
    }
    
    //----------------------------------------------------------
    public void OnRankingButton_Click()
    {
        GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
        SocialRankingManager.ShowLeaderboradUI();
    }
    
    //----------------------------------------------------------
    private enum AdsenceStatus
    {
        /// <summary>
        /// No coin offer on this result.
        /// </summary>
        Hidden,
        /// <summary>
        /// Coin offer shown and not yet taken.
        /// </summary>
        Show,
        /// <summary>
        /// Coin offer taken.
        /// </summary>
        Clicked,
    }
}
