/*
 * Runs a character-selection screen: a horizontally scrolling, wrapping row of character pages,
 * each bound to a PlayerParam, with buttons to step through characters, select one, buy or unlock
 * it, and level it up with coins. The first activation builds the page list, and later activations
 * refresh the pages, camera, cursor, coin labels and button layout. The selected PlayerParam is
 * the shared state: 3D clicks, the next/back buttons and the centered scroll child all change it
 * through SetPlayerParam, which rebuilds the buttons, gauges and cursor, and _Center then scrolls
 * to its page. The lock collider, the scroll view's enabled flag and m_isClickEnabled are switched
 * off together during level-up, purchase and screen exits, and switched back on when those finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class CharacterSelectPanel : MonoBehaviour
{
	[SerializeField]
	private UIButton m_BackButton;
	[SerializeField]
	private ValrevelButton m_BuyButton;
	[SerializeField]
	private ValrevelButton m_CoinBuyButton;
	[SerializeField]
	private ValrevelButton m_GachaButton;
	[SerializeField]
	private CoinButton m_CoinLevelupButton;
	[SerializeField]
	private ValrevelButton m_LantatroButton;
	[SerializeField]
	private CharacterSelecter m_CharacterSelecter;
	[SerializeField]
	private UIScrollViewPaging m_Paging;
	[SerializeField]
	private Camera m_CharactersCamera;
	[SerializeField]
	private GameObject m_WrapContent;
	[SerializeField]
	private GameObject m_BasePage;
	[SerializeField]
	private UILabel m_CharacterNameLabel;
	[SerializeField]
	private UILabel m_ButtonLabel;
	[SerializeField]
	private GameObject m_BuyButtonIcon;
	[SerializeField]
	private UILabel m_LevelLabel;
	/// <summary>
	/// Taken from m_WrapContent during the first build; while it is null, _Center does nothing.
	/// </summary>
	private UICenterOnChild m_CenterOnChild;
	[SerializeField]
	private UISprite m_ExperiencesGauge;
	[SerializeField]
	private UISprite m_ExperiencesGaugeBG;
	[SerializeField]
	private Animator m_LevelUpAnim;
	[SerializeField]
	private GameObject m_LevelUpLabelAnim;
	[SerializeField]
	private NumberLabel m_GoldNumber;
	[SerializeField]
	private NumberLabel m_SilverNumber;
	[SerializeField]
	private UILabel m_GoldCoin;
	[SerializeField]
	private UILabel m_SilverCoin;
	[SerializeField]
	private UILabel m_BronzeCoin;
	[SerializeField]
	private Camera m_SubMapCamera;
	[SerializeField]
	private RealityBehaviour m_Reality;
	[SerializeField]
	private UIScrollView m_ScrollView;
	[SerializeField]
	private GameObject m_LockCollider;
	[SerializeField]
	private UIButton m_DebugLevelUp;
	[SerializeField]
	private UIButton m_DebugLevelDown;
	[SerializeField]
	private BananaGaugeManager[] m_BananaGauges;
	[SerializeField]
	private GameObject m_TutorialIcon;
	[SerializeField]
	private GameObject m_PanclacistInfo;
	/// <summary>
	/// Character data from the asset. Null means the pages have not been built yet, which is what
	/// the first-build branch of OnEnable checks.
	/// </summary>
	private List<PlayerParam> m_PlayerParams;
	private GameObject m_ActivePage;
	/// <summary>
	/// The selected character. It is compared by reference against each page's Param to find its
	/// page.
	/// </summary>
	private PlayerParam m_ActivePlayerParam;
	private List<CharacterSelectPage> m_Pages;
	/// <summary>
	/// SetCursorPosition treats entry i as the cursor for characters 8*i to 8*i+7.
	/// </summary>
	private List<GameObject> m_Cursors;
	/// <summary>
	/// Gates 3D clicks and the next/back buttons. It is cleared in tutorial mode, during the
	/// level-up animation and while a purchase is running.
	/// </summary>
	private bool m_isClickEnabled;
	/// <summary>
	/// Set by OnEnable so that Update centers the active page once more on the following frame.
	/// </summary>
	private bool m_isFirstMove;
	/// <summary>
	/// True once the pages have been built; every later OnEnable takes the refresh branch instead.
	/// </summary>
	private bool m_isCreate;
	/// <summary>
	/// Set when the player commits to a character (select, coin buy or store purchase) and cleared
	/// on each refresh.
	/// </summary>
	private bool m_isChangeCharacter;
	/// <summary>
	/// True between a press on a character near the active one and its release, unless the pointer
	/// moves more than 3 pixels in between.
	/// </summary>
	private bool m_isClick;
	private Vector3 m_ClickPos;
	private float m_fBufActiveValue;
	private float m_fBufNextValue;
	public bool IsChangeCharacter
	{
		get
		{
			return m_isChangeCharacter;
		}
	}
	/// <summary>
	/// Unity calls OnEnable before Start, so on the first activation this call builds the pages.
	/// Start then calls it again, and that call runs the refresh branch. On later activations only
	/// the refresh branch runs. The button layout at the end is applied on every call.
	/// </summary>
	public void OnEnable()
	{
		// The back, gacha and select handlers lock input before leaving the screen, so input is
		// unlocked again here on return.
		if (m_LockCollider.activeSelf)
		{
			m_LockCollider.SetActive(false);
		}
		if (!m_ScrollView.enabled)
		{
			m_ScrollView.enabled = true;
		}
		m_SubMapCamera.gameObject.SetActive(true);
		if (StoreManager.Instance != null)
		{
			StoreManager.Instance.Refresh();
			PlayCounterManager playCounterManager = StatusManager.Instance.PlayCounterManager;
			PlayCounterManager.PlayMode mode = playCounterManager.Mode;
			// The tutorial icon is shown only in Tutorial6 mode and hidden in every other mode.
			switch (mode)
			{
			case PlayCounterManager.PlayMode.Tutorial6:
				if (!m_TutorialIcon.activeSelf)
				{
					m_TutorialIcon.SetActive(true);
				}
				break;
			default:
				if (m_TutorialIcon.activeSelf)
				{
					m_TutorialIcon.SetActive(false);
				}
				break;
			}
		}
		// Refresh: pages re-read their params, the selection camera and paging are reset, and the
		// cursor goes to the saved selection. The active character is then taken from the main
		// player's PlayerSetting.
		if (this.m_isCreate)
		{
			this.m_isClickEnabled = true;
			this.m_isChangeCharacter = false;
			if (GameManager.Instance != null && GameManager.Instance.Player != null)
			{
				if (this.m_Pages != null)
				{
					for (int i = 0; i < this.m_Pages.Count; i++)
					{
						this.m_Pages[i].UpdatePlayerParam();
					}
				}
				this.m_CharacterSelecter.InitSelectCharacter();
				this.m_CharacterSelecter.ShowSelectCharacterCamera(true, GameManager.GameStatus.CharacterSelect);
				this.m_Paging.InitPaging();
				// SetPlayerParam below moves the cursor again using param.ID, so this position
				// only stands if the main player has no PlayerSetting.
				this.SetCursorPosition(StatusManager.Instance.SelectPlayerParamID);
				PlayerSetting component = GameManager.Instance.Player.GetComponent<PlayerSetting>();
				if (component != null)
				{
					this.SetPlayerParam(component.Param, true);
					this.m_ActivePlayerParam = component.Param;
					// Centers now, and Update centers once more on the next frame through
					// m_isFirstMove.
					this.m_isFirstMove = true;
				}
				this._Center(false);
			}
			this.m_LevelUpLabelAnim.SetActive(false);
			if (StatusManager.Instance != null)
			{
				if (StatusManager.Instance.isShowDebugLevelupButton)
				{
					this.m_DebugLevelUp.gameObject.SetActive(true);
					this.m_DebugLevelDown.gameObject.SetActive(true);
				}
				else
				{
					this.m_DebugLevelUp.gameObject.SetActive(false);
					this.m_DebugLevelDown.gameObject.SetActive(false);
				}
				bool flag = StatusManager.Instance.CanGacha();
				if (flag)
				{
					this.m_GachaButton.Enable = true;
				}
				else
				{
					this.m_GachaButton.Enable = false;
				}
				if (this.m_BronzeCoin != null)
				{
					// Adding string.Empty turns the coin count into its decimal text.
					this.m_BronzeCoin.text = StatusManager.Instance.CopperCoinsCount + string.Empty;
				}
				if (this.m_SilverCoin != null)
				{
					this.m_SilverCoin.text = StatusManager.Instance.SilverCoinsCount + string.Empty;
				}
				if (this.m_GoldCoin != null)
				{
					this.m_GoldCoin.text = StatusManager.Instance.GoldCoinsCount + string.Empty;
				}
				if (this.m_GoldNumber != null)
				{
					this.m_GoldNumber.Number = StatusManager.Instance.GoldCoinsCount;
				}
				if (this.m_SilverNumber != null)
				{
					this.m_SilverNumber.Number = StatusManager.Instance.SilverCoinsCount;
				}
			}
		}
        else if (StatusManager.Instance != null && m_PlayerParams == null)
        {
            m_PlayerParams = StatusManager.Instance.GorioAsset.PlayerParams;
            m_Pages = new List<CharacterSelectPage>();
            m_Cursors = new List<GameObject>();
            m_CenterOnChild = m_WrapContent.GetComponent<UICenterOnChild>();
            for (int j = 0; j < m_CenterOnChild.transform.childCount; j++)
            {
                CharacterSelectPage component2 = m_CenterOnChild.transform.GetChild(j).GetComponent<CharacterSelectPage>();
                component2.Param = m_PlayerParams[j];
                m_Pages.Add(component2);
            }
            // This path reads GameManager.Instance.Player without a null check, unlike the refresh
            // branch.
            PlayerSetting component3 = GameManager.Instance.Player.GetComponent<PlayerSetting>();
            if (component3 != null)
            {
                m_ActivePlayerParam = component3.Param;
            }
            UIWrapContent component4 = m_WrapContent.GetComponent<UIWrapContent>();
            if (component4 != null)
            {
                // Pages were paired with params in hierarchy order before this sort. Each pairing
                // therefore stays with its page object, whatever order the sort leaves.
                component4.SortAlphabetically();
                component4.WrapContent();
            }
            // Every page is marked for auto-load, but a character model is created at once only
            // for pages that are active after wrapping.
            for (int k = 0; k < this.m_Pages.Count; k++)
            {
                this.m_Pages[k].IsAutoLoad = true;
                if (this.m_Pages[k].gameObject.activeSelf)
                {
                    this.m_Pages[k].CreateCharacter();
                    UnityEngine.Debug.Log("Active page:" + k);
                }
            }
            this.m_isCreate = true;
        }
		if (StatusManager.Instance != null)
		{
			// In Tutorial6, scrolling and clicks are off, and back, gacha, buy, coin-buy, info and
			// Lantatro are all hidden. Only the coin level-up button stays, centered at x 0.
			if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial6)
			{
				if (m_ScrollView.enabled)
				{
					m_ScrollView.enabled = false;
				}
				m_isClickEnabled = false;
				m_BackButton.gameObject.SetActive(false);
				m_GachaButton.gameObject.SetActive(false);
				m_BuyButton.gameObject.SetActive(false);
				m_CoinBuyButton.gameObject.SetActive(false);
				m_PanclacistInfo.gameObject.SetActive(false);
				m_LantatroButton.gameObject.SetActive(false);
				m_CoinLevelupButton.transform.localPosition = new Vector3(0f, -2f, 0f);
			}
			else
			{
				m_BackButton.gameObject.SetActive(true);
				m_GachaButton.gameObject.SetActive(true);
				// A locked character that is NotPurchase shows coin-buy plus the info panel
				// instead of the buy button. Any NotPurchase character also shows Lantatro and
				// shifts the coin level-up button left to x -44.5.
				if (m_ActivePlayerParam != null)
				{
					if (m_ActivePlayerParam.NotPurchase && m_ActivePlayerParam.IsLock)
					{
						m_BuyButton.gameObject.SetActive(false);
						m_CoinBuyButton.gameObject.SetActive(true);
						m_PanclacistInfo.gameObject.SetActive(true);
					}
					else
					{
						m_BuyButton.gameObject.SetActive(true);
						m_CoinBuyButton.gameObject.SetActive(false);
						m_PanclacistInfo.gameObject.SetActive(false);
					}
					if (m_ActivePlayerParam.NotPurchase)
					{
						m_LantatroButton.gameObject.SetActive(true);
						m_CoinLevelupButton.transform.localPosition = new Vector3(-44.5f, -2f, 0f);
					}
					else
					{
						m_LantatroButton.gameObject.SetActive(false);
						m_CoinLevelupButton.transform.localPosition = new Vector3(0f, -2f, 0f);
					}
				}
				else
				{
					m_BuyButton.gameObject.SetActive(true);
					m_CoinBuyButton.gameObject.SetActive(false);
					m_PanclacistInfo.gameObject.SetActive(false);
					m_LantatroButton.gameObject.SetActive(false);
					m_CoinLevelupButton.transform.localPosition = new Vector3(0f, -2f, 0f);
				}
			}
		}
	}
	/// <summary>
	/// Hides both the sub-map camera and the selection camera. The whole step depends only on the
	/// sub-map camera reference being set.
	/// </summary>
	private void OnDisable()
	{
		if (m_SubMapCamera != null)
		{
			m_SubMapCamera.gameObject.SetActive(false);
			m_CharacterSelecter.ShowSelectCharacterCamera(false, GameManager.GameStatus.CharacterSelect);
		}
	}
	/// <summary>
	/// Each cursor covers 8 characters in a 4-by-2 grid, with columns 60 apart and rows 68 apart;
	/// the cursors for other groups are hidden. For example, index 13 picks cursor 1, with x = -88
	/// + 60*(13%4) = -28 and y = 36 - 68*((13/4)%2) = -32. Nothing happens when m_Cursors is null.
	/// </summary>
	private void SetCursorPosition(int index)
	{
		if (m_Cursors != null)
		{
			for (int i = 0; i < m_Cursors.Count; i++)
			{
				if (index / 8 == i)
				{
					if (!m_Cursors[i].activeSelf)
					{
						m_Cursors[i].SetActive(true);
					}
					m_Cursors[i].transform.localPosition = new Vector3(-88 + 60 * (index % 4), 36 - 68 * (index / 4 % 2), 0f);
				}
				else if (m_Cursors[i].activeSelf)
				{
					m_Cursors[i].SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Calls OnEnable explicitly; see OnEnable for how the two calls divide the work.
	/// </summary>
	private void Start()
	{
		OnEnable();
	}
    /// <summary>
    /// Relies on OnEnable having built m_Pages. Each frame it recenters once if requested, handles
    /// mouse input, then enlarges the page nearest the center.
    /// </summary>
    private void Update()
    {
        if (m_isFirstMove)
        {
            m_isFirstMove = false;
            _Center(false);
        }
        _Click3DObject();

        Vector3 localPosition = m_ScrollView.transform.localPosition;
        for (int i = 0; i < this.m_Pages.Count; i++)
        {
            // The page's position as seen inside the scrolled view. For example, scroll x -140
            // plus page x 150 gives 10, which is inside ±30, so that page gets scale 1.5 and z
            // -60. Pages outside the band return to scale 1 and z 0. The scale checks stop the
            // same values being written every frame.
            float num = localPosition.x + m_Pages[i].transform.localPosition.x;
            if (-30f < num && 30f > num)
            {
                if (m_Pages[i].transform.localScale.x != 1.5f)
                {
                    m_Pages[i].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    m_Pages[i].transform.localPosition = new Vector3(m_Pages[i].transform.localPosition.x, m_Pages[i].transform.localPosition.y, -60f);
                }
            }
            else if (m_Pages[i].transform.localScale.x != 1f)
            {
                m_Pages[i].transform.localScale = new Vector3(1f, 1f, 1f);
                m_Pages[i].transform.localPosition = new Vector3(m_Pages[i].transform.localPosition.x, m_Pages[i].transform.localPosition.y, 0f);
            }
        }
    }
	/// <summary>
	/// Returns true only when the hit character lies within two places of the active one in
	/// m_PlayerParams, counting around the ends. For example, with 10 params and the hit at index
	/// 1, the window starts at 9 and covers indices 9, 0, 1, 2 and 3. A null setting, or a param
	/// that is not in the list, returns false.
	/// </summary>
	private bool _CheckActiveObject(PlayerSettingOld setting)
	{
        if (setting != null)
        {
			for (int i = 0; i < m_PlayerParams.Count; i++)
			{
                if (m_PlayerParams[i] == setting.Param)
				{
					int num = i - 2;
					if (num < 0)
					{
						num += m_PlayerParams.Count;
					}
					for (int j = 0; j < 5; j++)
					{
						if (m_PlayerParams[(num + j) % m_PlayerParams.Count] == m_ActivePlayerParam)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Because of the else-if chain, a press frame only runs the raycast branch. Hold frames check
	/// drift, and release frames either select the clicked character or adopt the page the scroll
	/// view settled on.
	/// </summary>
	private void _Click3DObject()
	{
        if (m_isClickEnabled)
        {
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = m_CharactersCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit = default(RaycastHit);
				// A press counts as a click only if it lands on a character near the active one.
				// Otherwise the release is treated as the end of a drag.
				if (Physics.Raycast(ray, out raycastHit))
				{
					GameObject gameObject = raycastHit.collider.gameObject;
					PlayerSettingOld component = gameObject.GetComponent<PlayerSettingOld>();
					if (_CheckActiveObject(component))
					{
						m_isClick = true;
						m_ClickPos = Input.mousePosition;
					}
				}
			}
			else if (Input.GetMouseButton(0))
			{
				if (m_isClick)
				{
					float num = 3f;
					Vector3 mousePosition = Input.mousePosition;
                    // The pointer may drift up to 3 pixels on each axis from the press point.
                    // Anything more turns the gesture into a drag, and the press no longer
                    // selects.
                    if (mousePosition.x < m_ClickPos.x - num || mousePosition.x > m_ClickPos.x + num || mousePosition.y < m_ClickPos.y - num || mousePosition.y > m_ClickPos.y + num)
                    {
                        m_isClick = false;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (m_isClick)
                {
                    // The ray is cast again at the release point, and whatever PlayerSettingOld it
                    // hits is selected without re-checking the window.
                    Ray ray2 = m_CharactersCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit raycastHit2 = default(RaycastHit);
                    if (Physics.Raycast(ray2, out raycastHit2))
                    {
                        GameObject gameObject2 = raycastHit2.collider.gameObject;
                        PlayerSettingOld component2 = gameObject2.GetComponent<PlayerSettingOld>();
                        if (component2 != null)
                        {
                            this.SetPlayerParam(component2.Param, false);
                            m_ActivePlayerParam = component2.Param;
                            GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
                            _Center(false);
                        }
                    }
                    m_isClick = false;
                }
                else if (m_CenterOnChild != null && m_CenterOnChild.centeredObject != null)
                {
                    Transform transform = m_CenterOnChild.centeredObject.transform;
                    for (int i = 0; i < m_Pages.Count; i++)
                    {
                        if (m_Pages[i].transform == transform)
                        {
                            if (m_Pages[i].Param != this.m_ActivePlayerParam)
                            {
                                this.SetPlayerParam(m_Pages[i].Param, false);
                                m_ActivePlayerParam = m_Pages[i].Param;
                                break;
                            }
                        }
                    }
                }
            }
        }
	}
	/// <summary>
	/// Only writes a log line.
	/// </summary>
	public void OnFinished_CenterOnChild()
	{
		UnityEngine.Debug.Log("CharacterSelectePanel:onfinish");
	}
	/// <summary>
	/// Finds the page of the active character. With create false, it moves the scroll view so the
	/// page sits at the panel's clip center. With create true, it places the view at a fixed offset
	/// for page index i. Nothing happens when no page matches or m_CenterOnChild is null.
	/// </summary>
	private void _Center(bool create = false)
	{
		if (m_CenterOnChild != null)
		{
			for (int i = 0; i < m_Pages.Count; i++)
			{
				if (m_Pages[i].Param == m_ActivePlayerParam)
				{
					Vector3[] worldCorners = m_ScrollView.panel.worldCorners;
					// Midpoint of the bottom-left and top-right corners, which is the center of
					// the panel's clip area.
					Vector3 vector = (worldCorners[2] + worldCorners[0]) * 0.5f;
					Transform cachedTransform = m_ScrollView.panel.cachedTransform;
					if (!create)
					{
						Vector3 vector2 = cachedTransform.InverseTransformPoint(m_Pages[i].transform.position);
						Vector3 vector3 = cachedTransform.InverseTransformPoint(vector);
						Vector3 b = vector2 - vector3;
						// Axes the scroll view cannot move along are zeroed, so centering never
						// shifts the view on them.
						if (!m_ScrollView.canMoveHorizontally)
						{
							b.x = 0f;
						}
						if (!m_ScrollView.canMoveVertically)
						{
							b.y = 0f;
						}
						b.z = 0f;
						Vector3 vector4 = cachedTransform.localPosition - b;
						Vector3 localPosition = m_ScrollView.transform.localPosition;
						m_ScrollView.transform.localPosition = vector4;
						UIPanel component = m_ScrollView.GetComponent<UIPanel>();
						// Moving the panel by a delta while moving clipOffset by the opposite
						// delta keeps the clip window fixed on screen, so only the content appears
						// to slide.
						Vector3 vector5 = vector4 - localPosition;
						Vector2 clipOffset = component.clipOffset;
						clipOffset.x -= vector5.x;
						clipOffset.y -= vector5.y;
						component.clipOffset = clipOffset;
						m_CenterOnChild.CenterOn(m_Pages[i].transform);
					}
					else
					{
						UIPanel component2 = m_ScrollView.GetComponent<UIPanel>();
						// Fixed layout: index i gives x = 1350 - 70*i. For example, i = 3 gives x
						// = 1140 with clipOffset -1140.
						float num = 1350 - 70 * i;
						m_ScrollView.transform.localPosition = new Vector3(num, 0f, 0f);
						component2.clipOffset = new Vector2(-num, 0f);
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// A null param is ignored. Otherwise the method sets the name, rarity display and one of three
	/// button layouts: locked and NotPurchase uses coin-buy; locked and store-buyable uses the
	/// price button; unlocked uses the select button. It then updates the level gauge, the four
	/// stat gauges, the coin level-up button and the cursor.
	/// </summary>
	private void SetPlayerParam(PlayerParam param, bool update = false)
	{
		if (param != null)
		{
			m_ActivePlayerParam = param;
			m_CharacterSelecter.SetSelectPlayerParam(param, update);
			m_CharacterNameLabel.text = LocalizedManager.Instance.GetLocalizedValue(param.Name, "Gorio");
			m_Reality.SetReality(param.Reality);
			// The buy button's Icon is later pointed at whichever element is visible, the price
			// label or the icon object.
			ValrevelButton component = m_BuyButton.GetComponent<ValrevelButton>();
			if (param.IsLock)
			{
				if (param.NotPurchase)
				{
					m_CoinBuyButton.gameObject.SetActive(true);
					m_PanclacistInfo.gameObject.SetActive(true);
					// Coin-buy is enabled only with at least 1000 gold, which is the amount
					// OnClickButton charges for this unlock.
					if (StatusManager.Instance.GoldCoinsCount >= 1000)
					{
						m_CoinBuyButton.Enable = true;
					}
					else
					{
						m_CoinBuyButton.Enable = false;
					}
					m_LantatroButton.gameObject.SetActive(true);
					m_BuyButton.gameObject.SetActive(false);
					m_CoinLevelupButton.transform.localPosition = new Vector3(-44.5f, -2f, 0f);
				}
				else
				{
					m_BuyButton.gameObject.SetActive(true);
					m_CoinBuyButton.gameObject.SetActive(false);
					m_PanclacistInfo.gameObject.SetActive(false);
					m_LantatroButton.gameObject.SetActive(false);
					m_CoinLevelupButton.transform.localPosition = new Vector3(0f, -2f, 0f);
					// A store price shows as the button text. Without one, the button is disabled
					// and shows its icon instead.
					if (!string.IsNullOrEmpty(param.MarketPrice))
					{
						UnityEngine.Debug.Log("MarketPrice:" + param.MarketPrice);
						m_ButtonLabel.text = param.MarketPrice;
						m_BuyButton.Enable = true;
						m_BuyButtonIcon.SetActive(false);
						if (component != null)
						{
							component.Icon = m_ButtonLabel.transform;
						}
					}
					else
					{
						UnityEngine.Debug.Log("Not set MarketPrice");
						m_BuyButton.Enable = false;
						m_ButtonLabel.text = string.Empty;
						m_BuyButtonIcon.SetActive(true);
						if (component != null)
						{
							component.Icon = m_BuyButtonIcon.transform;
						}
					}
				}
			}
			else
			{
				// For an unlocked character the buy button acts as a select button: always
				// enabled, icon only, no label.
				m_BuyButton.gameObject.SetActive(true);
				m_ButtonLabel.text = string.Empty;
				m_BuyButton.Enable = true;
				m_BuyButtonIcon.SetActive(true);
				m_CoinBuyButton.gameObject.SetActive(false);
				m_PanclacistInfo.gameObject.SetActive(false);
				if (param.NotPurchase)
				{
					m_LantatroButton.gameObject.SetActive(true);
					m_CoinLevelupButton.transform.localPosition = new Vector3(-44.5f, -2f, 0f);
				}
				else
				{
					m_LantatroButton.gameObject.SetActive(false);
					m_CoinLevelupButton.transform.localPosition = new Vector3(0f, -2f, 0f);
				}
				if (component != null)
				{
					component.Icon = m_BuyButtonIcon.transform;
				}
			}
			_UpdateGagueAndLevel(param);
			// Requires at least four stat gauges, indexed in this fixed order.
			m_BananaGauges[0].SetValue(param.SubCharIncidence);
			m_BananaGauges[1].SetValue(param.InvincibleTime);
			m_BananaGauges[2].SetValue(param.BatchyIncidence);
			m_BananaGauges[3].SetValue(param.Hangtime);
			_UpdateCoinLevelUpButton(param, false);
			SetCursorPosition(param.ID);
		}
	}
	/// <summary>
	/// Ignored while input is locked. Moves to the next page, wrapping from the last page to the
	/// first; for example, with 12 pages, index 11 goes to 0.
	/// </summary>
	public void OnClickNextButton()
	{
        if (!m_LockCollider.activeSelf)
        {
            if (m_isClickEnabled)
            {
                for (int i = 0; i < m_Pages.Count; i++)
                {
                    if (m_Pages[i].Param == m_ActivePlayerParam)
                    {
                        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
                        this.SetPlayerParam(m_Pages[(i + 1) % m_Pages.Count].Param, false);
                        m_ActivePlayerParam = m_Pages[(i + 1) % m_Pages.Count].Param;
                        _Center(false);
                        break;
                    }
                }
            }
        }
	}
	public void OnClickBackButton()
	{
        if (!m_LockCollider.activeSelf)
        {
            if (m_isClickEnabled)
            {
                for (int i = 0; i < m_Pages.Count; i++)
                {
                    if (m_Pages[i].Param == m_ActivePlayerParam)
                    {
                        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
                        // Going back from the first page wraps to the last.
                        if (i - 1 < 0)
                        {
                            i = m_Pages.Count - 1;
                        }
                        else
                        {
                            i--;
                        }
                        this.SetPlayerParam(m_Pages[i].Param, false);
                        m_ActivePlayerParam = m_Pages[i].Param;
                        _Center(false);
                        break;
                    }
                }
            }
        }
	}
	/// <summary>
	/// Debug level-up. A locked character is unlocked and its page refreshed. Otherwise exactly the
	/// experience left to the next level is added. Nothing happens at max level.
	/// </summary>
	public void OnClickLevelUp()
	{
        if (m_ActivePlayerParam != null && m_ActivePlayerParam.Level != PlayerParam.sMaxLevel)
        {
            if (m_ActivePlayerParam.IsLock)
            {
                m_ActivePlayerParam.Unlock = true;
                for (int i = 0; i < this.m_Pages.Count; i++)
                {
                    if (m_Pages[i].Param == m_ActivePlayerParam)
                    {
                        m_Pages[i].UpdatePlayerParam();
                        break;
                    }
                }
            }
            else
            {
                m_ActivePlayerParam.Corrected += m_ActivePlayerParam.NextExperiences();
            }
            SetPlayerParam(m_ActivePlayerParam, true);
        }
	}
	public void OnClickLevelDown()
	{
        if (m_ActivePlayerParam != null)
        {
            // At level 1 or below, experience is reset and the character is locked again.
            if (m_ActivePlayerParam.Level <= 1)
            {
                m_ActivePlayerParam.Corrected = 0;
                m_ActivePlayerParam.Unlock = false;
                for (int i = 0; i < this.m_Pages.Count; i++)
                {
                    if (m_Pages[i].Param == m_ActivePlayerParam)
                    {
                        m_Pages[i].UpdatePlayerParam();
                        break;
                    }
                }
            }
            else
            {
                float num = m_ActivePlayerParam.NextTotalExperiences();
                float num2 = m_ActivePlayerParam.NextExperiences();
                // Removes the experience already earned in the current level plus one, dropping
                // just below its threshold. For example, a level total of 100 with 30 remaining
                // removes 71.
                m_ActivePlayerParam.Corrected -= (int)(num - num2 + 1f);
            }
            SetPlayerParam(m_ActivePlayerParam, true);
        }
	}
	/// <summary>
	/// Locks input, captures the remaining experience, and starts the animation coroutine. It then
	/// charges coins and adds the captured experience, so the character reaches the next level in
	/// this same call. Input is unlocked at the end of _LevelUpAnim.
	/// </summary>
	public void OnClickCoinLevelUpButton()
	{
        if (m_ActivePlayerParam != null)
        {
            if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial6)
            {
                StatusManager.Instance.PlayCounterManager.UnlockTutorial(PlayCounterManager.PlayMode.Tutorial6);
            }
            if (!m_LockCollider.activeSelf)
            {
                m_LockCollider.SetActive(true);
            }
            if (m_ScrollView.enabled)
            {
                m_ScrollView.enabled = false;
            }
            m_isClickEnabled = false;
            m_CoinLevelupButton.SetEnableButton(false);
            if (m_LantatroButton.gameObject.activeSelf)
            {
                m_LantatroButton.Enable = false;
            }
            m_CoinLevelupButton.ClickButton();
            if (m_TutorialIcon.activeSelf)
            {
                m_TutorialIcon.SetActive(false);
            }
            this.m_fBufActiveValue = m_ActivePlayerParam.NextExperiences();
            this.m_fBufNextValue = m_ActivePlayerParam.NextTotalExperiences();
            // Stopping by name only matches coroutines that were started by name, which is why
            // this start also uses the string form.
            StopCoroutine("_LevelUpAnim");
            StartCoroutine("_LevelUpAnim");
            // Shows the state before the level-up; the coroutine then animates the gauge to full.
            _UpdateGagueAndLevel(m_ActivePlayerParam);
            if (m_ActivePlayerParam.Level > 0 && m_ActivePlayerParam.Level - 1 < PlayerParam.sCoinExperiences.Count)
            {
                float num = m_ActivePlayerParam.NextExperiences();
                // Cost is sCoinExperiences[Level-1] times the remaining experience, tripled for
                // NotPurchase. For example, rate 0.5 and 40 remaining gives 20, or 60 when
                // NotPurchase; at Reality 1 that becomes 72 silver. Reality 0 and 1 pay silver,
                // Reality 2 pays gold, and other values are not charged. This matches the cost
                // _UpdateCoinLevelUpButton shows.
                int num2 = (int)(PlayerParam.sCoinExperiences[m_ActivePlayerParam.Level - 1] * num);
                if (m_ActivePlayerParam.NotPurchase)
                {
                    num2 *= 3;
                }
                if (m_ActivePlayerParam.Reality == 0)
                {
                    StatusManager.Instance.AddCoin(-num2, Coin.Type.Silver, false);
                    if (m_SilverCoin != null)
                    {
                        m_SilverCoin.text = StatusManager.Instance.SilverCoinsCount + string.Empty;
                    }
                    if (m_SilverNumber != null)
                    {
                        m_SilverNumber.Number = StatusManager.Instance.SilverCoinsCount;
                    }
                }
                else if (m_ActivePlayerParam.Reality == 1)
                {
                    num2 = (int)((float)num2 * 1.2f);
                    StatusManager.Instance.AddCoin(-num2, Coin.Type.Silver, false);
                    if (m_SilverCoin != null)
                    {
                        m_SilverCoin.text = StatusManager.Instance.SilverCoinsCount + string.Empty;
                    }
                    if (m_SilverNumber != null)
                    {
                        m_SilverNumber.Number = StatusManager.Instance.SilverCoinsCount;
                    }
                }
                else if (m_ActivePlayerParam.Reality == 2)
                {
                    StatusManager.Instance.AddCoin(-num2, Coin.Type.Gold, false);
                    if (m_GoldCoin != null)
                    {
                        m_GoldCoin.text = StatusManager.Instance.GoldCoinsCount + string.Empty;
                    }
                    if (m_GoldNumber != null)
                    {
                        m_GoldNumber.Number = StatusManager.Instance.GoldCoinsCount;
                    }
                }
            }
            if (!StatusManager.Instance.CanGacha() && m_GachaButton.Enable)
            {
                m_GachaButton.Enable = false;
            }
            // Adds exactly the experience that was left, so the character ends at the start of the
            // next level. The result is then saved.
            m_ActivePlayerParam.Corrected += (int)m_fBufActiveValue;
            StatusManager.Instance.SaveCharacterInfo(true);
        }
	}
	/// <summary>
	/// Timeline: 0.2 s pause, a 0.5 s gauge fill measured in real time, the new level label, the
	/// four stat gauges animated 0.1 s apart with each reset two steps later, and the level-up
	/// effects for 2.2 s. The coin button is then refreshed and, 0.5 s later, input is unlocked.
	/// </summary>
	private IEnumerator _LevelUpAnim()
	{
		this.m_fBufActiveValue = m_ActivePlayerParam.NextExperiences();
		this.m_fBufNextValue = m_ActivePlayerParam.NextTotalExperiences();
		yield return new WaitForSeconds(0.2f);
		m_LevelUpAnim.Play("Wait");
		yield return null;
		GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIGagueUp).Play();
		float start = Time.realtimeSinceStartup;
		float bufFill = m_ExperiencesGauge.fillAmount;
		while (true)
		{
			float num;
			float deltaTime = num = Time.realtimeSinceStartup - start;
			if (num >= 0.5f)
			{
				break;
			}
			// For a nonzero buffer this reduces to bufFill + t/0.5, so the fill rises by one full
			// gauge over the half second before being set to exactly 1.
			m_ExperiencesGauge.fillAmount = bufFill + this.m_fBufActiveValue * (deltaTime / 0.5f) / this.m_fBufActiveValue;
			yield return null;
		}
		m_ExperiencesGauge.fillAmount = 1f;
		yield return new WaitForSeconds(0.1f);
		m_LevelLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_Level", "Lv");
		if (m_ActivePlayerParam.Level >= PlayerParam.sMaxLevel)
		{
			UILabel levelLabel = m_LevelLabel;
			levelLabel.text = levelLabel.text + " " + LocalizedManager.Instance.GetLocalizedValue("Text_MaxLevel", "Max");
			m_ExperiencesGauge.fillAmount = 1f;
		}
		else
		{
			UILabel levelLabel2 = m_LevelLabel;
			levelLabel2.text = levelLabel2.text + " " + m_ActivePlayerParam.Level;
		}
		m_CharacterSelecter.ShowPerticle(true);
		m_BananaGauges[0].SetValueAnim(m_ActivePlayerParam.SubCharIncidence, 0.1f);
		yield return new WaitForSeconds(0.1f);
		m_BananaGauges[1].SetValueAnim(m_ActivePlayerParam.InvincibleTime, 0.1f);
		yield return new WaitForSeconds(0.1f);
		m_BananaGauges[2].SetValueAnim(m_ActivePlayerParam.BatchyIncidence, 0.1f);
		m_BananaGauges[0].ResetBananaStatus();
		yield return new WaitForSeconds(0.1f);
		m_BananaGauges[3].SetValueAnim(m_ActivePlayerParam.Hangtime, 0.1f);
		m_BananaGauges[1].ResetBananaStatus();
		yield return new WaitForSeconds(0.1f);
		m_BananaGauges[2].ResetBananaStatus();
		yield return new WaitForSeconds(0.1f);
		m_BananaGauges[3].ResetBananaStatus();
		yield return new WaitForSeconds(0.1f);
		m_CharacterSelecter.LevelUpAnim();
		m_LevelUpLabelAnim.SetActive(true);
		m_LevelUpAnim.Play("HideAnimation");
		GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UILevelUP).Play();
		// The gauge restarts empty for the new level, except at max level, where it stays full.
		if (m_ActivePlayerParam.Level < PlayerParam.sMaxLevel)
		{
			m_ExperiencesGauge.fillAmount = 0f;
		}
		yield return new WaitForSeconds(2.2f);
		// coinHide true refreshes cost and enablement without resetting the coin type; the type is
		// set after input unlocks below.
		_UpdateCoinLevelUpButton(m_ActivePlayerParam, true);
		m_LevelUpAnim.Play("FinishAnim");
		m_LevelUpLabelAnim.SetActive(false);
		m_CharacterSelecter.ShowPerticle(false);
		yield return new WaitForSeconds(0.5f);
		if (this.m_LockCollider.activeSelf)
		{
			this.m_LockCollider.SetActive(false);
		}
		if (!this.m_ScrollView.enabled)
		{
			this.m_ScrollView.enabled = true;
		}
		this.m_isClickEnabled = true;
		if (m_CoinLevelupButton != null && m_ActivePlayerParam.Level < PlayerParam.sMaxLevel && !m_ActivePlayerParam.IsLock && m_ActivePlayerParam.Level > 0 && m_ActivePlayerParam.Level - 1 < PlayerParam.sCoinExperiences.Count)
		{
			m_CoinLevelupButton.ShowButton(true);
			if (m_ActivePlayerParam.Reality == 0)
			{
				// Rarity 0 is displayed with coin type 1, the same mapping used in
				// _UpdateCoinLevelUpButton.
				m_CoinLevelupButton.SetCoinType(1);
			}
			else
			{
				m_CoinLevelupButton.SetCoinType(m_ActivePlayerParam.Reality);
			}
		}
		// Outside the tutorial, the back, gacha and buy buttons are restored, coin-buy and info
		// are hidden, and a visible Lantatro button is re-enabled.
		if (StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial6)
		{
			m_BackButton.gameObject.SetActive(true);
			m_GachaButton.gameObject.SetActive(true);
			m_BuyButton.gameObject.SetActive(true);
			m_CoinBuyButton.gameObject.SetActive(false);
			m_PanclacistInfo.gameObject.SetActive(false);
			if (m_LantatroButton.gameObject.activeSelf)
			{
				m_LantatroButton.Enable = true;
			}
		}
		yield return null;
	}
	/// <summary>
	/// The button is shown only for unlocked characters below max level whose level is between 1
	/// and the number of sCoinExperiences entries. Lantatro moves to x 67.2 beside it when it is
	/// shown, or to x 0 when it is hidden.
	/// </summary>
	private void _UpdateCoinLevelUpButton(PlayerParam param, bool coinHide = false)
	{
        if (m_CoinLevelupButton != null)
        {
            if (param.Level < PlayerParam.sMaxLevel && !param.IsLock)
            {
                if (param.Level > 0 && param.Level - 1 < PlayerParam.sCoinExperiences.Count)
                {
                    this.m_CoinLevelupButton.ShowButton(true);
                    if (m_LantatroButton.gameObject.activeSelf)
                    {
                        m_LantatroButton.transform.localPosition = new Vector3(67.2f, -45.4f, 0f);
                    }
                    if (!coinHide)
                    {
                        if (param.Reality == 0)
                        {
                            m_CoinLevelupButton.SetCoinType(1);
                        }
                        else
                        {
                            m_CoinLevelupButton.SetCoinType(param.Reality);
                        }
                    }
                    float num = param.NextExperiences();
                    int num2 = (int)(PlayerParam.sCoinExperiences[param.Level - 1] * num);
                    if (param.NotPurchase)
                    {
                        num2 *= 3;
                    }
                    int num3 = 0;
                    // Reality 0 and 1 compare against silver, with Reality 1 costing 1.2 times as
                    // much, and Reality 2 compares against gold. For any other value the balance
                    // stays 0, so the button is enabled only if the cost is 0 or less. For
                    // example, a cost of 72 against 70 silver disables it.
                    if (param.Reality == 0)
                    {
                        num3 = StatusManager.Instance.SilverCoinsCount;
                    }
                    else if (param.Reality == 1)
                    {
                        num3 = StatusManager.Instance.SilverCoinsCount;
                        num2 = (int)((float)num2 * 1.2f);
                    }
                    else if (param.Reality == 2)
                    {
                        num3 = StatusManager.Instance.GoldCoinsCount;
                    }
                    if (num2 <= num3)
                    {
                        m_CoinLevelupButton.SetEnableButton(true);
                    }
                    else
                    {
                        m_CoinLevelupButton.SetEnableButton(false);
                    }
                    m_CoinLevelupButton.SetCoin(num2);
                }
                else
                {
                    if (m_LantatroButton.gameObject.activeSelf)
                    {
                        m_LantatroButton.transform.localPosition = new Vector3(0f, -45.4f, 0f);
                    }
                    m_CoinLevelupButton.ShowButton(false);
                }
            }
            else
            {
                if (m_LantatroButton.gameObject.activeSelf)
                {
                    m_LantatroButton.transform.localPosition = new Vector3(0f, -45.4f, 0f);
                }
                m_CoinLevelupButton.ShowButton(false);
            }
        }
	}
	/// <summary>
	/// Hides the level and gauge for locked characters. Otherwise it shows "Lv N", or "Lv Max" at
	/// or above max level, using localized keys with fallbacks.
	/// </summary>
	private void _UpdateGagueAndLevel(PlayerParam param)
	{
        if (param != null)
        {
            if (param.IsLock)
            {
                m_ExperiencesGaugeBG.gameObject.SetActive(false);
                m_ExperiencesGauge.gameObject.SetActive(false);
                m_LevelLabel.gameObject.SetActive(false);
            }
            else
            {
                m_LevelLabel.gameObject.SetActive(true);
                m_ExperiencesGaugeBG.gameObject.SetActive(true);
                m_ExperiencesGauge.gameObject.SetActive(true);
                if (m_LevelLabel != null)
                {
                    m_LevelLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_Level", "Lv");
                    if (param.Level >= PlayerParam.sMaxLevel)
                    {
                        m_LevelLabel.text = m_LevelLabel.text + " " + LocalizedManager.Instance.GetLocalizedValue("Text_MaxLevel", "Max");
                    }
                    else
                    {
                        m_LevelLabel.text = m_LevelLabel.text + " " + param.Level;
                    }
                }
                if (param.Level != PlayerParam.sMaxLevel)
                {
                    float num = param.NextTotalExperiences();
                    float num2 = param.NextExperiences();
                    if (num > 0f)
                    {
                        // Fill is the share of the level already earned; for example, a total of
                        // 100 with 30 remaining gives 0.7. A total of 0 or less shows empty.
                        m_ExperiencesGauge.fillAmount = (num - num2) / num;
                    }
                    else
                    {
                        m_ExperiencesGauge.fillAmount = 0f;
                    }
                }
                else
                {
                    m_ExperiencesGauge.fillAmount = 1f;
                }
            }
        }
	}
	/// <summary>
	/// The back and gacha buttons are matched by reference, while Lantatro and coin-buy are matched
	/// by name, so any button sharing those names takes their branch. Any other button is treated
	/// as the buy/select button for the active character.
	/// </summary>
	public void OnClickButton(UIButton button)
	{
		if (button == m_BackButton)
		{
			// Leaving locks input, and OnEnable unlocks it when the screen is shown again.
			m_CharacterSelecter.ShowSelectCharacterCamera(false, GameManager.GameStatus.CharacterSelect);
			GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
			if (m_ScrollView.enabled)
			{
				m_ScrollView.enabled = false;
			}
		}
		else if (button.name == m_LantatroButton.name)
		{
			DialogManager.Instance.SetLabel("OK", "No", "OK");
			string localizedValue = LocalizedManager.Instance.GetLocalizedValue("LantatroURLText", "提携先の公式サイトへ移動します。よろしいですか？");
            // The link opens only if the player confirms the dialog.
            DialogManager.Instance.ShowSelectDialog(localizedValue, delegate(bool result)
            {
                if (result)
                {
                    Application.OpenURL("http://www.partner-site.example/");
                }
            });
		}
        else if (button.name == m_CoinBuyButton.name)
        {
            // Charges the same 1000 gold that SetPlayerParam required before enabling this button,
            // then unlocks, saves, makes this character the main player and returns to the title.
            StatusManager.Instance.AddCoin(-1000, Coin.Type.Gold, false);
            m_ActivePlayerParam.Unlock = true;
            m_ActivePlayerParam = m_ActivePlayerParam;
            m_CharacterSelecter.SetSelectPlayerParam(m_ActivePlayerParam, true);
            m_CharacterNameLabel.text = m_ActivePlayerParam.Name;
            StatusManager.Instance.SaveCharacterInfo(true);
            m_CharacterSelecter.UpdateMainPlayer();
            this.m_isChangeCharacter = true;
            GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISelect).Play();
            GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
        }
		else if (button.transform == m_GachaButton.transform)
		{
			m_CharacterSelecter.ShowSelectCharacterCamera(false, GameManager.GameStatus.CharacterSelect);
			GameManager.Instance.SetStatus(GameManager.GameStatus.GetGacha, false);
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
			if (m_ScrollView.enabled)
			{
				m_ScrollView.enabled = false;
			}
		}
        else if (m_ActivePlayerParam != null)
        {
			// A locked character goes through the store purchase coroutine. An unlocked one is
			// committed as the main player, and the screen returns to the title.
			if (m_ActivePlayerParam.IsLock)
            {
                GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
                if (!m_LockCollider.activeSelf)
                {
                    m_LockCollider.SetActive(true);
                }
                if (m_ScrollView.enabled)
                {
                    m_ScrollView.enabled = false;
                }
                StartCoroutine(PurchaseItem());
            }
            else
            {
                GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISelect).Play();
                if (!m_LockCollider.activeSelf)
                {
                    m_LockCollider.SetActive(true);
                }
                if (m_ScrollView.enabled)
                {
                    m_ScrollView.enabled = false;
                }
                m_CharacterSelecter.UpdateMainPlayer();
                this.m_isChangeCharacter = true;
                GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
            }
        }
	}
	/// <summary>
	/// Lets other code hide the selection camera without leaving the screen.
	/// </summary>
	public void HideCharacterSelectCamera()
	{
		m_CharacterSelecter.ShowSelectCharacterCamera(false, GameManager.GameStatus.CharacterSelect);
	}
	/// <summary>
	/// Starts store initialization and polls it every 0.2 s for up to 20 s of real time. On
	/// timeout, input is unlocked again. Otherwise the purchase is requested with the store ID for
	/// the active character's ID, and OnPurchase receives the result.
	/// </summary>
	private IEnumerator PurchaseItem()
	{
		this.m_isClickEnabled = false;
		GameManager.Instance.ShowIndicator(true);
		StoreManager.Instance.Initialize();
		yield return null;
		float st = Time.realtimeSinceStartup;
		bool notInit = true;
		while (Time.realtimeSinceStartup - st <= 20f)
		{
			if (StoreManager.Instance.Initialized())
			{
				notInit = false;
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		if (notInit)
		{
			GameManager.Instance.ShowIndicator(false);
			this.m_isClickEnabled = true;
			if (this.m_LockCollider.activeSelf)
			{
				this.m_LockCollider.SetActive(false);
			}
			if (!this.m_ScrollView.enabled)
			{
				this.m_ScrollView.enabled = true;
			}
		}
		else
		{
			string storeID = StatusManager.Instance.GorioAsset.GetStoreID(this.m_ActivePlayerParam.ID);
			StoreManager.Instance.BuyItem(new StoreManager.Purchase(OnPurchase), storeID, this.m_ActivePlayerParam);
		}
		yield return null;
	}
	/// <summary>
	/// Changes the active state only when it differs; a null object is ignored.
	/// </summary>
	public void ShowGameObject(GameObject gm, bool active)
	{
        if (gm != null && gm.activeSelf != active)
        {
            gm.SetActive(active);
        }
	}
	/// <summary>
	/// Handles a status of "success", "cancel" or any text containing "error". Clicks are
	/// re-enabled on every path, including unknown statuses.
	/// </summary>
	public void OnPurchase(string status, PlayerParam param)
	{
		if (status == "success")
		{
			// Success unlocks the character, saves, makes it the main player and returns to the
			// title.
			param.Unlock = true;
			this.m_ActivePlayerParam = param;
			m_CharacterSelecter.SetSelectPlayerParam(param, true);
			m_CharacterNameLabel.text = param.Name;
			StatusManager.Instance.SaveCharacterInfo(true);
			m_CharacterSelecter.UpdateMainPlayer();
			this.m_isChangeCharacter = true;
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISelect).Play();
			GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
		}
		else if (status == "cancel")
		{
			if (this.m_LockCollider.activeSelf)
			{
				this.m_LockCollider.SetActive(false);
			}
			if (!this.m_ScrollView.enabled)
			{
				this.m_ScrollView.enabled = true;
			}
		}
		else if (status.IndexOf("error") >= 0)
		{
			// The error code is whatever remains after removing "error"; for example, "error3"
			// gives 3, which selects the connection message, while other numeric codes get the
			// generic message. When the remainder is not a number, no dialog is shown, but input
			// is still unlocked.
			string text = status.Replace("error", string.Empty);
			int num = -1;
			if (int.TryParse(text, out num))
			{
				DialogManager.Instance.SetLabel("OK", "No", "OK");
				string text2 = "不明なエラーが発生しました。";
				if (num == 3)
				{
					text2 = "接続に失敗しました。";
				}
				DialogManager.Instance.ShowSubmitDialog(text2, null);
			}
			if (this.m_LockCollider.activeSelf)
			{
				this.m_LockCollider.SetActive(false);
			}
			if (!this.m_ScrollView.enabled)
			{
				this.m_ScrollView.enabled = true;
			}
		}
		this.m_isClickEnabled = true;
	}
}
