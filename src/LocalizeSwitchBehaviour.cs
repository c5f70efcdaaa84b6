/*
 * Every frame, sets all direct children active or inactive by language. With m_Language Japanese
 * they show only when the language is Japanese; with any other setting they show whenever it is
 * not Japanese. For example, French set with an English device gives active.
 */
using UnityEngine;

public class LocalizeSwitchBehaviour : MonoBehaviour
{

	[SerializeField] private SystemLanguage m_Language;
	
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(StatusManager.Instance != null)
		{
			// ロケール設定
			SystemLanguage deviceLanguage = StatusManager.Instance.Language;
			bool isActive = false;
			
			// 日本語指定だったら
			if(m_Language == SystemLanguage.Japanese)
			{
				isActive = m_Language == deviceLanguage;
			}
			// 日本語指定以外
			else 
			{
				if(deviceLanguage == SystemLanguage.Japanese)
				{
					isActive = false;
				}
				else 
				{
					isActive = true;
				}
			}

			for(int i = 0; i < transform.childCount; i++) 
			{ 
				// SetActive is called only when a child's state actually changes.
				if (transform.GetChild(i).gameObject.activeSelf != isActive) 
				{
					transform.GetChild(i).gameObject.SetActive(isActive); 
				}
			} 
		}
	}
}
