using UnityEngine;

/// <summary>
/// ゲームオーバー言語パネル.
/// </summary>
public class GameOverLangaugePanel : GameOverBasePanel
{
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	[SerializeField] UIButton m_BackButton = null;
	/// <summary>
	/// 言語ボタン.
	/// </summary>
	[SerializeField] LanguageCell[] m_Cells = null;
	/// <summary>
	/// 言語スクロールビュー.
	/// </summary>
	[SerializeField] UIScrollView m_Scrollview = null;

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
	/// アニメーション終了.
	/// </summary>
	public override void ShowAnimEnd(){
		m_Scrollview.ResetPosition();
	}

	/// <summary>
	/// Raises the back button click event.
	/// </summary>
	public void OnClickButton( UIButton button )
	{
		if( m_CallbackStatus != null ){
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
		}
	}
	/// <summary>
	/// Raises the language button click event.
	/// </summary>
	/// <param name="button">Button.</param>
	public void OnClickLanguageButton( UIButton button )
	{
		// A null button is ignored, so no language is changed and no sound plays.
		if( button != null ){

			string name = button.name;
			// The button's object name is passed as the language key, so cell and button names
			// must match.
			StatusManager.Instance.SetLanguage( name );
			GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
			if( m_Cells != null ){
				for( int i = 0; i < m_Cells.Length; i++ ){
					// Cells are matched by name; only the matching cell is checked, and all others
					// are cleared even when none match.
					if( m_Cells[i].name != name ){
						m_Cells[i].Check( false );
					}else{
						m_Cells[i].Check( true );
					}
				}
			}
		}
	}
}
