/*
 * Runs a timed gift screen. On enable it resets its coin displays and camera, shows the player's
 * current coin totals, picks the gift amount and starts _PlayGiftSound. That coroutine plays the
 * title and treasure animations, credits the gift to StatusManager, saves GameData and lays out
 * the coin labels. When an animation reports back through FinishAnime, _ShowGetCoins passes the
 * coins to the coin panel and a countdown to the next gift begins, which Update refreshes and
 * which reruns OnEnable when it reaches zero.
 */
using UnityEngine;
using System.Collections;

public class GiftPanel : MonoBehaviour
{
	[SerializeField]
	private UIButton m_ResultBackButton;

	[SerializeField]
	private UILabel m_MessageLabel;

	[SerializeField]
	private GiftTreasureBehaviour m_TreasureBehaviour;

	[SerializeField]
	private GiftCoinManager m_GiftCoinManager;

	[SerializeField]
	private GiftCoinManager m_NotMoveGiftCoinManager;

	[SerializeField]
	private GameObject m_GoldCoin;

	[SerializeField]
	private GameObject m_SilverCoin;

	[SerializeField]
	private GameObject m_CopperCoin;

	[SerializeField]
	private Camera m_SubMapCamera;

	[SerializeField]
	private Camera m_GiftCamera;

	[SerializeField]
	private GameOverCoinPanel m_CoinPanel;

	[SerializeField]
	private GameObject m_GiftOverlayObject;

	[SerializeField]
	private Animator m_TitleAnim;

	[SerializeField]
	private GameObject m_LockCollider;

	/// <summary>
	/// NumberLabel children that GetLabel finds under the gold and silver coin objects.
	/// </summary>
	private NumberLabel m_GoldNumberLabel;
	private NumberLabel m_SilverNumberLabel;

	private Vector3 m_ClickGiftBoxPos;

	/// <summary>
	/// Gift amounts chosen by GetCoinSetting and credited in _PlayGiftSound.
	/// </summary>
	private int m_iGoldCoinCount;
	private int m_iSilverCoinCount;
	private int m_iBronzeCoinCount;

	/// <summary>
	/// Last countdown shown, so the label is rebuilt only when minutes or seconds change.
	/// </summary>
	private int m_Minutes;
	private int m_Second;

	public void OnEnable()
	{
		//Animatorをセットするのは処理が重いので、表示/非表示だけで制御
		m_GiftOverlayObject.SetActive( true );
		m_GiftCoinManager.Init();
		m_NotMoveGiftCoinManager.Init();

		m_ResultBackButton.gameObject.SetActive( false );
		m_MessageLabel.gameObject.SetActive( false );

		if( m_GoldCoin != null )
		{
			m_GoldCoin.gameObject.SetActive( false );
			// For copper, GetLabel matches neither branch, so no label is kept for it.
			GetLabel( m_GoldCoin.transform, Coin.Type.Gold );
		}

		if( m_SilverCoin != null )
		{
			m_SilverCoin.gameObject.SetActive( false );
			GetLabel( m_SilverCoin.transform, Coin.Type.Silver);
		}

		if( m_CopperCoin != null )
		{
			m_CopperCoin.gameObject.SetActive( false );
			GetLabel( m_CopperCoin.transform, Coin.Type.Copper);
		}

		if( m_SubMapCamera != null )
		{
			m_SubMapCamera.gameObject.SetActive( true );
		}

		//獲得コインのbatchをセット
		m_CoinPanel.StopCoin( );
		// Totals read before _PlayGiftSound adds the gift, so the panel starts from the old
		// amounts.
		int iGold = StatusManager.Instance.GoldCoinsCount;
		int iSilver = StatusManager.Instance.SilverCoinsCount;
		int iCopper = StatusManager.Instance.CopperCoinsCount;


		m_CoinPanel.SetupCoins( iGold, iSilver, iCopper );

		GetCoinSetting();

		// Hidden here; _PlayGiftSound turns it back on after a third of a second.
		m_TitleAnim.gameObject.SetActive( false );
		StartGiftAnimation();

		// Removes the input block that OnClickButton sets up.
		if( m_LockCollider.activeSelf ) m_LockCollider.SetActive( false );
	}

	void OnDisable()
	{
		if( m_SubMapCamera != null )
		{
			m_SubMapCamera.gameObject.SetActive( false );
		}

		m_GiftOverlayObject.SetActive( false );
	}

	private void GetLabel( Transform tr , Coin.Type type )
	{
		if( tr != null )
		{
			// Takes the first direct child that has a NumberLabel and stops; deeper descendants
			// are not searched.
			for( int i = 0 ; i < tr.childCount ; i++ )
			{
				Transform chtr = tr.GetChild( i );
				NumberLabel numLabel = chtr.GetComponent<NumberLabel>();
				if( numLabel != null )
				{
					if( type == Coin.Type.Gold )
					{
						m_GoldNumberLabel = numLabel;
					}
					else if( type == Coin.Type.Silver )
					{
						m_SilverNumberLabel = numLabel;
					}

					break;
				}
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Debug-build keys: 7 replays the gift with 100 gold, 6 with 100 silver.
		if( Debug.isDebugBuild && Input.GetKeyDown( KeyCode.Alpha7 ) )
		{
			m_TreasureBehaviour.OnEnable();
			m_iGoldCoinCount = 100;
			m_iSilverCoinCount = 0;

			m_GiftCoinManager.InitShowCoin( Coin.Type.Gold );
			m_NotMoveGiftCoinManager.InitShowCoin( Coin.Type.Gold );
			StartGiftAnimation();
		}
		else if( Debug.isDebugBuild && Input.GetKeyDown( KeyCode.Alpha6 ) )
		{
			m_TreasureBehaviour.OnEnable();
			m_iGoldCoinCount = 0;
			m_iSilverCoinCount = 100;

			m_GiftCoinManager.InitShowCoin( Coin.Type.Silver );
			m_NotMoveGiftCoinManager.InitShowCoin( Coin.Type.Silver );
			StartGiftAnimation();
		}

		// The countdown runs only while the message label is visible, which FinishAnime turns on.
		if( m_MessageLabel.gameObject.activeSelf )
		{
			System.TimeSpan timeSpan = StatusManager.Instance.GetNextGiftTime();
			// TotalMinutes keeps minutes past the hour, so 1h05m30s shows as "65:30".
			int Minutes = ( int )timeSpan.TotalMinutes;
			int Seconds = timeSpan.Seconds;

			if( m_Minutes != Minutes || m_Second != Seconds )
			{
				m_Minutes = Minutes;
				m_Second = Seconds;
				m_MessageLabel.text = Minutes.ToString( "00" ) + ":" + Seconds.ToString( "00" );

				// At 00:00 the panel reruns OnEnable, which hides this label and starts a new
				// gift.
				if( Minutes == 0 && Seconds == 0 )
				{
					m_TreasureBehaviour.enabled = false;
					OnEnable();
				}
			}
		}
	}

	private void StartGiftAnimation()
	{
		//エフェクトの再生
		StopCoroutine( "_PlayGiftSound" );
		// Stopping by name first means a repeat call restarts the sequence instead of running two
		// copies.
		StartCoroutine( "_PlayGiftSound" );
	}

	public bool CanBackPanel()
	{
		//戻れる状態か
		return m_ResultBackButton.gameObject.activeSelf;
	}

	/// <summary>
	/// Returns to the title, puts the treasure back to its still look and turns on the lock
	/// collider to block further input.
	/// </summary>
	public void OnClickButton( UIButton button )
	{
		GameManager.Instance.ResetCoins();
		GameManager.Instance.SetStatus( GameManager.GameStatus.Title, false);

		if( m_TreasureBehaviour != null )
		{
			m_TreasureBehaviour.StopAnime();
		}

		if( !m_LockCollider.activeSelf )
		{
			m_LockCollider.SetActive( true );
		}
	}

	public void GetCoinSetting()
	{
		int copper = 0, silver = 0, gold = 0;
		// Next(100) gives 0 to 99; rand%5 == 2 holds for 20 of them, so gold comes one time in
		// five, e.g. 37 gives gold and 38 silver.
		int rand = GameManager.Random.Next( 100 );
		if( StatusManager.Instance != null )
		{
			// In Tutorial4 mode the gift is a fixed 200 silver.
			if( StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial4 )
			{
				m_iGoldCoinCount = 0;
				m_iSilverCoinCount = 200;
			}
			else
			{
				if( rand%5 == 2 )
				{
					m_iGoldCoinCount = 100;
					m_iSilverCoinCount = 0;
				}
				else
				{
					m_iGoldCoinCount = 0;
					m_iSilverCoinCount = 100;
				}
			}
		}
		else
		{
			if( rand%5 == 2 )
			{
				m_iGoldCoinCount = 100;
				m_iSilverCoinCount = 0;
			}
			else
			{
				m_iGoldCoinCount = 0;
				m_iSilverCoinCount = 100;
			}
		}

		// Both coin managers are set to show the chosen coin type.
		if( m_iGoldCoinCount > 0 )
		{
			m_GiftCoinManager.InitShowCoin( Coin.Type.Gold );
			m_NotMoveGiftCoinManager.InitShowCoin( Coin.Type.Gold );
		}
		else
		{
			m_GiftCoinManager.InitShowCoin( Coin.Type.Silver );
			m_NotMoveGiftCoinManager.InitShowCoin( Coin.Type.Silver );
		}
	}

	private void ShowCoinLabel( int copper , int silver  , int gold )
	{
		int CoinCount = 0;
		string numMessage = "";
		if( silver > 0 )
		{
			numMessage = silver + "";
			if( m_SilverNumberLabel != null )
			{
				if( m_SilverNumberLabel.Number != silver ) m_SilverNumberLabel.Number = silver;
			}
			
			if( m_SilverCoin != null )
			{
				m_SilverCoin.SetActive( true );
			}

			CoinCount++;
		}
		else
		{
			if( m_SilverCoin != null )
			{
				m_SilverCoin.SetActive( false );
			}
		}

		if( gold > 0 )
		{
			numMessage = gold + "";
			if( m_GoldNumberLabel != null )
			{
				if( m_GoldNumberLabel.Number != gold ) m_GoldNumberLabel.Number = gold;
			}
			
			if( m_GoldCoin != null )
			{
				m_GoldCoin.SetActive( true );
			}

			CoinCount++;
		}
		else
		{
			if( m_GoldCoin != null )
			{
				m_GoldCoin.SetActive( false );
			}
		}

		// The gap grows as fewer coins show: silver and gold together give 0, one of them 25,
		// neither 50.
		int space = 25 * (3-1-CoinCount);
		int showCount = 0;
		// Slots go copper, silver, gold; copper is placed whenever its object exists, silver and
		// gold only when active.
		for( int j = 0 ; j < 3 ; j++ )
		{
			Transform tr = null;
			if( j == 0 )
			{
				if( m_CopperCoin != null )
				{
					tr = m_CopperCoin.transform;
				}
			}
			else if( j == 1 )
			{
				if( m_SilverCoin != null && m_SilverCoin.activeSelf )
				{
					tr = m_SilverCoin.transform;
				}
			}
			else if( j == 2 )
			{
				if( m_GoldCoin != null && m_GoldCoin.activeSelf )
				{
					tr = m_GoldCoin.transform;
				}
			}

			if( tr != null )
			{
				// Each placed coin sits 50 + space above the last; with copper and silver, copper
				// gets -90+50+25 = -15 and silver -90+100+50 = 60.
				float y = -90 + 50 * ( showCount + 1 ) + space * ( showCount + 1 );
				tr.transform.localPosition = new Vector3( 0f , y , tr.transform.localPosition.z );

				showCount++;
			}
		}
	}

	/// <summary>
	/// Each call restarts _ShowGetCoins and the title's "GiftWait", but only the "Take 001" state
	/// starts the countdown and shows the back button.
	/// </summary>
	public void FinishAnime( AnimatorStateInfo stateInfo )
	{
		StopCoroutine( "_ShowGetCoins" );
		StartCoroutine( "_ShowGetCoins" );
		m_TitleAnim.Play( "GiftWait" );

		if( stateInfo.IsName( "Take 001" ) )
		{
			m_MessageLabel.gameObject.SetActive( true );
			// First text takes LimitGiftTime modulo 60 as minutes, e.g. 90 shows "30:00"; Update
			// then writes the real remaining time.
			m_MessageLabel.text = ( StatusManager.Instance.LimitGiftTime % 60 ).ToString( "00" ) + ":00";
			StatusManager.Instance.LastGiftTime = System.DateTime.Now;
			m_ResultBackButton.gameObject.SetActive( true );
		}
	}

	private IEnumerator _PlayGiftSound()
	{
		// Re-enables the treasure, which Update turns off when the countdown ends.
		if( !m_TreasureBehaviour.enabled ) m_TreasureBehaviour.enabled = true;

		yield return new WaitForSeconds( 0.33333333f );

		m_TitleAnim.gameObject.SetActive( true );
		yield return null;

		m_TitleAnim.Play( "GiftScaleAction" );

		yield return new WaitForSeconds( 0.733333333f );

		if( m_TreasureBehaviour != null )
		{
			m_TreasureBehaviour.ShowAnime();
		}

		// Coin objects are hidden during the opening; ShowCoinLabel turns on those with a non-zero
		// amount.
		if( m_GoldCoin != null && m_GoldCoin.activeSelf ) m_GoldCoin.SetActive( false );
		if( m_SilverCoin != null && m_SilverCoin.activeSelf ) m_SilverCoin.SetActive( false );
		if( m_CopperCoin != null && m_CopperCoin.activeSelf ) m_CopperCoin.SetActive( false );

		yield return new WaitForSeconds( 0.8333333333333333f );

		GameManager.Instance.AudioSEManager.Coins.Play();
		GameManager.Instance.AudioSEManager.BoxLidOpen.Play();

		yield return new WaitForSeconds( 0.033333333333333f );
		// The gift is credited and saved here, before the coins are shown to the player.
		StatusManager.Instance.AddCoin( m_iGoldCoinCount , Coin.Type.Gold , false );
		StatusManager.Instance.AddCoin( m_iSilverCoinCount , Coin.Type.Silver , false );
		StatusManager.Instance.AddCoin( m_iBronzeCoinCount ,  Coin.Type.Copper , false );
		SingletonMonoBehaviour< GameData >.Instance.Save( );

		// Argument order is copper, silver, gold, matching ShowCoinLabel's parameters.
		ShowCoinLabel( m_iBronzeCoinCount , m_iSilverCoinCount , m_iGoldCoinCount );

		yield return null;
	}

	private IEnumerator _ShowGetCoins()
	{
		yield return new WaitForSeconds( 0.5f );

		// The coin objects' world positions become the start points of the panel's coin movement.
		if( m_GoldCoin != null ) m_CoinPanel.SetStartPosition( Coin.Type.Gold , m_GoldCoin.transform.position );
		if( m_SilverCoin != null ) m_CoinPanel.SetStartPosition( Coin.Type.Silver , m_SilverCoin.transform.position );
		if( m_CopperCoin != null ) m_CoinPanel.SetStartPosition( Coin.Type.Copper , m_CopperCoin.transform.position );

		m_CoinPanel.AddCoin( m_iGoldCoinCount , m_iSilverCoinCount , m_iBronzeCoinCount , false );

		yield return null;
	}

	public void ShowGameObject( GameObject gm , bool active )
	{
		if( gm != null )
		{
			if( gm.activeSelf != active ) gm.SetActive( active );
		}
	}
}
