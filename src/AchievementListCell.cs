/*
 * Draws one achievement row from its bound AchievementData: a localized description, the reward
 * number, progress text, coin color, and styling for the locked, unlocked or cleared state. The
 * owning list sets Data and CallbackSelectCell and then calls ShowData. A click passes the data
 * and the world position of m_SelectItemPos to that callback, then redraws the row. Inside
 * ShowData the coin step must run before the status step, because the status step uses the
 * Animator that the coin step picks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 実績一行.
/// AchievementListとは別物.
/// </summary>
public class AchievementListCell : MonoBehaviour {
	[SerializeField] private NumberLabel 	m_RewordUnit;
	[SerializeField] private UILabel		m_DescriptionText;
	[SerializeField] private UILabel 		m_ReleaseCountLabel;
	[SerializeField] private UISprite 		m_LockIcon;
	[SerializeField] private UISprite 		m_UnlockIcon;
	[SerializeField] private UISprite		m_Background;
	[SerializeField] private GameObject 	m_Clear;
	[SerializeField] private UISprite 		m_Filter;
	[SerializeField] private GameObject 	m_GoldCoin;
	[SerializeField] private GameObject 	m_SilverCoin;
	[SerializeField] private GameObject 	m_BronzeCoin;

	[SerializeField] private Transform 		m_SelectItemPos;

	/// <summary>
	/// Receives the clicked row's data and a world position; the list forwards it to its own owner.
	/// </summary>
	public delegate void SelectCell(AchievementData data, Vector3 position);
	
	private AchievementData m_Data;
	public AchievementData Data { get{ return m_Data;} set{ m_Data = value;}}

	private SelectCell	m_SelectCell;
	public SelectCell CallbackSelectCell { get{ return m_SelectCell;} set{ m_SelectCell = value;}}

	/// <summary>
	/// Set by the coin step in ShowData; if RewordType matches none of coin0, coin1 or coin2, the
	/// Animator from an earlier call is kept.
	/// </summary>
	private Animator m_Animator;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//タップ確定
	private void OnClick()
	{
		if(m_SelectCell != null)
		{
			// The position comes from the m_SelectItemPos child, not from the pointer.
			m_SelectCell(m_Data, m_SelectItemPos.position);
		}
		
		// Redraws after the callback, which may have changed the row's status.
		ShowData();
	}

	// テキスト取得.
	private string GetDescriptionLocalize(AchievementData data)
	{
		// A genre matching none of the branches leaves this empty, so the row shows no
		// description.
		string description = string.Empty;

		if(data.Genre == "Level")
		{
			// Each genre uses a fixed localization key, with the record's Description passed along
			// as the second argument.
			description = LocalizedManager.Instance.GetLocalizedValue("A_Level", data.Description);
		}
		else if(data.Genre == "PlayTime")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_PlayTime", data.Description);
		}
		else if(data.Genre == "HighScore")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_HighScore", data.Description);
		}
		else if(data.Genre == "TotalSubCharacter")
		{
			// This genre uses the key A_TotalCoinCount, which does not follow the genre name.
			description = LocalizedManager.Instance.GetLocalizedValue("A_TotalCoinCount", data.Description);
		}
		else if(data.Genre == "UnlockCharacter")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_UnlockCharacter", data.Description);
		}
		else if(data.Genre == "GameOverFromRock")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_GameOverFromRock", data.Description);
		}
		else if(data.Genre == "GameOverFromTrap")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_GameOverFromTrap", data.Description);
		}
		else if(data.Genre == "GameOverFromFall")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_GameOverFromFall", data.Description);
		}
		else if(data.Genre == "GameOverFromTimeup")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_GameOverFromTimeup", data.Description);
		}
		else if(data.Genre == "GetBananaCount")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_GetBananaCount", data.Description);
		}
		else if(data.Genre == "BreakRockCount")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_BreakRockCount", data.Description);
		}
		else if(data.Genre == "SuperJumpCount")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_SuperJumpCount", data.Description);
		}
		else if(data.Genre == "BatchyHitCount")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_BatchyHitCount", data.Description);
		}
		else if(data.Genre == "AllCostumeLevel")
		{
			description = LocalizedManager.Instance.GetLocalizedValue("A_AllCostumeLevel", data.Description);
		}

		// Fills the [releaseCount] placeholder with the raw ReleaseValue string.
		description = description.Replace("[releaseCount]", data.ReleaseValue);
		
		// The release type is looked up only when its placeholder is present, with ReleaseType as
		// the key and "Gorio" as the second argument.
		if(description.IndexOf("[releaseType]") >= 0)
		{
			description = description.Replace("[releaseType]", LocalizedManager.Instance.GetLocalizedValue(data.ReleaseType, "Gorio"));
		}

		return description;
	}
	
	// 表示を更新.
	public void ShowData()
	{
		if(m_Data != null)
		{
			if(m_DescriptionText != null)
			{
				m_DescriptionText.text = GetDescriptionLocalize(m_Data); 
			}

			if(m_RewordUnit != null)
			{
				m_RewordUnit.Number = m_Data.RewordIntValue;
			}
	
			if(m_ReleaseCountLabel != null)
			{
				if(m_Data.Status == AchievementData.DataStatus.Unlock)
				{
					// Unlocked rows show "TAP" instead of a percentage, prompting the player to
					// claim the reward.
					m_ReleaseCountLabel.text = "TAP";
				}
				else if(m_Data.Genre == "UnlockCharacter" && m_Data.ReleaseValue == "ALL")
				{
					int iPlayerCount = StatusManager.Instance.GetDefaultLockPlayerParamCount();
					
					// Integer percentage that truncates: a Counter of 3 against 8 default-locked
					// players gives 300/8 = 37, shown as "37%".
					m_ReleaseCountLabel.text = ((m_Data.Counter * 100) / iPlayerCount) + "%";;
				}
				else if(m_Data.Genre == "AllCostumeLevel")
				{				
					List<PlayerParam> playerParams = StatusManager.Instance.GorioAsset.PlayerParams;

					if(playerParams != null)
					{
						// Progress is measured against the number of player parameters in the
						// asset; if that list is null, the label keeps its old text.
						m_ReleaseCountLabel.text = ((m_Data.Counter * 100) / playerParams.Count) + "%";
					}
				}
				else
				{
					// General case against ReleaseIntValue; a Counter of 45 with a ReleaseIntValue
					// of 60 gives 4500/60 = 75, shown as "75%".
					m_ReleaseCountLabel.text = ((m_Data.Counter * 100) / m_Data.ReleaseIntValue) + "%";
				}
			}

			// コインの色変更.

			{
				// coin0 shows only the bronze coin, coin1 only the silver and coin2 only the gold,
				// and the Animator is taken from whichever coin is shown.
				if(m_Data.RewordType == "coin0")
				{
					if(m_GoldCoin != null)
					{
						m_GoldCoin.gameObject.SetActive(false);
					}
					if(m_SilverCoin != null)
					{
						m_SilverCoin.gameObject.SetActive(false);
					}
					if(m_BronzeCoin != null)
					{
						m_BronzeCoin.gameObject.SetActive(true);
					}

					
					if(m_BronzeCoin != null)
					{
						m_Animator = m_BronzeCoin.GetComponent<Animator>();
					}
				}
				else if(m_Data.RewordType == "coin1")
				{
					if(m_GoldCoin != null)
					{
						m_GoldCoin.gameObject.SetActive(false);
					}
					if(m_SilverCoin != null)
					{
						m_SilverCoin.gameObject.SetActive(true);
					}
					if(m_BronzeCoin != null)
					{
						m_BronzeCoin.gameObject.SetActive(false);
					}

					if(m_SilverCoin != null)
					{
						m_Animator = m_SilverCoin.GetComponent<Animator>();
					}
				}
				else if(m_Data.RewordType == "coin2")
				{
					if(m_GoldCoin != null)
					{
						m_GoldCoin.gameObject.SetActive(true);
					}
					if(m_SilverCoin != null)
					{
						m_SilverCoin.gameObject.SetActive(false);
					}
					if(m_BronzeCoin != null)
					{
						m_BronzeCoin.gameObject.SetActive(false);
					}

					if(m_GoldCoin != null)
					{
						m_Animator = m_GoldCoin.GetComponent<Animator>();
					}
				}
			}

			// 状態別にスプライトを変更.
			if(m_Data.Status == AchievementData.DataStatus.Lock)
			{
				// Locked rows show progress, the lock icon and the filter overlay, and never the
				// clear mark.
				m_ReleaseCountLabel.gameObject.SetActive(true);
				m_LockIcon.gameObject.SetActive(true);
				m_Filter.gameObject.SetActive(true);
				m_UnlockIcon.gameObject.SetActive(false);
				m_DescriptionText.color = Color.black;
								
				// Locked and unlocked rows share this background color; cleared rows use a
				// different one.
				m_Background.color = new Color(0.11372549f, 0.8235294f, 0.1254902f, 1.0f);

				m_Clear.SetActive(false);
				
				// ロック中はコインの回転を外す.
				if(m_Animator != null)
				{
					m_Animator.enabled = false;
					// Stopping the Animator leaves the coin at whatever angle it had reached, so
					// its first child is set back to zero rotation about the up axis.
					m_Animator.transform.GetChild(0).localRotation = Quaternion.AngleAxis(0.0f, Vector3.up);
				}
			}
			else if(m_Data.Status == AchievementData.DataStatus.Unlock)
			{
				m_ReleaseCountLabel.gameObject.SetActive(false);
				m_LockIcon.gameObject.SetActive(false);
				m_Filter.gameObject.SetActive(false);
				m_DescriptionText.color = Color.black;
				m_UnlockIcon.gameObject.SetActive(true);
				m_Background.color = new Color(0.11372549f, 0.8235294f, 0.1254902f, 1.0f);
				m_Clear.SetActive(false);
				
				// コインを回転.
				if(m_Animator != null)
				{
					m_Animator.enabled = true;
					// Restarts the rotation clip from its beginning on layer 0 each time the row
					// is redrawn.
					m_Animator.Play("CoinRotate", 0, 0);
				}
			}
			else	// Clear
			{
				// Any status other than Lock or Unlock is drawn as cleared.
				m_ReleaseCountLabel.gameObject.SetActive(false);
				m_LockIcon.gameObject.SetActive(false);
				m_UnlockIcon.gameObject.SetActive(false);
				m_DescriptionText.color = Color.black;
				m_Filter.gameObject.SetActive(false);
				
				m_Background.color = new Color(1.0f, 0.8509804f, 0.21176471f, 1.0f);

				// Cleared is the only state that shows the clear mark.
				m_Clear.SetActive(true);
				
				// クリア済みはコインの回転を外す.
				if(m_Animator != null)
				{
					m_Animator.enabled = false;
					m_Animator.transform.GetChild(0).localRotation = Quaternion.AngleAxis(0.0f, Vector3.up);
				}
			}
		}
	}
}
