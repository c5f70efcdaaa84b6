/*
 * Base result-screen row pairing a label and a button, which ShowData shows or hides as a whole
 * and ShowParts shows or hides piece by piece.
 */
using UnityEngine;

public class ResultField : MonoBehaviour
{
	[SerializeField]
	private UILabel		m_TextLabel;
	[SerializeField]
	private UIButton	m_Button;

	public UILabel		TextLabel	{ get { return m_TextLabel; } }
	public UIButton		Button		{ get { return m_Button; } }

	public virtual void ShowData(bool isShow, bool isButtonEnabled, string text = "")
	{
		gameObject.SetActive(isShow);
		if(isShow)
		{
			m_Button.isEnabled = isButtonEnabled;
			// An empty text keeps the current label.
			if(!string.IsNullOrEmpty(text) && m_TextLabel.text != text)
			{
				m_TextLabel.text = text;
			}
		}
	}

	public virtual void ShowParts(bool isShow)
	{
		m_Button.gameObject.SetActive(isShow);
		m_TextLabel.gameObject.SetActive(isShow);
	}
}
