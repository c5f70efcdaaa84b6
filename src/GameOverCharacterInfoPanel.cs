using UnityEngine;

public class GameOverCharacterInfoPanel : GameOverBasePanel {

	
	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


	// privateフィールド
	[SerializeField]
	private UIButton m_BackButton;
	
	/// <summary>
	/// パネルの初期化
	/// </summary>
	protected override void Init() 
	{
		base.Init();
	}

	public void OnClickButton( UIButton button ) 
	{
		if ( button == m_BackButton ) 
		{
			// The back sound plays only when a status callback has been assigned.
			if ( m_CallbackStatus != null ) 
			{
				// SE
				GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UIBack ).Play();
			}
		}
	}
}	
