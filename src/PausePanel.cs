/*
 * Runs the pause screen, which can resume the game or, after a native Android confirmation dialog,
 * return to the title. The dialog's Java click listeners only set IsPositiveButtonClick or
 * IsNegativeButtonClick, and Update consumes those flags on Unity's main thread. A toggle
 * mirroring the game panel's IsHideDebugButton is shown when StatusManager enables it.
 */
using UnityEngine;

/// <summary>
/// ポーズパネル
/// </summary>
public class PausePanel : MonoBehaviour
{
	[SerializeField]
	private GamePanel m_GamePanel;
	[SerializeField]
	private UIToggle m_HideButton;
	
	/// <summary>
	/// The listeners set these from the Android UI thread; Update reads and clears them.
	/// </summary>
	public bool IsPositiveButtonClick = false;
	public bool IsNegativeButtonClick = false;
	
	void OnEnable()
	{
		// The hide toggle exists only when the super jump button is enabled, and it starts from
		// the game panel's current value.
		if (StatusManager.Instance != null
		&& StatusManager.Instance.IsShowSuperJumpButton)
		{
			m_HideButton.gameObject.SetActive(true);
			if (m_GamePanel != null)
			{
				m_HideButton.value = m_GamePanel.IsHideDebugButton;
			}
		}
		else
		{
			m_HideButton.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsPositiveButtonClick)
		{
			IsPositiveButtonClick = false;
			GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UIBack ).Play();
			GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
		}
		else
		if (IsNegativeButtonClick)
		{
			// A negative answer just clears the flag and leaves the pause screen as it is.
			IsNegativeButtonClick = false;
		}
	}
	
	public void ChangeValue()
	{
		if (m_GamePanel != null)
		{
			m_GamePanel.IsHideDebugButton = m_HideButton.value;
		}
	}
	
	public void OnClick_ReturnToGame()
	{
		GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UIBack ).Play();
		GameManager.Instance.SetStatus( GameManager.GameStatus.Game );
	}

	public void OnClickSoundButton()
	{}

	public void OnClick_ReturnToTile()
	{
		string message = LocalizedManager.Instance.GetLocalizedValue("Pause_BackToTitle", "タイトルへ戻ります。よろしいですか？");
		PausePositiveButtonListner pl = new PausePositiveButtonListner(this);
		PauseNegativeButtonListner nl = new PauseNegativeButtonListner(this);
		
		// AndroidJavaClass needs the Android player, and the dialog is built inside runOnUiThread
		// because Android views are created on its UI thread.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// The dialog is not cancelable, so it closes only through its Ok or No button.
		activity.Call( "runOnUiThread", new AndroidJavaRunnable(() =>
		{
			// AlertDialogを作成.
			AndroidJavaObject _AlertDialog = new AndroidJavaObject("android.app.AlertDialog$Builder",activity);
			// setMessage.
			_AlertDialog.Call<AndroidJavaObject>("setMessage",message);
			// setCancelable.
			_AlertDialog.Call<AndroidJavaObject>("setCancelable",false);
			// setPositiveButton.
			_AlertDialog.Call<AndroidJavaObject>("setPositiveButton","Ok",pl);
			// setNegativeButton.
			_AlertDialog.Call<AndroidJavaObject>("setNegativeButton","No",nl);
			// create
			AndroidJavaObject _AlertDialog_Create = _AlertDialog.Call<AndroidJavaObject>("create");
			// show.
			_AlertDialog_Create.Call("show");
		}));
	}
	
	/// <summary>
	/// 外部表示：はい
	/// </summary>
	public class PausePositiveButtonListner : AndroidJavaProxy
	{
		private PausePanel m_PausePanel;
		public PausePositiveButtonListner(PausePanel pausePanel)
			: base ("android.content.DialogInterface$OnClickListener")
		{
			m_PausePanel = pausePanel;
		}
		public void onClick(AndroidJavaObject obj, int which)
		{
			// 表示したダイアログのボタンが押された時の処理.
			Debug.Log("onClick p");
			// Update turns this flag into the back sound and the switch to the title state.
			m_PausePanel.IsPositiveButtonClick = true;
		}
	}
	
	/// <summary>
	/// 外部表示：いいえ
	/// </summary>
	public class PauseNegativeButtonListner : AndroidJavaProxy
	{
		private PausePanel m_PausePanel;
		public PauseNegativeButtonListner(PausePanel pausePanel)
			: base ("android.content.DialogInterface$OnClickListener")
		{
			m_PausePanel = pausePanel;
		}
		public void onClick(AndroidJavaObject obj, int which)
		{
			// 表示したダイアログのボタンが押された時の処理.
			Debug.Log("onClick n");
			m_PausePanel.IsNegativeButtonClick = true;
		}
	}
}
