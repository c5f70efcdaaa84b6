/*
 * Runs the language picker: tapping a language button stores its name as the pending choice and
 * moves the check mark, OK applies a pending choice through StatusManager.SetLanguage, and Back
 * discards it. Both OK and Back return the game to the Option status and activate the lock
 * collider; OnEnable deactivates it again and clears the pending choice.
 */
using UnityEngine;

public class LanguagePanel : MonoBehaviour
{
    [SerializeField]
    private UIButton m_BackButton = null;
    [SerializeField]
    private UIButton m_OKButton = null;
    [SerializeField]
    private LanguageCell[] m_Cells = null;
    [SerializeField] 
    private GameObject m_LockCollider = null;

    /// <summary>
    /// Empty means no language was tapped during this visit, so OK only leaves the screen.
    /// </summary>
    private string m_SelectLanguage = string.Empty;

    public LanguagePanel()
    {

    }

    public void OnEnable()
    {
        if(m_LockCollider.activeSelf == true)
        {
            m_LockCollider.SetActive(false);
        }
        m_SelectLanguage = string.Empty;
    }

	void Start ()
    {
	    
	}

	void Update ()
    {
	
	}

    public void OnClickButton(UIButton button)
    {
        if (button == m_BackButton)
        {
            GameManager.Instance.SetStatus(GameManager.GameStatus.Option);
            if (m_LockCollider.activeSelf == false)
            {
                m_LockCollider.SetActive(true);
            }
        }
        else if(button == m_OKButton)
        {
            if (!string.IsNullOrEmpty(m_SelectLanguage))
            {
                StatusManager.Instance.SetLanguage(m_SelectLanguage);
            }

            GameManager.Instance.SetStatus(GameManager.GameStatus.Option);
            if (m_LockCollider.activeSelf == false)
            {
                m_LockCollider.SetActive(true);
            }
        }
    }

    public void OnClickLanguageButton(UIButton button)
    {
        if (button != null)
        {
            string name = button.name;
            m_SelectLanguage = name;
            if (m_Cells != null)
            {
                for (int i = 0; i < m_Cells.Length; ++i)
                {
                    // Matching is by GameObject name, so each language button must share its name
                    // with its cell; the tap sound plays only when a cell matches.
                    if (m_Cells[i].name != name)
                    {
                        m_Cells[i].Check(false);
                    }
                    else
                    {
                        GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
                        m_Cells[i].Check(true);
                    }
                }
            }
        }
    }

    public void ShowGameObject(GameObject gm, bool active)
    {
        if (gm != null && gm.activeSelf != active)
        {
            gm.SetActive(active);
        }
    }
}
