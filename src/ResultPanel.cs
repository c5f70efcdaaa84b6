/*
 * Drives the main result screen after a run. Reset picks one of the m_InkoObjects by the coins
 * gained and decides which reward button to offer. It bases that choice on the tutorial mode, or
 * else on a cycle through the result panel types stored in StatusManager, and then calls Setup.
 * Setup refreshes the three coin fields, the button states and the achievement badge, and is also
 * called on its own when returning from other screens. AddCoin animates the gained coins and moves
 * them into the saved totals. The click handlers hand control to GameManager by changing the game
 * status; several of them first hide the active m_InkoObjects entry, which Setup shows again.
 */
using UnityEngine;

public class ResultPanel : MonoBehaviour
{
	[SerializeField]
    private ResultPanelManager m_Manager;

    [SerializeField]
    private UILabel m_ScoreLabel;
    [SerializeField]
    private UILabel m_HightScoreLabel;

    [SerializeField]
    private UIButton m_GetCoinButton  = null;
    [SerializeField]
    private UIButton m_GetGiftButton  = null;
    [SerializeField]
    private UISprite m_GiftLockIcon   = null;
    [SerializeField]
    private UISprite m_GiftOpenIcon   = null;
    [SerializeField]
    private UIButton m_GetGachaButton = null;
    [SerializeField]
    private UIButton m_RestartButton;

    [SerializeField]
    private ResultCoinField m_SilverCoinField = null;
    [SerializeField]
    private ResultCoinField m_GoldCoinField = null;
    [SerializeField]
    private ResultCoinField m_WadCoinField = null;

    [SerializeField]
    private UILabel m_BatchLabel = null;
    [SerializeField]
    private UISprite m_BatchBG   = null;

    [SerializeField]
    private UILabel m_TimeLabel = null;

    /// <summary>
    /// Reset uses index 2 when gold was gained, 1 when silver was, and 0 otherwise; only one entry
    /// is active at a time.
    /// </summary>
    [SerializeField]
    private GameObject[] m_InkoObjects;
    /// <summary>
    /// Extra buttons toggled together with the fixed ones by EnableButton.
    /// </summary>
    [SerializeField]
    private UIButton[] m_Buttons;

    /// <summary>
    /// The entry chosen by the last Reset; some click handlers hide it and Setup shows it again.
    /// </summary>
    private GameObject m_ActiveInko;

    /// <summary>
    /// Play mode captured in Reset; OnAchievementButton_Click switches it to NormalPlay so the next
    /// Setup enables the restart button.
    /// </summary>
    private PlayCounterManager.PlayMode m_Mode;

    /// <summary>
    /// State of the incentive coin offer: Hidden when it is not offered, Show when it is offered,
    /// Clicked once taken; OnRetryButton_Click reads it to report a declined offer.
    /// </summary>
    enum AdsenceStatus
    {
        Hidden,
        Show,
        Clicked,
    }
    private AdsenceStatus m_AdsenceStatus;

	/// <summary>
	/// Runs each time the panel is activated, including when ResultPanelManager switches back to
	/// it, so the scores and button states are refreshed every time; it does nothing if GameManager
	/// has no instance.
	/// </summary>
	public void OnEnable()
    {
        if (GameManager.Instance == null)
        {
            return;
        }

        // F0 rounds to a whole number, so a score of 123.6 shows as 124m.
        m_ScoreLabel.text = GameManager.Instance.PlayScore.ToString("F0") + "m";
        m_HightScoreLabel.text = GameManager.Instance.HeightRecord.ToString("F0") + "m";

        if(m_ActiveInko != null)
        {
            Animator animator = m_ActiveInko.GetComponent<Animator>();
            if(animator != null)
            {
                // Sets the IsWait flag on the shown object's animator again each time the panel is
                // enabled.
                animator.SetBool("IsWait", true);
            }
        }

        EnableButton(true);
    }

	/// <summary>
	/// Returns Normal on every path; ResultPanelManager.SetUp passes the result straight to
	/// SetStatus. The offer starts as Hidden and only the incentive branches set Show.
	/// </summary>
	public ResultPanelManager.ResultStatus Reset()
    {
        m_AdsenceStatus = AdsenceStatus.Hidden;

        var ret = ResultPanelManager.ResultStatus.Normal;

        var lastShowPanel = StatusManager.Instance.LastResultPanelType;
        var counterManager = StatusManager.Instance.PlayCounterManager;
        m_Mode = counterManager.Mode;

        Animator inkoAnimator = null;
        // Gold takes priority over silver: a run with 1 gold and 5 silver picks index 2.
        int inkoIndex = -1;
        if (GameManager.Instance.GoldCoinsCount > 0)
        {
            inkoIndex = 2;
        }
        else if (GameManager.Instance.SilverCoinsCount > 0)
        {
            inkoIndex = 1;
        }
        else
        {
            inkoIndex = 0;
        }
        // Only the chosen index stays active; if the array has fewer entries than the index, none
        // is chosen and m_ActiveInko keeps its previous value.
        for (int i = 0; i < m_InkoObjects.Length; i++)
        {
            if(i == inkoIndex)
            {
                if (!m_InkoObjects[i].activeSelf)
                {
                    m_InkoObjects[i].SetActive(true);
                }
                inkoAnimator = m_InkoObjects[i].GetComponent<Animator>();
                m_ActiveInko = m_InkoObjects[i];
            }
            else if (m_InkoObjects[i].activeSelf)
            {
                m_InkoObjects[i].SetActive(false);
            }
        }

        if(inkoAnimator != null)
        {
            inkoAnimator.SetBool("IsWait", true);
        }

        // Tutorial modes override the rotation: each fixes which reward buttons show and whether
        // restart is allowed, and all but Tutorial3 and Tutorial4 call UnlockTutorial for the
        // mode.
        if (m_Mode == PlayCounterManager.PlayMode.Tutorial1)
        {
            m_GetGachaButton.gameObject.SetActive(false);
            m_GetCoinButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(false);
            m_RestartButton.isEnabled = true;

            StatusManager.Instance.PlayCounterManager.UnlockTutorial(m_Mode);
        }
        else if (m_Mode == PlayCounterManager.PlayMode.Tutorial2)
        {
            m_GetGachaButton.gameObject.SetActive(false);
            m_GetCoinButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(false);
            m_RestartButton.isEnabled = true;

            StatusManager.Instance.PlayCounterManager.UnlockTutorial(m_Mode);
        }
        else if (m_Mode == PlayCounterManager.PlayMode.Tutorial3)
        {
            // Offers the gift with its closed icon and keeps restart disabled; LockGiftButton
            // skips its lock in this mode, so the gift stays claimable.
            m_GetGachaButton.gameObject.SetActive(false);
            m_GetCoinButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(true);
            m_GiftLockIcon.gameObject.SetActive(true);
            m_GiftOpenIcon.gameObject.SetActive(false);
            m_TimeLabel.gameObject.SetActive(false);

            m_GetGiftButton.isEnabled = true;
            m_RestartButton.isEnabled = false;
        }
        else if (m_Mode == PlayCounterManager.PlayMode.Tutorial4)
        {
            // Shows only the gacha button, with restart disabled.
            m_GetGachaButton.gameObject.SetActive(true);
            m_GetCoinButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(false);
            m_RestartButton.isEnabled = false;
        }
        else if (m_Mode == PlayCounterManager.PlayMode.Tutorial5)
        {
            m_GetGachaButton.gameObject.SetActive(false);
            m_GetCoinButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(false);
            m_RestartButton.isEnabled = false;

            StatusManager.Instance.PlayCounterManager.UnlockTutorial(m_Mode);
            // The badge is refreshed here and again when Setup runs below.
            _ShowBatch(true);
        }
        else if (lastShowPanel == StatusManager.ResultPanelType.None)
        {
            // With no panel type recorded yet, the first result offers the incentive coin button
            // and records Incentive as the last type.
            m_GetCoinButton.gameObject.SetActive(true);
            m_GetCoinButton.isEnabled = true;
            m_GetGachaButton.gameObject.SetActive(false);
            m_GetGiftButton.gameObject.SetActive(false);

            StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Incentive;
            m_AdsenceStatus = AdsenceStatus.Show;
        }
        else
        {
            // Picks the type after the last one: (last + i) mod 3, plus 1, lands in 1..3 and, for
            // i = 0, gives the value after last, wrapping 3 to 1. Each matching branch records its
            // type and breaks, so later iterations run only if the computed value matches none of
            // the three types.
            for (int i = 0; i < 3; i++)
            {
                int index = (int)lastShowPanel + i;
                index = (index % 3) + 1;
                var type = (StatusManager.ResultPanelType)index;

                if (type == StatusManager.ResultPanelType.Incentive)
                {
                    m_GetCoinButton.gameObject.SetActive(true);
                    m_GetCoinButton.isEnabled = true;
                    m_GetGachaButton.gameObject.SetActive(false);
                    m_GetGiftButton.gameObject.SetActive(false);
                    m_TimeLabel.gameObject.SetActive(false);

                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Incentive;
                    m_AdsenceStatus = AdsenceStatus.Show;
                    break;
                }
				else if (type == StatusManager.ResultPanelType.Gift)
				{
					m_GetGiftButton.gameObject.SetActive(true);
                    m_GetGachaButton.gameObject.SetActive(false);
                    m_GetCoinButton.gameObject.SetActive(false);
                    m_GiftOpenIcon.gameObject.SetActive(false);
                    m_TimeLabel.gameObject.SetActive(false);

                    m_GetGiftButton.isEnabled = true;
                    m_GiftLockIcon.gameObject.SetActive(true);

                    // If the gift is not ready, this disables the button, swaps the icons and
                    // shows the countdown.
                    LockGiftButton();

                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Gift;
                    m_AdsenceStatus = AdsenceStatus.Hidden;
                    break;
				}
                else if (type == StatusManager.ResultPanelType.Gacha)
                {
                    m_GetGachaButton.gameObject.SetActive(true);
                    m_GetGiftButton.gameObject.SetActive(false);
                    m_GetCoinButton.gameObject.SetActive(false);
                    m_TimeLabel.gameObject.SetActive(false);

                    StatusManager.Instance.LastResultPanelType = StatusManager.ResultPanelType.Gacha;
                    m_AdsenceStatus = AdsenceStatus.Hidden;
                    break;
                }
            }
        }

        Setup();

        return ret;
    }

    /// <summary>
    /// Used by ResultPanelManager after returning from the GetCoin status, to disable the button
    /// the player used.
    /// </summary>
    public void LockGetCoinButton()
    {
        m_GetCoinButton.isEnabled = false;
    }

    /// <summary>
    /// Locks the gift only outside Tutorial3 and while GetNextGiftTime is non-zero; otherwise it
    /// changes nothing. It also enables restart so the player can leave while waiting.
    /// </summary>
    public void LockGiftButton()
    {
        if (StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial3 &&
            StatusManager.Instance.GetNextGiftTime() != System.TimeSpan.Zero)
        {
            m_GetGiftButton.isEnabled = false;
            m_TimeLabel.gameObject.SetActive(true);
            m_GiftLockIcon.gameObject.SetActive(false);
            m_GiftOpenIcon.gameObject.SetActive(true);

            var span = StatusManager.Instance.GetNextGiftTime();
            // Hours is only the hour component, so 1:05:09 shows as 01:05:09 and 4 minutes 7
            // seconds as 04:07; whole days are not shown.
            if (span.Hours > 0)
            {
                m_TimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}",
                    span.Hours, span.Minutes, span.Seconds);
            }
            else
            {
                m_TimeLabel.text = string.Format("{0:00}:{1:00}",
                    span.Minutes, span.Seconds);
            }

            m_RestartButton.isEnabled = true;
        }
    }

    /// <summary>
    /// Refreshes what can change without a new run; called at the end of Reset and directly by
    /// ResultPanelManager.SetUp when returning from the gift, coin or other screens.
    /// </summary>
    public void Setup()
    {
        if (m_SilverCoinField != null)
        {
            m_SilverCoinField.UpdateCoins();
        }
        if (m_GoldCoinField != null)
        {
            m_GoldCoinField.UpdateCoins();
        }
        if (m_WadCoinField != null)
        {
            m_WadCoinField.UpdateCoins();
        }

        // EnableButton sets the components' enabled flag, which is separate from the isEnabled
        // states chosen in Reset and leaves them as they are.
        EnableButton(true);

        // Restart is forced on only in NormalPlay; tutorial modes keep what Reset chose.
        if (m_Mode == PlayCounterManager.PlayMode.NormalPlay)
        {
            m_RestartButton.isEnabled = true;
        }

        // Shows again the object hidden by the achievement, gift or retry handlers, and sets its
        // animator back to waiting.
        if(m_ActiveInko != null && !m_ActiveInko.activeSelf)
        {
            m_ActiveInko.SetActive(true);
            Animator inkoAnimator = m_ActiveInko.GetComponent<Animator>();
            if (inkoAnimator != null)
            {
                inkoAnimator.SetBool("IsWait", true);
            }
        }

        _ShowBatch(true);
    }

	void Start()
    {
    }
	
	void Update()
    {
    }

	public void OnSettingButton_Click()
    {
        m_Manager.SetStatus(ResultPanelManager.ResultStatus.Option);
    }

	public void OnShareButton_Click()
    {
        GameManager.Instance.ShareScreenShot(GameManager.GameStatus.GameOver, (ScreenShotCamera.StartSocialConnecter)null);
    }

	/// <summary>
	/// Hides the shown object and disables the buttons before switching GameManager to Achievement;
	/// m_Mode becomes NormalPlay so the next Setup enables the restart button.
	/// </summary>
	public void OnAchievementButton_Click()
    {
        if(m_ActiveInko != null && m_ActiveInko.activeSelf)
        {
            m_ActiveInko.SetActive(false);
        }

        EnableButton(false);

        GameManager.Instance.SetStatus(GameManager.GameStatus.Achievement, false);

        m_Mode = PlayCounterManager.PlayMode.NormalPlay;
    }

	public virtual void OnRetryButton_Click()
    {
        if (m_ActiveInko != null && m_ActiveInko.activeSelf)
        {
            m_ActiveInko.SetActive(false);
        }

        // Show means the coin offer was made and not clicked, since OnGetCoinButton_Click moves it
        // to Clicked; leaving by retry reports it as declined.
        if (m_AdsenceStatus == AdsenceStatus.Show)
        {
            BpAnalyticsManager.Instance.SendInsentiveClick(false);
        }

        GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
    }

	public void OnRankingButton_Click()
    {
        SocialRankingManager.ShowLeaderboradUI();
    }

	public void OnGetCoinButton_Click()
    {
        // Marked Clicked first, so a later retry does not also report a decline.
        m_AdsenceStatus = AdsenceStatus.Clicked;

        BpAnalyticsManager.Instance.SendInsentiveClick(true);

        GameManager.Instance.SetStatus(GameManager.GameStatus.GetCoin, false);
    }

	public void OnGetGachaButton_Click()
    {
        GameManager.Instance.SetStatus(GameManager.GameStatus.GetGacha, false);
    }

	public void OnGetGiftButton_Click()
    {
        if (m_ActiveInko != null && m_ActiveInko.activeSelf)
        {
            m_ActiveInko.SetActive(false);
        }

        // The buttons stay disabled until Setup or OnEnable enables them again.
        EnableButton(false);

        GameManager.Instance.SetStatus(GameManager.GameStatus.GetGift, false);
    }

    /// <summary>
    /// Toggles the gacha, coin, gift and restart buttons plus each entry of m_Buttons.
    /// </summary>
    public void EnableButton(bool enable)
    {
	    m_GetGachaButton.enabled = enable;
	    m_GetCoinButton.enabled = enable;
	    m_GetGiftButton.enabled = enable;
	    m_RestartButton.enabled = enable;

        for(int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].enabled = enable;
        }
    }

	/// <summary>
	/// Order matters: the coin fields read the saved totals and this run's gains before
	/// StatusManager.AddCoin moves the gains into the totals and ResetCoins zeroes them. Done the
	/// other way, the fields would count up from the new totals with nothing to add.
	/// </summary>
	public void AddCoin()
    {
        if (m_SilverCoinField != null)
        {
            m_SilverCoinField.StartAddCoinAnim();
        }
        if (m_GoldCoinField != null)
        {
            m_GoldCoinField.StartAddCoinAnim();
        }
        if (m_WadCoinField != null)
        {
            m_WadCoinField.StartAddCoinAnim();
        }
        int goldCount = GameManager.Instance.GoldCoinsCount;
        int silverCount = GameManager.Instance.SilverCoinsCount;
        int copperCount = GameManager.Instance.CopperCoinsCount;
        StatusManager.Instance.AddCoin(goldCount, Coin.Type.Gold, false);
        StatusManager.Instance.AddCoin(silverCount, Coin.Type.Silver, false);
        StatusManager.Instance.AddCoin(copperCount, Coin.Type.Copper, false);

        GameManager.Instance.ResetCoins();
    }

    /// <summary>
    /// Shows the number of unlocked achievements as a badge, doing nothing if StatusManager or its
    /// AchievementManager is missing. With objectShow false, the text and width are updated without
    /// activating the badge, but a zero count hides it either way.
    /// </summary>
    private void _ShowBatch(bool objectShow)
    {
        if(StatusManager.Instance != null && StatusManager.Instance.AchievementManager != null)
        {
            StatusManager.Instance.AchievementManager.UpdateAchievement();
            int count = StatusManager.Instance.AchievementManager.GetUnlockDataCount();
            if (count > 0)
            {
                string text = count + string.Empty;
                if(m_BatchLabel.text != text)
                {
                    m_BatchLabel.text = text;
                }

                // The background widens with the digit count: 7 gives width 20, 42 gives 30 and
                // 150 gives 35.
                if (count >= 100)
                {
                    m_BatchBG.width = 35;
                }
                else if (count >= 10)
                {
                    m_BatchBG.width = 30;
                }
                else
                {
                    m_BatchBG.width = 20;
                }

                if (objectShow)
                {
                    m_BatchLabel.gameObject.SetActive(true);
                    m_BatchBG.gameObject.SetActive(true);
                }
            }
            else
            {
                m_BatchLabel.gameObject.SetActive(false);
                m_BatchBG.gameObject.SetActive(false);
            }
        }
    }
}
