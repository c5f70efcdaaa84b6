/*
 * On each enable, shows m_Japanese when StatusManager's language is Japanese and m_English for any
 * other language; without a StatusManager both objects keep their state.
 */
using UnityEngine;

public class LocalizeImageBehaviour : MonoBehaviour {

	[SerializeField] private GameObject m_Japanese;
	[SerializeField] private GameObject m_English;
	
	// Use this for initialization
	private void OnEnable () 
	{
		if(StatusManager.Instance != null)
		{
			if(StatusManager.Instance.Language == SystemLanguage.Japanese)
			{
				m_Japanese.SetActive(true);
				m_English.SetActive(false);
			}
			else 
			{
				m_Japanese.SetActive(false);
				m_English.SetActive(true);
			}
		}
	}

	private void Start ()
	{
	}

	// Update is called once per frame
	private void Update ()
	{
	
	}
}
