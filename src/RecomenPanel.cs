/*
 * Offers one character after a run: a random pick from StatusManager using Reality_Limit, or the
 * character named Gorio when the pick is missing or has no price. OnEnable rebuilds the panel each
 * time it is shown, either as a purchase offer for a locked character or as a level view for an
 * unlocked one, and turns the panel off when nothing can be offered. The buy button runs
 * PurchaseItem, which waits for the store and hands the result to OnPurchase. A successful
 * purchase and the retry button both select the character and return to the title.
 */
using UnityEngine;
using System.Collections;

public class RecomenPanel : MonoBehaviour
{
	[SerializeField]
	private ValrevelButton	m_BuyButton = null;
	[SerializeField]
	private UILabel m_BuyButtonLabel = null;
	[SerializeField]
	private UIButton m_RetryButton = null;
	[SerializeField]
	private UILabel m_GorioName = null;
	[SerializeField]
	private PlayerSetting	m_PlayerSetting = null;
	[SerializeField]
	private RealityBehaviour m_RealitySetting = null;
	[SerializeField]
	private UILabel m_LevelLabel = null;
	[SerializeField]
	private UISprite m_Gauge = null;
	[SerializeField]
	private GameObject m_Status = null;
	[SerializeField]
	private UISprite[] m_Backgrounds = null;
	[SerializeField]
	private GachaEffect m_GachaEffect = null;
	
	private PlayerParam	m_ActiveParam = null;
	public PlayerParam ActiveParam {
		set {
			m_ActiveParam = value;
		}
	}
	
	void OnEnable()
	{
		StoreManager.Instance.Refresh ();
		
		if (StatusManager.Instance != null) {
			m_ActiveParam = StatusManager.Instance.GetRandomPlayerParam (-1, StatusManager.GachaOption.Reality_Limit);
			// The fallback also replaces a pick that has no price even when that pick is already
			// unlocked.
			if (m_ActiveParam == null || string.IsNullOrEmpty (m_ActiveParam.MarketPrice)) {
				m_ActiveParam = StatusManager.Instance.GetPlayerParamWithName ("Gorio");
			}
			if (m_ActiveParam != null) {
				m_PlayerSetting.SetPlayerParam (m_ActiveParam, true);
				m_GorioName.text = LocalizedManager.Instance.GetLocalizedValue (m_ActiveParam.Name, m_ActiveParam.Name);
				m_RealitySetting.SetReality (m_ActiveParam.Reality);
				if (m_ActiveParam.IsLock) {
					m_RetryButton.gameObject.SetActive (false);
					m_BuyButton.gameObject.SetActive (true);
					m_Status.SetActive (false);
					
					for (int i=0; i<m_Backgrounds.Length; i++) {
						m_Backgrounds [i].transform.localScale = new Vector3 (1, 1, 1);
					}
					
					if (!string.IsNullOrEmpty (m_ActiveParam.MarketPrice)) {
						Debug.Log ("MarketPrice:" + m_ActiveParam.MarketPrice);
						m_BuyButtonLabel.text = m_ActiveParam.MarketPrice;
						m_BuyButton.Enable = true;
					} else {
						Debug.Log ("Not set MarketPrice");
						// Without a price there is no offer, so the panel turns itself off.
						this.gameObject.SetActive (false);
					}
				} else {
					m_RetryButton.gameObject.SetActive (true);
					m_BuyButton.gameObject.SetActive (false);
					m_Status.SetActive (true);
					if (m_ActiveParam.Level != PlayerParam.sMaxLevel) {
						float total = m_ActiveParam.NextTotalExperiences ();
						float exp = m_ActiveParam.NextExperiences ();
						if (total > 0) {
							// Fill = (total - exp) / total, so total 100 and exp 25 give 0.75.
							m_Gauge.fillAmount = (total - exp) / total;
						} else {
							m_Gauge.fillAmount = 0;
						}
					} else {
						m_Gauge.fillAmount = 1.0f;
					}
					
					m_LevelLabel.text = LocalizedManager.Instance.GetLocalizedValue ("Text_Level", "Lv");
					// Max level appends its text directly, while other levels append a space and
					// the number.
					if (m_ActiveParam.Level >= PlayerParam.sMaxLevel) {
						m_LevelLabel.text += LocalizedManager.Instance.GetLocalizedValue ("Text_MaxLevel", "Max");
					} else {
						m_LevelLabel.text += " " + m_ActiveParam.Level;
					}
					for (int i=0; i<m_Backgrounds.Length; i++) {
						m_Backgrounds [i].transform.localScale = new Vector3 (1, 1, 1);
					}
				}
				// The character display stays hidden until ShowGorio runs while the panel is
				// active.
				m_PlayerSetting.gameObject.SetActive(false);
			} else {
				this.gameObject.SetActive (false);
			}
		}
	}
	void OnDisable()
	{

	}
	
	void Start()
	{
		
	}
		
	void Update()
	{
	}
		
	public void ShowGorio()
	{
		if (this.gameObject.activeSelf) {
			m_PlayerSetting.gameObject.SetActive (true);
		}		
	}
	
	public void OnClickButton(UIButton button)
	{
		// The buy button is a ValrevelButton, so it is matched through the UIButton on its object;
		// a purchase starts only while the character is locked.
		if (button == m_BuyButton.GetComponent<UIButton> ()) {
			if (m_ActiveParam.IsLock) {
				StartCoroutine (PurchaseItem ());
			}
			
		} else if (button == m_RetryButton) {
			if (!m_ActiveParam.IsLock) {
				StatusManager.Instance.SelectPlayerParamID = m_ActiveParam.ID;
				GameManager.Instance.SetStatus (GameManager.GameStatus.Title, true);
				this.gameObject.SetActive (false);
			}
			
		} else {
			// Any other button closes the panel and plays the back sound.
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
			this.gameObject.SetActive (false);
		}
	}
	
	IEnumerator PurchaseItem ()
	{
		GameManager.Instance.ShowIndicator (true);
		StoreManager.Instance.Initialize ();
		yield return null;
		float st = Time.realtimeSinceStartup;
		bool notInit = true;
		// Polls every 0.2 seconds for up to 20 seconds of real time; on timeout only the indicator
		// is hidden.
		while (Time.realtimeSinceStartup - st <= 20) {
			if (StoreManager.Instance.Initialized ()) {
				notInit = false;
				break;
			}
			yield return new WaitForSeconds (0.2f);
		}
		if (notInit) {
			GameManager.Instance.ShowIndicator (false);
		} else {
			string storeID = StatusManager.Instance.GorioAsset.GetStoreID (m_ActiveParam.ID);
			StoreManager.Instance.BuyItem (OnPurchase, storeID, m_ActiveParam);
		}
		
		yield return null;
	}
	
	public void OnPurchase (string status, PlayerParam param)
	{
		// Success unlocks and selects the character and returns to the title; cancel changes
		// nothing.
		if (status == "success") {
			param.Unlock = true;
			m_ActiveParam = param;
			StatusManager.Instance.SelectPlayerParamID = m_ActiveParam.ID;
			GameManager.Instance.SetStatus (GameManager.GameStatus.Title, true);
			this.gameObject.SetActive (false);
		} else if (status == "cancel") {
			
		} else {
			// error
			if (status.IndexOf ("error") >= 0) {
				// The text after error must parse as an integer: error3 shows the connection
				// message, error12 shows the unknown one, and a non-numeric remainder shows no
				// dialog.
				string str = status.Replace ("error", string.Empty);
				int errorCode = -1;
				if (int.TryParse (str, out errorCode)) {
					string ok = LocalizedManager.Instance.GetLocalizedValue ("Text_OK", "OK");
					string no = LocalizedManager.Instance.GetLocalizedValue ("Text_Cancel", "No");
					// OK fills both the submit label and the third label.
					DialogManager.Instance.SetLabel (ok, no, ok);
					string message = LocalizedManager.Instance.GetLocalizedValue ("Error_Unknown", "不明なエラーが発生しました。");
					if (errorCode == 3) {
						message = LocalizedManager.Instance.GetLocalizedValue ("Error_Connect", "接続に失敗しました。");
					}
					DialogManager.Instance.ShowSubmitDialog (message);
				}
			}
		}
	}
}
