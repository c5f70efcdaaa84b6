using UnityEngine;

/// <summary>
/// ゲームオーバークレジットパネル.
/// </summary>
public class GameOverCreditPanel : GameOverBasePanel
{
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	[SerializeField] UIButton m_BackButton = null;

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
	}

	/// <summary>
	/// Raises the back button click event.
	/// </summary>
	public void OnClickButton( UIButton button )
	{
		if( button == m_BackButton )
		{
			// The back sound plays only when a status callback has been set.
			if (m_CallbackStatus != null){
				GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
			}
		}
	}
}
