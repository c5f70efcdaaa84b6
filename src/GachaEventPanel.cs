/*
 * Runs the gacha draw screen. It shows a fresh instance of the player's current model, lets the
 * user switch between coin-type boxes with the arrow buttons or a horizontal swipe, and starts a
 * draw when the user taps the box or presses the draw button. A slide sets m_isMoving and hands
 * off to GachaBoxManager, which calls back into FinishBoxMove; that callback sets the new coin
 * type, rearranges the arrows and coin icons, and re-enables the buttons. A draw picks a
 * PlayerParam and passes it to the result panel together with the coin type and the previous
 * status. It then fires the model's "GachaGet" trigger and fades out three seconds later; the fade
 * callback switches to GachaResult and tears down the model and cameras. Animation events from the
 * model return through ReceiveAnimeClipEvent to animate the box and attach a sparkle effect.
 */
using UnityEngine;

public class GachaEventPanel : MonoBehaviour
{
    private const int UI_LAYER_NO = 0;

    [SerializeField]
    private Animator m_PlayerBaseAnimator;

    [SerializeField]
    private Camera m_GachaCamera;

    [SerializeField]
    private Camera m_GachaBGCamera;

    [SerializeField]
    private UIButton m_BackButton;

    [SerializeField]
    private UIButton m_LeftButton;

    [SerializeField]
    private UIButton m_RightButton;

    [SerializeField]
    private CoinButton m_GachaButton;

	[SerializeField]
	private UIButton m_DebugButton;

	[SerializeField]
	private UIButton m_DebugOnlySumoButton;

	[SerializeField]
	private FadeSprite m_fade;

	[SerializeField]
	private GachaBoxManager m_GachaBoxManager;

	[SerializeField]
	private GameObject m_ShinyEffectBase;

    [SerializeField]
    private GameOverCoinPanel m_CoinPanel;

    /// <summary>
    /// Sibling panel found by name in Awake; every draw writes the chosen PlayerParam, coin type
    /// and return status into it before the fade leads to the result screen.
    /// </summary>
    private GachaResultPanal m_GachaResultPanal;

    /// <summary>
    /// Screen position where a press landed on a gacha box. Vector3.zero means no press on a box is
    /// pending, so a release elsewhere is ignored.
    /// </summary>
    private Vector3 m_ClickGachaBoxPos = Vector3.zero;

	private bool m_isDebug = false;

    /// <summary>
    /// True from the start of a draw until FadeOutFinish, so a second tap on the box cannot start
    /// another draw during the animation.
    /// </summary>
    private bool m_isAnimationing = false;

    /// <summary>
    /// True only in the Tutorial5 play mode; it hides the back button and both arrows and blocks
    /// swipe sliding.
    /// </summary>
    private bool m_isLockButtons = false;

    /// <summary>
    /// Set when a box slide starts and cleared in SetActiveGachaGetButton when GachaBoxManager
    /// reports the move finished; while true, Update ignores input and OnClickButton returns early.
    /// </summary>
    private bool m_isMoving = false;

    /// <summary>
    /// Coin type of the box currently in front. It selects the draw pool, the coin count checked
    /// against the 100-coin cost, and the coin that gets deducted.
    /// </summary>
    private Coin.Type m_ActiveGachaType;
    public float FadeTime = 1.0f;

	/// <summary>
	/// Game status to return to, used by the back button and handed to the result panel as
	/// LastStatus.
	/// </summary>
	private GameManager.GameStatus m_Status;

	private GameObject m_CurrentModel;
	private Animator m_CurrentAnimator;

	public Color FadeColor;

	public enum FADE_TYPE
	{
		FADE_IN,
		FADE_OUT,
	}

	public FADE_TYPE FadeType = FADE_TYPE.FADE_OUT;

	// Use this for initialization
	void Awake () {
		// Registers the slide-complete callback before any slide can start. Without it m_isMoving
		// would never be cleared after a move.
		m_GachaBoxManager.H_FinishBoxMove = FinishBoxMove;

		SetActiveGachaGetButton(Coin.Type.Silver);
        // Initial state is Silver; SetActiveGachaGetButton also hides the left arrow and shows the
        // right one for any non-Gold type.
        m_GachaResultPanal = transform.parent.FindChild("GatchaResultPanel").GetComponent<GachaResultPanal>();
    }

    // Use this for initialization
    public void OnEnable()
	{
		m_isDebug = false;

		m_GachaButton.ShowButton(true);
		if (StatusManager.Instance != null)
        {
            // The lock state must be set before the final SetActiveGachaGetButton call, because
            // that call decides arrow visibility from it.
            m_isLockButtons = (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial5);
            if (m_isLockButtons)
            {
                m_BackButton.gameObject.SetActive(false);
            }
            else
            {
                m_BackButton.gameObject.SetActive(true);
            }
        }

		// Must run before any draw, since both draw paths fire a trigger on m_CurrentAnimator,
		// which is set here.
		InitPlayerModel();

        m_GachaButton.SetEnableButton(true);
        m_GachaButton.SetCoinType((int)m_ActiveGachaType);
        // Runs after SetEnableButton(true) so the coin check can turn the draw button back off.
        // For example, with 99 silver coins on the Silver box it ends up disabled.
        UIButtonSetEnable(true);

	    int gold = StatusManager.Instance.GoldCoinsCount;
	    int silver = StatusManager.Instance.SilverCoinsCount;
	    int copper = StatusManager.Instance.CopperCoinsCount;
        m_CoinPanel.SetupCoins(gold, silver, copper);

		if(m_GachaCamera != null)
		{
			m_GachaCamera.gameObject.SetActive(true);
			m_GachaBGCamera.gameObject.SetActive(true);
		}

        if (null != m_ShinyEffectBase)
        {
            m_ShinyEffectBase.SetActive(false);
        }

		if (StatusManager.Instance != null)
		{
			// The debug draw button appears when the tutorial lock is on and a lock play counter
			// is set (anything other than -1), or whenever the debug flag below is on. That later
			// branch can only turn it on.
			if( StatusManager.Instance.PlayCounterManager.LockPlayCounter != -1
				&& m_isLockButtons )
			{
				m_DebugButton.gameObject.SetActive(true);
			}
			else
			{
				m_DebugButton.gameObject.SetActive(false);
			}

			if (StatusManager.Instance.isShowDebugGachaButton)
			{
				m_DebugButton.gameObject.SetActive(true);
				m_DebugOnlySumoButton.gameObject.SetActive(true);
			}
			else
			{
				m_DebugOnlySumoButton.gameObject.SetActive(false);
			}
		}
		else
		{
			m_DebugButton.gameObject.SetActive(false);
			m_DebugOnlySumoButton.gameObject.SetActive(false);
		}



		// Re-applies the current coin type so the arrows and coin icons match the lock state
		// computed above.
		SetActiveGachaGetButton(m_ActiveGachaType);
	}

	public void OnDisable()
	{
		// The model instance is owned by this panel and recreated on every OnEnable, so it is
		// destroyed here to avoid piling up copies.
		if (null != m_CurrentModel)
		{
			Destroy(m_CurrentModel);
		}

		if(m_GachaCamera != null)
		{
			m_GachaCamera.gameObject.SetActive(false);
			m_GachaBGCamera.gameObject.SetActive(false);
		}
	}

    // Use this for initialization
    void Start () {
	
	}


	// Update is called once per frame
	void Update () {
        // Input handling: a press that hits a gacha box records its position. On release, a drag
        // of 30 pixels or more is a swipe that slides the boxes, and anything shorter is a tap
        // that starts a draw.
        if(!m_isMoving) {
            if (Input.GetMouseButtonDown(0))
            {
                Ray tap_ray = m_GachaCamera.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(tap_ray, out hit))
                {
                    GameObject obj = hit.collider.gameObject;
                    if (m_GachaBoxManager.EqualGameObject(obj))
                    {
                        // The press is remembered only when the raycast from the gacha camera hits
                        // a collider that GachaBoxManager recognises as a box.
                        m_ClickGachaBoxPos = Input.mousePosition;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Zero means the press did not start on a box, so the release does nothing.
                if (m_ClickGachaBoxPos != Vector3.zero)
                {
                    if (!m_isAnimationing)
                    {
                        float distance = Vector3.Distance(m_ClickGachaBoxPos, Input.mousePosition);
                        // Distance is in screen pixels between press and release. For example, a
                        // press at (100,100) released at (110,120) is about 22.4 pixels away, so
                        // it counts as a tap.
                        if (distance >= 30)
                        {
                            if (!m_isLockButtons)
                            {
                                float vecX = Input.mousePosition.x - m_ClickGachaBoxPos.x;
                                float vecY = Input.mousePosition.y - m_ClickGachaBoxPos.y;

                                // Atan2 returns -180..180 degrees; adding 360 and taking mod 360
                                // maps it to 0..360. For example, a drag of (60,-20) gives about
                                // -18.4, which becomes 341.6.
                                float degree = Mathf.Atan2(vecY, vecX) * Mathf.Rad2Deg;
                                degree = (degree + 360) % 360;

                                // A rightward drag (angle below 90 or above 270) slides right; the
                                // branch below handles angles strictly between 90 and 270. Exactly
                                // 90 or 270 (a pure vertical drag) matches neither. A slide only
                                // happens when the matching arrow is visible, and that arrow is
                                // hidden until the move finishes.
                                if ((degree >= 0 && degree < 90) || (degree < 360 && degree > 270))
                                {
                                    if (m_RightButton.gameObject.activeSelf)
                                    {
                                        m_RightButton.gameObject.SetActive(false);

                                        m_GachaBoxManager.SlideBoxesRight();
                                        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
                                        m_isMoving = true;
                                    }
                                }
                                else if (degree > 90 && degree < 270)
                                {
                                    if (m_LeftButton.gameObject.activeSelf)
                                    {
                                        m_LeftButton.gameObject.SetActive(false);

                                        m_GachaBoxManager.SlideBoxesLeft();
                                        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
                                        m_isMoving = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A tap draws only while the draw button is enabled, which needs at
                            // least 100 coins of the active type.
                            if (m_GachaButton.IsEnableButton())
                            {
                                m_isAnimationing = true;

                                m_GachaButton.SetEnableButton(false);

                                // Tap draws use Reality_Limit, the same as the draw button path.
                                PlayerParam param = StatusManager.Instance.GetRandomPlayerParam(
                                        (int)m_ActiveGachaType,
                                        StatusManager.GachaOption.Reality_Limit);
                                m_GachaResultPanal.PlayerParam = param;
                                m_GachaResultPanal.LastStatus = m_Status;

                                m_CurrentAnimator.SetTrigger("GachaGet");
                                // Invoke calls by method name, so renaming FadeOut silently stops
                                // the fade and the move to the result screen.
                                Invoke("FadeOut", 3.0f);
                                HideItem();

                                m_GachaButton.ShowButton(false);
                                m_BackButton.gameObject.SetActive(false);
                                m_RightButton.gameObject.SetActive(false);
                                m_LeftButton.gameObject.SetActive(false);
                                m_DebugButton.gameObject.SetActive(false);
                                m_DebugOnlySumoButton.gameObject.SetActive(false);

                                GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();

                                BpAnalyticsManager.Instance.SendGachaClickEvent(m_ActiveGachaType);

                                // SubCoin gets -100 for the active type only and updates the
                                // displayed coin panel. A debug draw deducts nothing and reports
                                // Coin.Type.Non to the result panel.
                                if (!m_isDebug)
                                {
                                    if (m_ActiveGachaType == Coin.Type.Gold)
                                    {
                                        m_CoinPanel.SubCoin(-100, 0, 0);
                                    }
                                    else if (m_ActiveGachaType == Coin.Type.Silver)
                                    {
                                        m_CoinPanel.SubCoin(0, -100, 0);
                                    }
                                    else if (m_ActiveGachaType == Coin.Type.Copper)
                                    {
                                        m_CoinPanel.SubCoin(0, 0, -100);
                                    }
                                    m_GachaResultPanal.CoinType = m_ActiveGachaType;
                                }
                                else
                                {
                                    m_GachaResultPanal.CoinType = Coin.Type.Non;
                                }
                            }
                        }
                    }

                    // Cleared on every release that followed a box press, whether or not it slid
                    // or drew.
                    m_ClickGachaBoxPos = Vector3.zero;
                }
            }
        }
    }

	/// <summary>
	/// Builds the model shown on this screen from the player's current model prefab and places it
	/// under m_PlayerBaseAnimator at local origin with unit scale. It swaps in the base animator's
	/// controller so the triggers fired here resolve against that controller. Does nothing when
	/// there is no GameManager.
	/// </summary>
	private void InitPlayerModel(){

		if(null == GameManager.Instance){
			return;
		}

		PlayerSetting setting = GameManager.Instance.Player.transform.GetComponent<PlayerSetting> ();
		GameObject prefab = setting.CurrentModel;

		m_CurrentModel = (GameObject)GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity);
		//現在のmodelをlayout cameraの下に入れる
		m_CurrentModel.transform.parent = m_PlayerBaseAnimator.transform;
		m_CurrentModel.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		m_CurrentModel.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		m_CurrentModel.transform.localRotation = Quaternion.Euler(Vector3.zero);

		//currentModelにあるanimatorをtitle用のanimatorに変える
		Animator anim = m_CurrentModel.GetComponent<Animator>();
		// After this, m_CurrentAnimator points at the instance's own Animator, not at
		// m_PlayerBaseAnimator.
		anim.runtimeAnimatorController = m_PlayerBaseAnimator.runtimeAnimatorController;
		m_CurrentAnimator = anim;

		//セットされたModelのlayerをUI_LAYERにする
		m_CurrentModel.layer = UI_LAYER_NO;

		// Some models use a different group name, so the second path is tried when the first is
		// absent.
		GameObject root = GetChildObj("Gri_R:Gri_G_Grp");

		if( root == null )
		{
			root = GetChildObj("Gri_R:Gri_Cube_G_Grp");
		}
		if (root != null)
		{
			ActiveObjChangeLayer(root);
		}

		root = null;
		//背中のアイテム
		string item_name = "Gri_R:Gri_MainC/" +
		                        "Gri_R:Gri_SH_ROOTJ/" + 
								"Item:SHRoot" ;

		root = GetChildObj(item_name);
		if(null != root)
		{
			ActiveObjChangeLayer(root);
		}

		root = null;
		//肩のアイテム
		item_name = "Gri_R:Gri_MainC/" +
			"Gri_R:Gri_SH_ROOTJ/" + 
				"Gri_R:Gri_SH_Spine01J/" + 
				"Gri_R:Gri_SH_Spine02J/" + 
				"Gri_R:Gri_SH_Spine03J/" + 
				"Gri_R:Gri_SH_SpineTopJ/" + 
				"Gri_R:Gri_SH_Neck01J/" + 
				"Item:SHNeck" ;

		root = GetChildObj(item_name);
		if(null != root)
		{
			ActiveObjChangeLayer(root);
		}

		//イベントを感知する
		SendEventController controller = m_CurrentModel.transform.GetComponent<SendEventController>();
		if(null != controller)
		{
			controller.H_SendAnimeEventHandller = ReceiveAnimeClipEvent;
		}
	}

	/// <summary>
	/// Looks up a slash-separated path below the current model's root and returns null when any
	/// part of it is missing.
	/// </summary>
	private GameObject GetChildObj(string path)
	{
		GameObject target = null;
		Transform target_t = m_CurrentModel.transform.FindChild(path);
		if(null != target_t)
		{
			target = target_t.gameObject;
		}

		return target;
	}

	/// <summary>
	/// Recursively sets the layer on active descendants only. An inactive child keeps its layer and
	/// so does its whole subtree, and the object passed in is not changed itself.
	/// </summary>
	private void ActiveObjChangeLayer(GameObject rObj)
	{
		//重ね順序がキャラクタより上になってしまうのを防ぐ
		foreach (Transform child in rObj.transform){
			if(child.gameObject.activeSelf){
				child.gameObject.layer = UI_LAYER_NO;
				ActiveObjChangeLayer(child.gameObject);
			}
		}
	}

	public void OnValueChange(UIButtonToggle bt, bool value) {
	}

    /// <summary>
    /// Does nothing when there is no StatusManager. Otherwise it toggles the arrow and back
    /// buttons' components, then re-checks the draw button against the active coin count, which
    /// overrides whatever enable state it had.
    /// </summary>
    private void UIButtonSetEnable(bool enable)
    {
		if(StatusManager.Instance != null)
        {
            _SetEnable(m_LeftButton, enable);
            _SetEnable(m_RightButton, enable);
            _SetEnable(m_BackButton, enable);

            // ガチャボタンに表示するコインの枚数を取得する
            int num = 0;
            if (m_ActiveGachaType == Coin.Type.Copper)
            {
                num = StatusManager.Instance.CopperCoinsCount;
            }
            else if (m_ActiveGachaType == Coin.Type.Silver)
            {
                num = StatusManager.Instance.SilverCoinsCount;
            }
            else if (m_ActiveGachaType == Coin.Type.Gold)
            {
                num = StatusManager.Instance.GoldCoinsCount;
            }
            _SetGachaButton(num);

        }
    }

    private void _SetEnable(UIButton button, bool enable)
    {
        if (button != null)
        {
            if (button.enabled != enable)
            {
                button.enabled = enable;
            }
        }
    }

    /// <summary>
    /// 100 is the cost of one draw, matching the -100 passed to SubCoin; exactly 100 coins enables
    /// it.
    /// </summary>
    private void _SetGachaButton(int num)
    {
        if (num < 100)
        {
            m_GachaButton.SetEnableButton(false);
        }
        else
        {
            m_GachaButton.SetEnableButton(true);
        }
    }

    /// <summary>
    /// Reuses the normal draw path: the draw button matches none of the arrow or back buttons in
    /// OnClickButton, so it draws, and m_isDebug skips the coin deduction. The flag is reset only
    /// in OnEnable.
    /// </summary>
    public void OnClickDebugButton()
    {
        m_isDebug = true;

        OnClickButton(m_GachaButton.Button);
    }

	/// <summary>
	/// Same sequence as a normal draw, but the result is always the PlayerParam named "GorioSumo"
	/// and no coins are deducted.
	/// </summary>
	public void OnClickDebugOnlySumoButton()
	{
		m_isDebug = true;
		m_isAnimationing = true;
		UIButtonSetEnable(false);

		m_GachaButton.SetEnableButton(false);

		PlayerParam param = StatusManager.Instance.GetPlayerParamWithName("GorioSumo");
		m_GachaResultPanal.PlayerParam = param;
		m_GachaResultPanal.LastStatus = m_Status;

		m_CurrentAnimator.SetTrigger ("GachaGet");
		Invoke ("FadeOut", 3.0f);
		HideItem ();

		m_GachaButton.ShowButton (false);
		//バックボタンはアニメーション中は非活性にしておく
		//アニメーションさきに遷移させたくない
		m_BackButton.gameObject.SetActive (false);
		m_RightButton.gameObject.SetActive (false);
		m_LeftButton.gameObject.SetActive (false);
		m_DebugButton.gameObject.SetActive(false);
		m_DebugOnlySumoButton.gameObject.SetActive(false);

		BpAnalyticsManager.Instance.SendGachaClickEvent(m_ActiveGachaType);
	}

	/// <summary>
	/// For the three named player params, deactivates every item root named "Item:SHRoot" on the
	/// model before the draw animation plays.
	/// </summary>
	private void HideItem()
	{
		PlayerSetting setting = GameManager.Instance.Player.transform.GetComponent<PlayerSetting> ();

		if(setting != null)
		{
			if (setting.Param.Name == "GorioPlane" || 
				setting.Param.Name == "GorioF1" ||
				setting.Param.Name == "GorioTrain")
			{
				MaterialChangerEx matchanger = m_CurrentModel.GetComponent<MaterialChangerEx>();
				if (matchanger != null)
				{
					for (int i = 0; i < matchanger.ItemRoots.Length; i++)
					{
						if (matchanger.ItemRoots[i].name == "Item:SHRoot")
						{
							matchanger.ItemRoots[i].gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Handles the arrow, back and draw buttons. A slide hides its arrow and both coin icons until
    /// FinishBoxMove shows the right ones again. Any other button is treated as the draw button.
    /// </summary>
    public void OnClickButton(UIButton button)
    {
        // Clicks during a slide are dropped, so the box manager never receives a second slide
        // before it reports the first one finished.
        if(m_isMoving)
        {
            return;
        }

        if (null != m_PlayerBaseAnimator)
        {
            UIButtonSetEnable(false);

            if (button == m_LeftButton)
            {
                m_LeftButton.gameObject.SetActive(false);
                m_CoinPanel.ShowCoinObject(Coin.Type.Gold, false);
                m_CoinPanel.ShowCoinObject(Coin.Type.Silver, false);

                m_GachaBoxManager.SlideBoxesLeft();
                m_isMoving = true;
            }
            else if (button == m_RightButton)
            {
                m_CoinPanel.ShowCoinObject(Coin.Type.Gold, false);
                m_CoinPanel.ShowCoinObject(Coin.Type.Silver, false);

                m_GachaBoxManager.SlideBoxesRight();
			    m_RightButton.gameObject.SetActive(false);
                m_isMoving = true;
            }
            else if (button == m_BackButton)
            {
				// Leaves the screen by restoring the status stored in LastStatus.
				GameManager.Instance.SetStatus(m_Status);
            }
            else
            {
                // Disabling the draw button here does not lower m_isAnimationing for taps; that
                // flag stays set until FadeOutFinish.
                m_isAnimationing = true;

                m_GachaButton.SetEnableButton(false);

                PlayerParam param = StatusManager.Instance.GetRandomPlayerParam(
                                        (int)m_ActiveGachaType,
                                        StatusManager.GachaOption.Reality_Limit);
                m_GachaResultPanal.PlayerParam = param;
                m_GachaResultPanal.LastStatus = m_Status;

                m_CurrentAnimator.SetTrigger("GachaGet");
                Invoke("FadeOut", 3.0f);
                HideItem();

                m_GachaButton.ShowButton(false);
                //バックボタンはアニメーション中は非活性にしておく
                //アニメーションさきに遷移させたくない
                m_BackButton.gameObject.SetActive(false);
                m_RightButton.gameObject.SetActive(false);
                m_LeftButton.gameObject.SetActive(false);
                m_DebugButton.gameObject.SetActive(false);
                m_DebugOnlySumoButton.gameObject.SetActive(false);

                if (!m_isDebug)
                {
                    if (m_ActiveGachaType == Coin.Type.Gold)
                    {
                        m_CoinPanel.SubCoin(-100, 0, 0);
                    }
                    else if (m_ActiveGachaType == Coin.Type.Silver)
                    {
                        m_CoinPanel.SubCoin(0, -100, 0);
                    }
                    else if (m_ActiveGachaType == Coin.Type.Copper)
                    {
                        m_CoinPanel.SubCoin(0, 0, -100);
                    }
                    m_GachaResultPanal.CoinType = m_ActiveGachaType;
                }
                else
                {
                    m_GachaResultPanal.CoinType = Coin.Type.Non;
                }

                BpAnalyticsManager.Instance.SendGachaClickEvent(m_ActiveGachaType);
            }
        }
    }

    /// <summary>
    /// Callback from the fade sprite when the fade-out ends. It marks the tutorial step done and
    /// hides result buttons in Tutorial5, then switches to GachaResult, turns off both gacha
    /// cameras, and destroys the model. m_isAnimationing is cleared last.
    /// </summary>
    public void FadeOutFinish()
	{
        if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial5)
        {
            StatusManager.Instance.PlayCounterManager.UnlockTutorial(PlayCounterManager.PlayMode.Tutorial5);
            m_GachaResultPanal.IsButtonHidden = true;
        }
        else
        {
            m_GachaResultPanal.IsButtonHidden = false;
        }
		GameManager.Instance.SetStatus(GameManager.GameStatus.GachaResult);
		m_GachaCamera.gameObject.SetActive(false);
		m_GachaBGCamera.gameObject.SetActive(false);
		Destroy(m_CurrentModel);
		m_isAnimationing = false;
	}

	/// <summary>
	/// Called by Invoke three seconds after a draw starts; the callback must be set before the fade
	/// object is activated.
	/// </summary>
	void FadeOut()
	{
		m_fade.FadeType = FadeSprite.FADE_TYPE.FADE_OUT;
		m_fade.SetCallBack(FadeOutFinish);
		m_fade.gameObject.SetActive(true);
	}

	/// <summary>
	/// Calls SetActive only when the state actually differs, and accepts null.
	/// </summary>
	public void ShowGameObject(GameObject gm,bool active){
		if(null != gm && gm.activeSelf != active){
			gm.SetActive(active);
		}
	}

	/// <summary>
	/// Receives float markers from model animation events. A value of 1 starts the current box's
	/// "GachaGet" animation. A value of 2 attaches a sparkle effect to the right palm joint. Other
	/// values are ignored.
	/// </summary>
	public void ReceiveAnimeClipEvent(float para)
	{
		if (para == 1.0f)
		{
			m_GachaBoxManager.CurrentBox.Animator.SetTrigger("GachaGet");
		}
		else if (para == 2.0f)
		{
			string item_name = "Gri_R:Gri_MainC/" +
			  	"Gri_R:Gri_SH_ROOTJ/" +
			   	"Gri_R:Gri_SH_Spine01J/" +
			   	"Gri_R:Gri_SH_Spine02J/" +
			   	"Gri_R:Gri_SH_Spine03J/" +
			   	"Gri_R:Gri_SH_SpineTopJ/" +
			   	"Gri_R:Gri_SH_rClavicleJ/" +
				"Gri_R:Gri_SH_rShoulderJ/" +
			   	"Gri_R:Gri_SH_rElbowJ/" +
			   	"Gri_R:Gri_SH_rWristJ/" +
			   	"Gri_R:Gri_SH_rPalmJ";
			Transform wrist_t = m_CurrentModel.transform.Find(item_name);
			if (null == m_ShinyEffectBase || null == wrist_t)
			{
				return;
			}
			// The effect is parented under the palm with a fixed local offset and aimed along the
			// joint's up axis, so it follows the hand. It is set to layer 5 before being
			// activated.
			GameObject effect = GameObject.Instantiate(m_ShinyEffectBase);
			effect.transform.parent = wrist_t.transform;
			effect.transform.localPosition = new Vector3(0.23f,0f,-0.2f);
			effect.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			effect.transform.forward = wrist_t.transform.up;
			effect.layer = 5;
			effect.SetActive(true);
		}
	}

    /// <summary>
    /// Called by GachaBoxManager when a slide ends, with the coin type of the box now in front.
    /// </summary>
    public void FinishBoxMove(Coin.Type type)
    {
        SetActiveGachaGetButton(type);
        UIButtonSetEnable(true);
    }

    /// <summary>
    /// Makes the given coin type active and clears m_isMoving. For Gold it shows the left arrow
    /// only, and for any other type the right arrow only; in locked mode both arrows are hidden.
    /// Coin icons switch between Gold and Silver to match.
    /// </summary>
    private void SetActiveGachaGetButton(Coin.Type type)
    {
        m_ActiveGachaType = type;
        m_GachaButton.SetCoinType((int)type);
        m_isMoving = false;

        if (type == Coin.Type.Gold)
        {
            if (m_isLockButtons)
            {
                if (m_LeftButton.gameObject.activeSelf)
                {
                    m_LeftButton.gameObject.SetActive(false);
                }
                if (m_RightButton.gameObject.activeSelf)
                {
                    m_RightButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!m_LeftButton.gameObject.activeSelf)
                {
                    m_LeftButton.gameObject.SetActive(true);
                }
                if (m_RightButton.gameObject.activeSelf)
                {
                    m_RightButton.gameObject.SetActive(false);
                }
                m_LeftButton.enabled = true;
            }

            m_CoinPanel.ShowCoinObject(Coin.Type.Gold, true);
            m_CoinPanel.ShowCoinObject(Coin.Type.Silver, false);
        }
        else
        {
            if (m_isLockButtons)
            {
                if (m_LeftButton.gameObject.activeSelf)
                {
                    m_LeftButton.gameObject.SetActive(false);
                }
                if (m_RightButton.gameObject.activeSelf)
                {
                    m_RightButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (m_LeftButton.gameObject.activeSelf)
                {
                    m_LeftButton.gameObject.SetActive(false);
                }
                if (!m_RightButton.gameObject.activeSelf)
                {
                    m_RightButton.gameObject.SetActive(true);
                }
                m_RightButton.enabled = true;
            }

            m_CoinPanel.ShowCoinObject(Coin.Type.Gold, false);
            m_CoinPanel.ShowCoinObject(Coin.Type.Silver, true);
        }
    }

    /// <summary>
    /// Setting this directly changes only the stored type; it does not update the draw button, the
    /// arrows or the coin icons as SetActiveGachaGetButton does.
    /// </summary>
    public Coin.Type ActiveGachaType
    {
        get { return m_ActiveGachaType; }
        set { m_ActiveGachaType = value; }
    }

	/// <summary>
	/// Should be set before the panel is shown, because the back button and the result panel both
	/// use it.
	/// </summary>
	public GameManager.GameStatus LastStatus
	{
		get { return m_Status; }
		set { m_Status = value; }
	}
}
