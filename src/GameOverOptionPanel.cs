/*
 * Builds the option screen shown from game over and routes its button clicks through one handler.
 * Init shows the reminder setting and reads it from StatusManager. OnClickButton matches the
 * clicked button against the serialized fields and runs that button's action. The back button
 * reports Result through the inherited status callback. The restore button starts a coroutine that
 * waits for the store to initialize and then asks it to restore purchases. A dialog with the
 * outcome follows, and on success the game returns to the title.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームオーバーオプションパネル.
/// </summary>
public class GameOverOptionPanel : GameOverBasePanel
{
	/// <summary>
	/// 言語ボタン.
	/// </summary>
	[SerializeField] UIButton m_LanguageButton = null;
	/// <summary>
	/// レストアボタン.
	/// </summary>
	[SerializeField] UIButton m_RecoveryButton = null;
	/// <summary>
	/// クレジットボタン.
	/// </summary>
	[SerializeField] UIButton m_CreditButton = null;
	/// <summary>
	/// キャラクター情報ボタン.
	/// </summary>
	[SerializeField] UIButton m_CharacterInfoButton = null;
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	[SerializeField] UIButton m_BackButton = null;
	/// <summary>
	/// The reminder button's default color and this label always change together, in Init and in
	/// OnClickButton.
	/// </summary>
	[SerializeField] UIButton m_RemainderButton = null;
	[SerializeField] UILabel m_RemainderLabel = null;

	[SerializeField] UISlider m_BGMSlider = null;
	[SerializeField] UISlider m_SESlider = null;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init(){
		base.Init();
		// Skips the setup when the StatusManager singleton or the reminder button is missing; the
		// label is used without its own null check.
		if( StatusManager.Instance != null && m_RemainderButton != null ){
			if( StatusManager.Instance.IsRemainder ){
				m_RemainderButton.defaultColor = Color.white;
				m_RemainderLabel.text = "リマインダー ON";
			}else{
				// OFF uses an equal-component grey, 190/255 on each channel, in place of the white
				// used for ON.
				m_RemainderButton.defaultColor = new Color( 190.0f / 255.0f, 190.0f / 255.0f, 190.0f / 255.0f );
				m_RemainderLabel.text = "リマインダー OFF";
			}
		}
	}

	/// <summary>
	/// Raises the slider value change event.
	/// </summary>
	/// <param name="slider">Slider.</param>
	public void OnSliderValueChange(UISlider slider){
	}

	/// <summary>
	/// Raises the button click event.
	/// </summary>
	public void OnClickButton( UIButton button )
	{
		// Buttons are matched by reference, so each handler has to be wired to this exact
		// serialized instance.
		if( button == m_BackButton )
		{
			// The back sound and the Result report both depend on a status callback being set.
			if (m_CallbackStatus != null){
				GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
				m_CallbackStatus( GameOverPanel.ResultStatus.Result );
			}
		}else if( button == m_LanguageButton ){
			if (m_CallbackStatus != null){
				GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
			}
		}else if( button == m_CreditButton ){
			if (m_CallbackStatus != null){
				GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
			}
		}else if( button == m_CharacterInfoButton ){
			if (m_CallbackStatus != null){
				GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
			}
		}else if( button == m_RemainderButton ){
			// Unlike the other branches, the reminder toggle does not depend on the status
			// callback.
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();

			if( !StatusManager.Instance.IsRemainder ){
				StatusManager.Instance.IsRemainder = true;
				// Turning the reminder on asks for notification permission if it has not been
				// granted yet; turning it off asks for nothing.
				if( !LocaleNotificationManager.Instance.IsPermit() ){
					LocaleNotificationManager.Instance.PermitNotification();
				}
				//リマインダーボタン
				m_RemainderButton.defaultColor = Color.white;
				m_RemainderLabel.text = "リマインダー ON";
			}else{
				StatusManager.Instance.IsRemainder = false;
				m_RemainderButton.defaultColor = new Color( 190.0f / 255.0f, 190.0f / 255.0f, 190.0f / 255.0f );
				m_RemainderLabel.text = "リマインダー OFF";
			}
		}else if( button == m_RecoveryButton ){
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
			StartCoroutine (RestoreItem ());
		}
	}

	/// <summary>
	/// Restores the item.
	/// </summary>
	/// <returns>The item.</returns>
	IEnumerator RestoreItem()
	{
		// The indicator stays up until the restore callback runs or the wait below times out.
		GameManager.Instance.ShowIndicator (true);
		StoreManager.Instance.Initialize ();

		// Waits one frame after Initialize before the first check.
		yield return null;

		// Checks every 0.2 s, for at most about 100 checks, until 20 s of real time have passed
		// since the start.
		float st = Time.realtimeSinceStartup;
		bool notInit = true;
		while (Time.realtimeSinceStartup - st <= 20.0f) {
			if (StoreManager.Instance.Initialized ()) {
				notInit = false;
				break;
			}
			yield return new WaitForSeconds (0.2f);
		}
		
		// On timeout the indicator is hidden and no restore is attempted.
		if (notInit) {
			GameManager.Instance.ShowIndicator (false);
		} else {
			StoreManager.Instance.Restore(new StoreManager.RestoreTransactions(CallbackRestoreTransactions));
		}

		yield return null;
	}

	/// <summary>
	/// Callbacks the restore transactions.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	public void CallbackRestoreTransactions(bool success)
	{
		string okText = LocalizedManager.Instance.GetLocalizedValue ("Text_OK", "OK");
		string cancelText = LocalizedManager.Instance.GetLocalizedValue ("Text_Cancel", "NO");
		DialogManager.Instance.SetLabel (okText, cancelText, okText);
		string text = string.Empty;
		if (success) {
			// Each lookup passes a fallback text that is used as the default.
			text = LocalizedManager.Instance.GetLocalizedValue ("Restore_Success", "購入を復元しました。");
		} else {
			text = LocalizedManager.Instance.GetLocalizedValue ("Restore_Error", "購入の復元に失敗しました。");
		}
		// Only a successful restore moves the game to Title, once the dialog is closed; after a
		// failure the player stays on this screen.
		DialogManager.Instance.ShowSubmitDialog (text, (bool result) => {
			if (success) {
				GameManager.Instance.SetStatus (GameManager.GameStatus.Title, false);
			}
		});
	}
}
