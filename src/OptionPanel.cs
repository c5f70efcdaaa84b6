/*
 * Shows and toggles the sound and reminder flags held by StatusManager, opens other screens and
 * restores store purchases. OnEnable syncs each toggle's off filter and localized ON/OFF label
 * with its flag, activates the sub-map camera, shows the ranking button only after social sign-in
 * has finished, and lowers the input lock. OnClickButton dispatches on which button was pressed,
 * and leaving for another screen raises m_LockCollider; BackSetup undoes the camera and lock
 * setup. RestoreItem polls the store under one time limit, while CallbackRestoreTransactions
 * reports the result through m_IsRestore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オプションパネル
/// </summary>
public class OptionPanel : MonoBehaviour
{
	[SerializeField]
	private UIButton m_LanguageButton;
	[SerializeField]
	private UIButton m_RecoveryButton;
	[SerializeField]
	private UIButton m_CreditButton;
	[SerializeField]
	private UIButton m_CharacterInfoButton;
	[SerializeField]
	private UIButton m_StoryInfoButton;
	[SerializeField]
	private UIButton m_BackButton;
	[SerializeField]
	private UIButton m_RemainderButton;
	[SerializeField]
	private UIButton m_SoundButton;
	[SerializeField]
	private UISprite m_RemainderOffFilter;
	[SerializeField]
	private UISprite m_SoundOffFilter;
	[SerializeField]
	private UIButton m_RankingButton;
	[SerializeField]
	private UIButton m_ContentInfoButton;
	
	[SerializeField]
	private UILabel m_RemainderLabel;
	[SerializeField]
	private UILabel m_SoundLabel;
	[SerializeField]
	private UISlider m_BGMSlider;
	[SerializeField]
	private UISlider m_SESlider;
	[SerializeField]
	private Camera m_SubMapCamera;
	
	/// <summary>
	/// While this is set, the next release of the primary mouse button clears it and plays the tap
	/// sound once.
	/// </summary>
	[SerializeField]
	private bool m_isSliderTap;
	
	[SerializeField]
	private GameObject m_LockCollider;
	
	/// <summary>
	/// Set by CallbackRestoreTransactions; RestoreItem polls it to end its wait.
	/// </summary>
	[SerializeField]
	private bool m_IsRestore;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_isSliderTap)
		{
			if(Input.GetMouseButtonUp(0))
			{
				m_isSliderTap = false;
				GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
			}
		}
	}
	
	void OnEnable()
	{
		if (StatusManager.Instance != null)
		{
			if (m_RemainderButton != null)
			{
				if (StatusManager.Instance.IsRemainder)
				{
					// The off filter is shown exactly when the flag is false, and the label reads
					// the localized name plus ON or OFF.
					if (m_RemainderOffFilter.gameObject.activeSelf)
					{
						m_RemainderOffFilter.gameObject.SetActive(false);
					}
					m_RemainderLabel.text = LocalizedManager.Instance.GetLocalizedValue("Option_Remainder", "Remainder");
					m_RemainderLabel.text += " " + LocalizedManager.Instance.GetLocalizedValue("Text_ON", "ON");
				}
				else
				{
					if (!m_RemainderOffFilter.gameObject.activeSelf)
					{
						m_RemainderOffFilter.gameObject.SetActive(true);
					}
					m_RemainderLabel.text = LocalizedManager.Instance.GetLocalizedValue("Option_Remainder", "Remainder");
					m_RemainderLabel.text += " " + LocalizedManager.Instance.GetLocalizedValue("Text_OFF", "OFF");
				}
			}
			
			if (m_SoundButton != null)
			{
				if (StatusManager.Instance.IsSound)
				{
					if (m_SoundOffFilter.gameObject.activeSelf)
					{
						m_SoundOffFilter.gameObject.SetActive(false);
					}
					m_SoundLabel.text = LocalizedManager.Instance.GetLocalizedValue("Option_Sound", "Sound");
					m_SoundLabel.text += " " + LocalizedManager.Instance.GetLocalizedValue("Text_ON", "ON");
				}
				else
				{
					if (!m_SoundOffFilter.gameObject.activeSelf)
					{
						m_SoundOffFilter.gameObject.SetActive(true);
					}
					m_SoundLabel.text = LocalizedManager.Instance.GetLocalizedValue("Option_Sound", "Sound");
					m_SoundLabel.text += " " + LocalizedManager.Instance.GetLocalizedValue("Text_OFF", "OFF");
				}
			}
		}
		
		if (m_SubMapCamera != null)
		{
			if (!m_SubMapCamera.gameObject.activeSelf)
			{
				m_SubMapCamera.gameObject.SetActive(true);
			}
		}
		
		// Ranking is offered only once social authentication has finished.
		if (SocialRankingManager.IsAuthFinish())
		{
			m_RankingButton.gameObject.SetActive(true);
		}
		else
		{
			m_RankingButton.gameObject.SetActive(false);
		}
		
		// The lock is lowered on every enable, so the panel accepts taps again.
		if (m_LockCollider.activeSelf)
		{
			m_LockCollider.SetActive(false);
		}
	}
	
	public void BackSetup()
	{
		if (m_SubMapCamera != null)
		{
			if (m_SubMapCamera.gameObject.activeSelf)
			{
				m_SubMapCamera.gameObject.SetActive(false);
			}
		}
		
		// The lock is raised so that taps cannot reach this panel's buttons after it is left.
		if (!m_LockCollider.activeSelf)
		{
			m_LockCollider.SetActive(true);
		}
	}
	
	public void OnSliderValueChange(UISlider slider)
	{
	}
	
	public void OnClickButton(UIButton button)
	{
		if (button == m_BackButton)
		{
			// BackSetup turns off the sub-map camera and raises the lock before the switch to the
			// title state.
			BackSetup();
			GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
		}
		else
		if (button == m_LanguageButton)
		{
			// Each navigation button switches the game state and raises the lock.
			GameManager.Instance.SetStatus( GameManager.GameStatus.Language );
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
		}
		else
		if (button == m_CreditButton)
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.Credit );
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
		}
		else
		if (button == m_ContentInfoButton)
		{
			// This button and the character info button both open the same CharacterInfo state.
			GameManager.Instance.SetStatus( GameManager.GameStatus.CharacterInfo );
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
		}
		else
		if (button == m_CharacterInfoButton)
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.CharacterInfo );
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
		}
		else
		if (button == m_StoryInfoButton)
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.StoryInfo );
			if (!m_LockCollider.activeSelf)
			{
				m_LockCollider.SetActive(true);
			}
		}
		else
		if (button == m_RankingButton)
		{
			SocialRankingManager.ShowLeaderboradUI();
		}
		else
		if (button == m_SoundButton)
		{
			ValrevelButton offerButton = m_SoundButton.GetComponent<ValrevelButton>();
			
			string buttonText = LocalizedManager.Instance.GetLocalizedValue("Option_Sound", "Sound");
			// Flips the sound flag and keeps the filter and label in step with the new value,
			// matching what OnEnable shows.
			if (!StatusManager.Instance.IsSound)
			{
				if (m_SoundOffFilter.gameObject.activeSelf)
				{
					m_SoundOffFilter.gameObject.SetActive(false);
				}
				StatusManager.Instance.IsSound = true;
				buttonText += " " + LocalizedManager.Instance.GetLocalizedValue("Text_ON", "ON");
				m_SoundLabel.text = buttonText;
			}
			else
			{
				if (!m_SoundOffFilter.gameObject.activeSelf)
				{
					m_SoundOffFilter.gameObject.SetActive(true);
				}
				StatusManager.Instance.IsSound = false;
				buttonText += " " + LocalizedManager.Instance.GetLocalizedValue("Text_OFF", "OFF");
				m_SoundLabel.text = buttonText;
			}
			
		}
		else
		if (button == m_RemainderButton)
		{
			ValrevelButton facebookButton = m_RemainderButton.GetComponent<ValrevelButton>();
			
			string buttonText = LocalizedManager.Instance.GetLocalizedValue("Option_Remainder", "Remainder");
			if (!StatusManager.Instance.IsRemainder)
			{
				if (m_RemainderOffFilter.gameObject.activeSelf)
				{
					m_RemainderOffFilter.gameObject.SetActive(false);
				}
				StatusManager.Instance.IsRemainder = true;
				
				// Turning reminders on also asks for notification permission when it has not been
				// granted.
				if (!LocaleNotificationManager.Instance.IsPermit())
				{
					LocaleNotificationManager.Instance.PermitNotification();
				}
				buttonText += " " + LocalizedManager.Instance.GetLocalizedValue("Text_ON", "ON");
				m_RemainderLabel.text = buttonText;
			}
			else
			{
				if (!m_RemainderOffFilter.gameObject.activeSelf)
				{
					m_RemainderOffFilter.gameObject.SetActive(true);
				}
				StatusManager.Instance.IsRemainder = false;
				buttonText += " " + LocalizedManager.Instance.GetLocalizedValue("Text_OFF", "OFF");
				m_RemainderLabel.text = buttonText;
			}
		}
		else if (button == m_RecoveryButton)
		{
			StartCoroutine(RestoreItem());
		}
	}
	
	private IEnumerator RestoreItem()
	{
		// 画面全体をロックして通信中のスピナーを出す
		GameManager.Instance.ShowIndicator(true);
		// m_LockCollider blocks input for the whole restore and is lowered at the end of every
		// path through the coroutine.
		m_LockCollider.SetActive(true);
		StoreManager.Instance.Initialize();
		
		// One frame passes after Initialize before the first poll.
		yield return null;
		
		// Both waits share st, so store start-up and the restore together get 20 seconds of real
		// time. If start-up takes 15 s, the restore has about 5 s left.
		float st = Time.realtimeSinceStartup;
		bool notInit = true;
		// 初期化完了を待ちます
		while (Time.realtimeSinceStartup - st <= 20f)
		{
			if (StoreManager.Instance.Initialized())
			{
				notInit = false;
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		// 初期化が完了しなければスピナーを消します
		if(notInit == true)
		{
			// If the store never starts, the spinner is hidden without any dialog.
			GameManager.Instance.ShowIndicator(false);
		}
		else
		{
			// Cleared before Restore so that a flag left over from an earlier restore does not end
			// the wait.
			m_IsRestore = false;
			// 購入の復元を開始します
			StoreManager.Instance.Restore(CallbackRestoreTransactions);
			// 購入の復元完了を待ちます
			while (Time.realtimeSinceStartup - st <= 20f)
			{
				if (m_IsRestore)
				{
					break;
				}
				yield return new WaitForSeconds(0.2f);
			}
			
			// 購入の復元に失敗したとき
			if(!m_IsRestore)
			{
				// 購入の復元に失敗しました
				string message = string.Empty;
				// Reached only on timeout, because a received callback sets m_IsRestore and shows
				// its own dialog.
				message = "購入の復元に失敗しました。";
				DialogManager.Instance.ShowSubmitDialog(message, resutl =>
				{
					Debug.Log("Close Dialog");
				} );
				GameManager.Instance.ShowIndicator(false);
			}
			else
			{
				GameManager.Instance.ShowIndicator(false);
			}
		}
		
		m_LockCollider.SetActive(false);
		yield return null;
	}
	
	// 購入の復元完了時に呼ばれます
	public void CallbackRestoreTransactions(bool success)
	{
		DialogManager.Instance.SetLabel("OK", "No", "OK");
		string message = string.Empty;
		// The flag is set first, which ends RestoreItem's polling loop whether or not the restore
		// succeeded.
		m_IsRestore = true;
		if (success)
		{
			message = "購入を復元しました。";
		}
		else
		{
			message = "購入の復元に失敗しました。";
		}
		DialogManager.Instance.ShowSubmitDialog(message, resutl =>
		{
			// Only a successful restore leaves the options screen, and only after the dialog is
			// closed.
			if (success)
			{
				BackSetup();
				GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
			}
		} );
	}
}
