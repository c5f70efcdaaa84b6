/*
 * Marks one language choice: on enable it finds its child named "Check" and shows it only if this
 * object's own name, parsed as a SystemLanguage, equals StatusManager's current language. Check
 * then moves the mark for LanguagePanel.
 */
using UnityEngine;

public class LanguageCell : MonoBehaviour
{
    private GameObject m_CheckCell = null;

	void Start ()
    {
	
	}

    void OnEnable()
    {
        if (StatusManager.Instance != null)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform trans = transform.GetChild(i);

                if (trans.name == "Check")
                {
                    m_CheckCell = trans.gameObject;

                    if (StatusManager.Instance != null)
                    {
                        // Enum.Parse throws if the object's name is not a SystemLanguage member
                        // name.
                        SystemLanguage language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), this.name);

                        Check(StatusManager.Instance.Language == language);
                    }
                }
            }
        }
    }

	void Update ()
    {
	
	}

    public void Check(bool check)
    {
        if(m_CheckCell != null && m_CheckCell.activeSelf != check)
        {
            m_CheckCell.SetActive(check);
        }
    }
}
