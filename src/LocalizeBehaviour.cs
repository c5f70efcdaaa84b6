/*
 * Fills a UILabel with the localized value for m_ID, passing m_Defalut as the default. It does
 * this on enable and again in Start, and falls back to a UILabel on the same GameObject.
 */
using UnityEngine;

public class LocalizeBehaviour : MonoBehaviour
{
	[SerializeField] private UILabel m_Label;
	[SerializeField] private LocalizedParam.LocalizeType m_Type = LocalizedParam.LocalizeType.Text;
	[SerializeField] private string m_ID;
	[SerializeField] private string m_Defalut;
	public string ID
	{
		get { return m_ID; }
	}
	
	private void OnEnable()
	{

		// Only OnEnable looks up the label; Start uses whatever label is set by then.
		if (m_Label == null)
		{
			m_Label = GetComponent<UILabel>();
		}
		if(LocalizedManager.Instance != null && m_Label != null)
		{
			string temp = LocalizedManager.Instance.GetLocalizedValue(m_ID, m_Defalut);
			// Assigns only when the text differs, so unchanged text is not rewritten.
			if(temp != m_Label.text)
			{
				m_Label.text = temp;
			}
		}
	}
	
	private void Start()
	{
		
		// Repeats the lookup in Start, which covers a LocalizedManager that was not yet available
		// during the first OnEnable.
		if(LocalizedManager.Instance != null && m_Label != null)
		{
			string temp = LocalizedManager.Instance.GetLocalizedValue(m_ID, m_Defalut);
			if(temp != m_Label.text)
			{
				m_Label.text = temp;
			}
		}
	}
	
	private void Update()
	{
	}
	
}
