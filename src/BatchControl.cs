/*
 * Shows or hides a banner made of a background sprite, two foreground sprites and a text label.
 * ShowBatch turns on the sprites, gives all three the same width and sets the text, assigning each
 * value only when it differs. HiddenBatch turns off the sprites but hides the label by zeroing its
 * scale, and ShowBatch restores that scale first.
 */
using UnityEngine;

public class BatchControl : MonoBehaviour
{
	[SerializeField]
	private UISprite m_BatchBG;

	[SerializeField]
	private UISprite m_BatchFG_U;
	
	[SerializeField]
	private UISprite m_BatchFG_D;
	
	[SerializeField]
	private UILabel m_BatchLabel;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ShowBatch( int width , string text )
	{
		m_BatchLabel.transform.localScale = new Vector3(1f,1f,1f);
		ShowObject( m_BatchBG.gameObject , true );
		ShowObject( m_BatchFG_U.gameObject , true );
		ShowObject( m_BatchFG_D.gameObject , true );

		if( m_BatchBG.width != width ) m_BatchBG.width = width;
		if( m_BatchFG_U.width != width ) m_BatchFG_U.width = width;
		if( m_BatchFG_D.width != width ) m_BatchFG_D.width = width;
		if( m_BatchLabel.text != text ) m_BatchLabel.text = text;
	}

	public void HiddenBatch()
	{
		ShowObject( m_BatchBG.gameObject , false );
		ShowObject( m_BatchFG_U.gameObject , false );
		ShowObject( m_BatchFG_D.gameObject , false );
		m_BatchLabel.transform.localScale = Vector3.zero;
	}

	private void ShowObject( GameObject go , bool show )
	{
		if( go != null )
		{
			if( go.activeSelf != show ) go.SetActive( show );
		}
	}
}
