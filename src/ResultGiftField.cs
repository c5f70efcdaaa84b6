/*
 * Gift row that shows its button and label when the gift can be claimed and a waiting-time display
 * otherwise, remembering which, so ShowParts can restore the same choice.
 */
using UnityEngine;

public class ResultGiftField : ResultField 
{
	[SerializeField]
	private GameObject	m_TimeGameObject;
	[SerializeField]
	private UILabel		m_TimeLabel;

	/// <summary>
	/// Last isButtonEnabled passed to ShowData; ShowParts(true) reuses it.
	/// </summary>
	private bool m_isButtonEnabled = false;

	public override void ShowData(bool isShow, bool isButtonEnabled, string text = "")
	{
		gameObject.SetActive(isShow);
		if(isShow)
		{
			m_isButtonEnabled = isButtonEnabled;

			Button.gameObject.SetActive(isButtonEnabled);
			TextLabel.gameObject.SetActive(isButtonEnabled);
			m_TimeGameObject.SetActive(!isButtonEnabled);
			// The text goes to the time label, not the base text label.
			if(!string.IsNullOrEmpty(text))
			{
				m_TimeLabel.text = text;
			}
		}
	}

	public override void ShowParts(bool isShow)
	{
		if(isShow)
		{
			Button.gameObject.SetActive(m_isButtonEnabled);
			TextLabel.gameObject.SetActive(m_isButtonEnabled);
			m_TimeGameObject.SetActive(!m_isButtonEnabled);
		}
		else
		{
			Button.gameObject.SetActive(isShow);
			TextLabel.gameObject.SetActive(isShow);
			m_TimeGameObject.SetActive(isShow);
		}
	}
}
