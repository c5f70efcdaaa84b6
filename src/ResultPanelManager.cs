/*
 * Switches the result screen between its normal, option and language views and chooses how to
 * prepare the normal panel for the game status it is entered from. A new run result resets the
 * panel fully and shows it; returning from the gift or coin screens only refreshes it and locks
 * the button that was used. SetStatus keeps the current status in m_Status and acts only on a
 * change, and StartAddCoin runs only while the normal view is current.
 */
using UnityEngine;

public class ResultPanelManager : MonoBehaviour
{
    public enum ResultStatus
    {
        None,
        Normal,
        Option,
        Language,
    }

    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private ResultPanel m_NormalPanel;
    [SerializeField]
    private GameObject m_OptionPanel;
    [SerializeField]
    private GameObject m_LanguagePanel;

    /// <summary>
    /// Starts as None, so the first SetStatus(Normal) always applies.
    /// </summary>
    private ResultStatus m_Status = ResultStatus.None;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnEnable()
    {
    }

    public void SetUp(GameManager.GameStatus status)
    {
        if (status == GameManager.GameStatus.Continue ||
            status == GameManager.GameStatus.Game)
        {
            // Cleared first so that SetStatus(Normal) below is not skipped when the view was
            // already Normal, which lets the panel be shown again and its title set.
            m_Status = ResultStatus.None;
            SetStatus(m_NormalPanel.Reset());
        }
        else if(status == GameManager.GameStatus.GetGift)
        {
            m_NormalPanel.Setup();
            m_NormalPanel.LockGiftButton();
        }
        else if (status == GameManager.GameStatus.GetCoin)
        {
            m_NormalPanel.Setup();
            m_NormalPanel.LockGetCoinButton();
        }
        else
        {
            m_NormalPanel.Setup();
        }
    }

    public void StartAddCoin()
    {
        if (m_Status == ResultStatus.Normal)
        {
            m_NormalPanel.AddCoin();
        }
    }

    public void SetStatus(ResultStatus status)
    {
        if(m_Status != status)
        {
            if(status == ResultStatus.Normal)
            {
                // Activating the panel, when it was inactive, runs ResultPanel.OnEnable, which
                // refreshes the scores and enables the buttons again.
                _ShowObject(m_NormalPanel.gameObject, true);
                _ShowObject(m_OptionPanel, false);
                _ShowObject(m_LanguagePanel, false);

                m_TitleLabel.text = "RESULT";
            }
            else if (status == ResultStatus.Language)
            {
                _ShowObject(m_NormalPanel.gameObject, false);
                _ShowObject(m_OptionPanel, false);
                _ShowObject(m_LanguagePanel, true);

                // Language uses the same OPTION title.
                m_TitleLabel.text = "OPTION";
            }
            else if (status == ResultStatus.Option)
            {
                _ShowObject(m_NormalPanel.gameObject, false);
                _ShowObject(m_OptionPanel, true);
                _ShowObject(m_LanguagePanel, false);

                m_TitleLabel.text = "OPTION";
            }
            else if (status == ResultStatus.None)
            {
                _ShowObject(m_NormalPanel.gameObject, false);
                _ShowObject(m_OptionPanel, false);
                _ShowObject(m_LanguagePanel, false);

                m_TitleLabel.text = string.Empty;
            }

            m_Status = status;
        }
    }

    private void _ShowObject(GameObject obj, bool show)
    {
        // Skips null objects and calls SetActive only when the state differs.
        if(obj != null && obj.activeSelf != show)
        {
            obj.SetActive(show);
        }
    }
}
