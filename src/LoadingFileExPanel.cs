/*
 * Loads two XML files through m_Connecter when the panel is enabled and returns to the title state
 * once both have been parsed. LoadEnd counts successful parses in m_iEndCount, and the back button
 * sets m_isCancel so that later callbacks neither count nor switch state.
 */
using UnityEngine;
using System;

/// <summary>
/// ローディングファイルEXパネル
/// </summary>
public class LoadingFileExPanel : MonoBehaviour
{
	[SerializeField]
	private BSWWWConnecter m_Connecter;
	private bool m_isCancel;
	private int m_iEndCount;
	
	void OnEnable()
	{
		if (m_Connecter != null)
		{
			// Reset on every enable, so a reopened panel waits for two fresh completions.
			m_isCancel = false;
			m_iEndCount = 0;
			m_Connecter.LoadFileData(
				"GameBalance.xml",
				LoadEnd );
			m_Connecter.LoadFileData(
				"CharacterSelect.xml",
				LoadEnd );
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// 戻る
	/// </summary>
	public void BackButton_OnClick()
	{
		m_isCancel = true;
		GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UIBack ).Play();
		GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
	}
	
	/// <summary>
	/// 読み込み終了
	/// </summary>
	/// <param name="url">対象URL</param>
	/// <param name="text">対象テキスト</param>
	public void LoadEnd( string url, string text )
	{
		if (!String.IsNullOrEmpty(text)
		&& !m_isCancel)
		{
			if (url.IndexOf("GameBalance.xml") >= 0
			&& StatusManager.Instance.BalanceManager.LoadText(text))
			{
				m_iEndCount++;
			}
			if (url.IndexOf("CharacterSelect.xml") >= 0
			&& StatusManager.Instance.GorioAsset.LoadXMLText(text))
			{
				m_iEndCount++;
				// Once character data is parsed, the player's PlayerSetting is refreshed from the
				// newly active parameters.
				PlayerSetting playerSetting = GameManager.Instance.Player.GetComponent<PlayerSetting>();
				if (playerSetting != null)
				{
					playerSetting.Param = StatusManager.Instance.GetActivePlayerParam();
					playerSetting.UpdatePlayerParam();
				}
			}
		}
		
		// Both files parsed gives 2. A failed or empty result leaves the count short, and the
		// panel stays open.
		if (m_iEndCount == 2
		&& !m_isCancel)
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
		}
	}
}
