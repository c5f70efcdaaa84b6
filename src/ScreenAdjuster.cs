using UnityEngine;

public class ScreenAdjuster : MonoBehaviour
{
	/// <summary>
	/// 子供画面下にリアルタイム生成されるスプライト
	/// </summary>
	[SerializeField]
	protected UISprite m_Sprite;
	/// <summary>
	/// 子供画面下にリアルタイム生成されるテクスチャ
	/// </summary>
	[SerializeField]
	private UITexture m_Texture;
	/// <summary>
	/// 親階層にあるUIPanel
	/// </summary>
	protected UIPanel m_Panel;
	
	// Use this for initialization
	void Start ()
	{
		// Searches ancestors only, never this object, for the nearest UIPanel. With none found,
		// layout does nothing.
		m_Panel = SearchUIPanel( transform);
		UpdateLayout();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame so the width follows panel size changes.
		UpdateLayout();
	}

	protected virtual void UpdateLayout ()
	{
		if (m_Panel != null) {
			if( m_Sprite != null){
				m_Sprite.width = (int)(m_Panel.GetWindowSize().x);
			}
			if( m_Texture != null){
				m_Texture.width = (int)(m_Panel.GetWindowSize().x);
			}
		}
	}


	protected UIPanel SearchUIPanel ( Transform t)
	{
		if (t.parent != null) {
			UIPanel panel = t.parent.GetComponent<UIPanel>();
			if( panel != null){
				return panel;
			} else {
				return SearchUIPanel( t.parent);
			}
		}
		return null;
	}
}
