/*
 * Drives the achievement screen. OnEnable resets the coin panel to the StatusManager coin totals
 * and writes the unlocked-over-total label. It also shows or hides the three debug coin buttons
 * according to IsShowCoinButton, turns the sub-map camera on and hides the lock collider;
 * OnDisable turns the camera off. Clicking a list cell plays a sound, grants that achievement's
 * reward and animates the reward coins from the click position. The back button returns to
 * LastStatus and shows the lock collider again.
 */
using UnityEngine;

public class AchievementPanel : MonoBehaviour 
{
    #region UnityDelegateFunc

	void OnEnable() 
    {
        string path = string.Empty;

        // Without a StatusManager instance, only the lock collider step below runs.
        if (StatusManager.Instance != null)
        {
            m_CoinPanel.StopCoin();
            int goldCoinCount = StatusManager.Instance.GoldCoinsCount;
            int silverCoinCount = StatusManager.Instance.SilverCoinsCount;
            int copperCoinCount = StatusManager.Instance.CopperCoinsCount;
            m_CoinPanel.ResetPosition(0, goldCoinCount, silverCoinCount, copperCoinCount);

            AchievementManager manager = StatusManager.Instance.AchievementManager;
            // The numerator counts Unlock and Finish entries over all data, while the denominator
            // follows the manager's mode through GetDataNum.
            var allCount = manager.GetDataNum();
            var unlockCount = manager.GetAllUnlockDataCount();

            var text = LocalizedManager.Instance.GetLocalizedValue("A_UnlockCount", "実績解除した数");
            m_UnlockCountLabel.text = text + "： " + unlockCount + "/" + allCount; 

            if (StatusManager.Instance.IsShowCoinButton)
            {
                if (m_DebugSilverAddButton != null)
                {
                    m_DebugSilverAddButton.gameObject.SetActive(true);
                }
                if (m_DebugGoldAddButton != null)
                {
                    m_DebugGoldAddButton.gameObject.SetActive(true);
                }
                if (m_DebugReaAddButton != null)
                {
                    m_DebugReaAddButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (m_DebugSilverAddButton != null)
                {
                    m_DebugSilverAddButton.gameObject.SetActive(false);
                }
                if (m_DebugGoldAddButton != null)
                {
                    m_DebugGoldAddButton.gameObject.SetActive(false);
                }
                if (m_DebugReaAddButton != null)
                {
                    m_DebugReaAddButton.gameObject.SetActive(false);
                }
            }

            if (m_SubMapCamera != null)
            {
                m_SubMapCamera.gameObject.SetActive(true);
            }
        }

        // m_LockCollider stays hidden while the panel is open; BackButton_OnClick shows it again.
        if( m_LockCollider.activeSelf )
        {
            m_LockCollider.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Hides the sub-map camera that OnEnable turned on.
    /// </summary>
    void OnDisable()
    {
        if (m_SubMapCamera != null)
        {
            m_SubMapCamera.gameObject.SetActive(false);
        }
    }

	// Use this for initialization
    void Start () 
    {
        m_CoinPanel.StopCoin();
        int goldCoinCount = StatusManager.Instance.GoldCoinsCount;
        int silverCoinCount = StatusManager.Instance.SilverCoinsCount;
        int copperCoinCount = StatusManager.Instance.CopperCoinsCount;
        m_CoinPanel.ResetPosition(0, goldCoinCount, silverCoinCount, copperCoinCount);

		if (m_AchievementList != null)
		{
			// Cell clicks in the list are routed to Achievement_CellClick.
			m_AchievementList.CallbackSelectCell = Achievement_CellClick;
		}
	}

	// Update is called once per frame
	void Update () 
    {
    }
    #endregion

    #region PublicFunc

	public void Achievement_CellClick(AchievementData data, Vector3 pos)
	{
        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIAchievement).Play();

		AchievementManager manager = StatusManager.Instance.AchievementManager;
		var allCount = manager.GetDataNum();
		var unlockCount = manager.GetAllUnlockDataCount();

		m_UnlockCountLabel.text = LocalizedManager.Instance.GetLocalizedValue("A_UnlockCount", "実績解除した数");
		m_UnlockCountLabel.text += "： " + unlockCount + "/" + allCount; 


        int goldCoinCount = StatusManager.Instance.GoldCoinsCount;
        int silverCoinCount = StatusManager.Instance.SilverCoinsCount;
        int copperCoinCount = StatusManager.Instance.CopperCoinsCount;

        // Coin totals are read before GetReword, so the panel restarts from the amounts held
        // before this reward.
        m_CoinPanel.StopCoin();
        m_CoinPanel.ResetPosition(0, goldCoinCount, silverCoinCount, copperCoinCount);

        // とりあえず獲得させて
        if (data != null) data.GetReword();

        GameManager.Instance.ResetCoins();

        var tempGoldCoinsCount = 0;
        var tempSilverCoinsCount = 0;
        var tempCopperCoinsCount = 0;


        if (data != null)
        {
            if( data.RewordType == "char" )
            {
                return; //新キャラアンロックは別の演出を行うためそこで演出用のコインを付与する。
            }
            else if (data.RewordType.IndexOf("0") >= 0)
            {
                tempCopperCoinsCount = data.RewordIntValue;
            }
            else if (data.RewordType.IndexOf("1") >= 0)
            {
                tempSilverCoinsCount = data.RewordIntValue;
            }
            else
            {
                tempGoldCoinsCount = data.RewordIntValue;
            }

            // The start point keeps the click's x and y with z fixed at -0.2, as in AddCoinButton.
            pos.z = -0.2f;
            m_CoinPanel.StartPosition = pos;
            m_CoinPanel.AddCoin(tempGoldCoinsCount, tempSilverCoinsCount, tempCopperCoinsCount, true);
        }
	}

	public void BackButton_OnClick()
	{
        // Returns to the status stored through LastStatus.
        GameManager.Instance.SetStatus(this.m_LastStatus, false);
        if( !m_LockCollider.activeSelf )
        {
            m_LockCollider.gameObject.SetActive( true );
        }
	}

	/// <summary>
	/// Debug handler that adds 100 coins and animates them from the pressed button.
	/// m_DebugSilverAddButton adds copper, m_DebugGoldAddButton adds silver, and any other button,
	/// such as m_DebugReaAddButton, adds gold.
	/// </summary>
	public void AddCoinButton(UIButton button)
	{
        int tempGoldCoinsCount = 0;
        int tempSilverCoinsCount = 0;
        int tempCopperCoinsCount = 0;

        if (m_DebugSilverAddButton == button)
        {
            StatusManager.Instance.AddCoin(100, Coin.Type.Copper, false);
            tempCopperCoinsCount = 100;
        }
        else if (m_DebugGoldAddButton == button)
        {
            StatusManager.Instance.AddCoin(100, Coin.Type.Silver, false);
            tempSilverCoinsCount = 100;
        } else
        {
            StatusManager.Instance.AddCoin(100, Coin.Type.Gold, false);
            tempGoldCoinsCount = 100;
        }

        Vector3 pos = button.transform.position;
        pos.z = -0.2f;
        m_CoinPanel.StartPosition = pos;
        m_CoinPanel.AddCoin(tempGoldCoinsCount, tempSilverCoinsCount, tempCopperCoinsCount, true);
	}

    #endregion

    #region PrivateValue

    [SerializeField] private GameOverCoinPanel m_CoinPanel;

	[SerializeField] private UILabel m_UnlockCountLabel;
	[SerializeField] private AchievementList m_AchievementList;

    [SerializeField] private UIButton m_DebugSilverAddButton;
    [SerializeField] private UIButton m_DebugGoldAddButton;
    [SerializeField] private UIButton m_DebugReaAddButton;

    [SerializeField] private Camera m_SubMapCamera;

    [SerializeField] private GameObject m_LockCollider;
	/// <summary>
	/// Status restored by BackButton_OnClick, set through LastStatus.
	/// </summary>
	private GameManager.GameStatus m_LastStatus;
    private float m_fLimitTime = 1f;
    public GameManager.GameStatus LastStatus
    {
        get
        {
            return this.m_LastStatus;
        }

        set
        {
            this.m_LastStatus = value;
        }
    }
	#endregion

    #region Overrides

    #endregion
}
