/*
 * Switches a page button between two states: filter sprite shown with the UIButton enabled, or
 * filter hidden with the UIButton disabled.
 */
using UnityEngine;

public class AchievementPageButton : MonoBehaviour
{
    #region UnityDelegateFunc
	// Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    #endregion

    #region PublicFunc

    /// <summary>
    /// Passing true hides m_Filter and disables m_Button, and false does the reverse. Each change
    /// is applied only when the current state differs.
    /// </summary>
    public void ActiveButton(bool active)
    {
        if (active == true)
        {
            if (m_Filter.gameObject.activeSelf == true)
            {
                m_Filter.gameObject.SetActive(false);
            }
            if (m_Button.enabled == true)
            {
                m_Button.enabled = false;
            }
        }
        else
        {
            if (m_Filter.gameObject.activeSelf == false)
            {
                m_Filter.gameObject.SetActive(true);
            }
            if (m_Button.enabled == false)
            {
                m_Button.enabled = true;
            }
        }
    }

    #endregion

    #region PrivateValue
    [SerializeField] private UISprite m_Filter;
    [SerializeField] private UIButton m_Button;
    #endregion
}
