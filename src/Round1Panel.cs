/*
 * Runs the round-entry panel: a click checks entry through RMCHelper and shows one of several
 * sub-panels through ShowFlow, and a send click drives a two-step score upload. Update polls
 * m_SendStatus, so setting SendStart makes the next frame call SendStart, and its success sets
 * SendEnd for the following frame's SendEnd call. Dialog callbacks move the state to Failed, which
 * closes the panel. The score sent is the one ShowFlow read from GameManager when the entry panel
 * opened. Link buttons open an external link, and closing the send-complete panel may reopen it
 * for one day after a stored time.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;

public class Round1Panel : MonoBehaviour {

    /// <summary>
    /// Selects which sub-panels ShowFlow activates; None hides all three flow panels while the send
    /// is in progress.
    /// </summary>
    private enum Flow
    {
        None,
        Entry,
        NotUserPanel,
        NotHoldContest,
        EntryEnd,
        AlreadyEntry
    }

    /// <summary>
    /// These are the upload steps polled by Update. The Sending values mark a step that is already
    /// running, and while a dialog is open the state stays there until a callback moves it.
    /// </summary>
    private enum SendStatus
    {
        Wait,
        SendStart,
        SendingStart,
        SendEnd,
        SendingEnd,
        Failed,
        Finish
    }

    /// <summary>
    /// This is activated whenever the panel is enabled, and released on disable or after an error
    /// dialog.
    /// </summary>
    [SerializeField]
    private GameObject m_LockCollider;
	[SerializeField]
	private UILabel m_AnounceLabel;

	[SerializeField]
	private UIButton m_Round1Button;

	[SerializeField]
	private NumberLabel m_NumberLabel;

    [SerializeField]
    private NumberLabel m_NotUserNumberLabel;

    /// <summary>
    /// When set, entry and sending skip RMCHelper: the click always shows the entry flow and both
    /// upload steps succeed at once.
    /// </summary>
    [SerializeField]
    private bool m_isDebug;

    [SerializeField]
    private GameObject m_EntryFlow;

    [SerializeField]
    private GameObject m_EntryEndFlow;

    [SerializeField]
    private GameObject m_AlreadyEntryFlow;

    [SerializeField]
    private GameObject m_NotUserPanel;

    [SerializeField]
    private GameObject m_NotHoldContestPanel;

    [SerializeField]
    private UILabel m_EntryLabel;

    [SerializeField]
    private UILabel m_ConnectInfoLabel;

    [SerializeField]
    private GameObject m_ConnectButton;

    [SerializeField]
    private IndicatorPanel m_Indicator;

    private SendStatus m_SendStatus;

    /// <summary>
    /// Score read by ShowFlow for Entry or NotUserPanel; it is passed to RMCHelper.End and saved by
    /// OnClickFirstConnectJalnerel.
    /// </summary>
    private int m_iScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Each step is moved to its Sending value before the call, so the next frame does not
        // start it again.
        if (m_SendStatus == SendStatus.SendStart)
        {
            m_SendStatus = SendStatus.SendingStart;

            SendStart();

        }

        else if (m_SendStatus == SendStatus.SendEnd)
        {

            m_SendStatus = SendStatus.SendingEnd;

            SendEnd();
        }
        else if (m_SendStatus == SendStatus.Failed)
        {
            // Failed closes the whole panel, whereas Finish below only hides the indicator, so the
            // send-complete flow stays on screen.
            m_SendStatus = SendStatus.Wait;
            gameObject.SetActive(false);
        }
        else if (m_SendStatus == SendStatus.Finish)
        {
            m_Indicator.gameObject.SetActive(false);
            m_SendStatus = SendStatus.Wait;
        }

	}

    void OnEnable()
    {
        if(!m_LockCollider.activeSelf)
        {
            m_LockCollider.SetActive(true);
        }

        // This is reset on every enable, because OnDisable leaves the state as it was.
        m_SendStatus = SendStatus.Wait;
        m_Indicator.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (m_LockCollider.activeSelf)
        {
            m_LockCollider.SetActive(false);
        }

        m_Indicator.gameObject.SetActive(false);
    }


    /// <summary>
    /// Both branches end by hiding the panel; the Round1 button is shown when the language is
    /// Japanese and isShow is true, and hidden otherwise.
    /// </summary>
    public void ShowButton(bool isShow)
    {
        if (isShow)
        {

            if (StatusManager.Instance.Language == SystemLanguage.Japanese)
            {
                m_Round1Button.gameObject.SetActive(true);
            }
            else
            {
                m_Round1Button.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Round1Button.gameObject.SetActive(false);
        }

		gameObject.SetActive (false);

    }


    /// <summary>
    /// initCheckEnd is false on a button click and true only on the one recursive call made after
    /// RMCHelper.Init, so Init runs at most once per click.
    /// </summary>
    public void OnClickRound1Button(bool initCheckEnd = false)
    {

        if (m_isDebug)
        {
            gameObject.SetActive(true);
            ShowFlow(Flow.Entry);
            return;
        }
        else
        {

            if(RMCHelper.Instance == null)
            {
                gameObject.SetActive(false);
                return;

            }

            if(RMCHelper.Instance.RMCStatus == RMCHelper.Status.CompetitionOK)
            {
                // Result codes: 10 opens the entry flow, 90 shows RMCHelper's message, 11 is
                // matched on its message text, and any other code shows a communication-error
                // dialog.
                int rs = RMCHelper.Instance.Check();
                if (rs == 10)
                {
                    ShowFlow(Flow.Entry);
                    gameObject.SetActive(true);
                }
                else if(rs == 90)
                {
                    string message = RMCHelper.Instance.GetMessage();

                    // The panel is not activated on this path, so the callback only releases the
                    // lock collider if it is still active.
                    DialogManager.Instance.SetLabel("OK", "No", "OK");
                    DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
                    {
                        if (m_LockCollider.activeSelf)
                        {
                            m_LockCollider.SetActive(false);
                        }

                    });
                }
                else if (rs == 11)
                {
                    string message = RMCHelper.Instance.GetMessage();

                    // The message text decides the flow: one phrase selects AlreadyEntry, another
                    // selects NotHoldContest, and anything else is shown in a dialog.
                    if(message.IndexOf("一日に一回") >= 0)
                    {
                        ShowFlow(Flow.AlreadyEntry);
                        gameObject.SetActive(true);
                    }
                    else if(message.IndexOf("現在開催中のコンペはありません") >= 0)
                    {
                        ShowFlow(Flow.NotHoldContest);
                        gameObject.SetActive(true);
                    }
                    else
                    {
                        DialogManager.Instance.SetLabel("OK", "No", "OK");
                        DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
                        {
                            if (m_LockCollider.activeSelf)
                            {
                                m_LockCollider.SetActive(false);
                            }

                        });
                    }

                }
                else
                {
                    string message = "通信エラーが発生しました。";
                    DialogManager.Instance.SetLabel("OK", "No", "OK");
                    DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
                    {
                        if (m_LockCollider.activeSelf)
                        {
                            m_LockCollider.SetActive(false);
                        }

                    });
                }

            }
            else
            {

                // When the status is not CompetitionOK, the code initialises once and checks
                // again; if the status is still not OK, the not-user panel is shown with the
                // score.
                if(initCheckEnd == false)
                {
                    RMCHelper.Instance.Init();
                    OnClickRound1Button(true);
                }
                else
                {
                    ShowFlow(Flow.NotUserPanel);
                    gameObject.SetActive(true);
                }

            }

        }


    }

    public void OnClickConnectJalnerel()
    {
        m_Indicator.gameObject.SetActive(true);
        // The coroutine is started by name so that OnApplicationPause can stop it by the same
        // name.
        StartCoroutine("OpenURLCorutine");


    }

    public void OnClickFirstConnectJalnerel()
    {
        // The current score is saved as Round1SendScore before the link opens; ShowFlow(EntryEnd)
        // later sets that saved value back to 0.
        GameData gameData = SingletonMonoBehaviour<GameData>.Instance;
        gameData.Data().Round1SendScore = m_iScore;
        gameData.Save();

        m_Indicator.gameObject.SetActive(true);
        StartCoroutine("OpenURLCorutine");


    }



    void OnApplicationPause(bool pauseStatus)
    {
        // A pause during the coroutine's two-second wait stops it before the second link opens,
        // and the panel and indicator are hidden.
        if (pauseStatus)
        {
            StopCoroutine("OpenURLCorutine");

            gameObject.SetActive(false);
            m_Indicator.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Opens a custom-scheme link, then after two seconds a store-page link; both links are fixed
    /// strings.
    /// </summary>
    IEnumerator OpenURLCorutine()
    {
        Application.OpenURL("raupokebrowser://jalnerel_rmc");
        yield return new WaitForSeconds(2f);
        Application.OpenURL("market://details?id=com.Jalnerel");
    }


    public void OnClickSendScore()
    {

        // Hides the flow panels and arms the first upload step; Update calls SendStart on the next
        // frame.
        ShowFlow(Flow.None);

        m_SendStatus = SendStatus.SendStart;

        m_Indicator.gameObject.SetActive(true);

    }


    public void SendStart()
    {

        if (m_isDebug)
        {
            m_SendStatus = SendStatus.SendEnd;
            return;

        }
        else 
        {
            if (RMCHelper.Instance == null)
            {
                gameObject.SetActive(false);
                m_SendStatus = SendStatus.Failed;
                return;
            }

            // Code 10 moves on to the end step, 99 or 0 shows an error that ends in Failed, and
            // any other code offers a retry.
            int rs = RMCHelper.Instance.Start();

            if (rs == 10)
            {
                m_SendStatus = SendStatus.SendEnd;
                return;
            }
            else if (rs == 99 || rs == 0)
            {
                string message = "通信エラーが発生しました。";
                DialogManager.Instance.SetLabel("OK", "No", "OK");
                DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
                {
                    m_SendStatus = SendStatus.Failed;
                    return;

                });
            }
            else
            {
                string message = "通信エラーが発生しました。";
                DialogManager.Instance.SetLabel("OK", "No", "OK");
                DialogManager.Instance.ShowSelectDialog(message, (bool retry) =>
                {
                    if (retry)
                    {
                        // Retry calls SendStart again straight from the dialog callback rather
                        // than through Update, while the state stays SendingStart.
                        SendStart();
                    }
                    else
                    {
                        m_SendStatus = SendStatus.Failed;

                        return;
                    }


                }

                );
            }

        }
    }


    public void SendEnd()
    {

        if (m_isDebug)
        {
            m_SendStatus = SendStatus.Finish;
            ShowFlow(Flow.EntryEnd);

            return;

        }
        else 
        {

            if (RMCHelper.Instance == null)
            {
                // Disabling the panel runs OnDisable at once, which releases the lock collider and
                // hides the indicator.
                gameObject.SetActive(false);
                m_SendStatus = SendStatus.Failed;
                return;
            }

            // Sends the score that ShowFlow read. On code 10 the panel switches to the
            // send-complete flow, and Update then hides the indicator.
            int rs = RMCHelper.Instance.End(m_iScore);

            if (rs == 10)
            {
                m_SendStatus = SendStatus.Finish;
                ShowFlow(Flow.EntryEnd);
                return;
            }
            else if (rs == 99 || rs == 0)
            {
                string message = "通信エラーが発生しました。";
                DialogManager.Instance.SetLabel("OK", "No", "OK");
                DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
                {
                    m_SendStatus = SendStatus.Failed;
                    return;


                });
            }
            else
            {
                string message = "通信エラーが発生しました。";
                DialogManager.Instance.SetLabel("OK", "No", "OK");
                DialogManager.Instance.ShowSelectDialog(message, (bool retry) =>
                {
                    if (retry)
                    {
                        SendEnd();
                    }
                    else
                    {
                        m_SendStatus = SendStatus.Failed;

                        return;
                    }


                }

                );
            }

        }


    }

    public void OnClickCloseButton()
    {
        // 送信完了パネルなら
        if(m_EntryEndFlow.activeSelf)
        {
            // linkDay is a stored date-time string, and the link reopens only while the current
            // time is less than one day after it. For example, with 09:00 stored, closing at 08:59
            // the next day reopens the link, while closing at 09:00 or later deletes the key and
            // closes the panel.
            string linkDay = PlayerPrefs.GetString("linkDay", string.Empty);

            if(!string.IsNullOrEmpty(linkDay))
            {
                Debug.Log("linkDay:" + linkDay);
                DateTime currentTime = DateTime.Now;
                DateTime linkTime = DateTime.MinValue;

                // A value that fails to parse is kept, and the panel simply closes.
                if (DateTime.TryParse(linkDay, out linkTime))
                {
                    linkTime = linkTime.AddDays(1);
                    if (currentTime < linkTime)
                    {
                        Debug.Log("Link Jalnerel");

                        m_Indicator.gameObject.SetActive(true);
                        StartCoroutine("OpenURLCorutine");

                        // Returns without closing, so the panel stays open behind the indicator.
                        return;
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey("linkDay");

                        Debug.Log("Not Link Jalnerel");
                    }
                }
                
            }



        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every branch sets the same eight objects: three flow panels, two notice panels, and the
    /// entry label, connect button and info label. The last call therefore fully decides what is
    /// visible.
    /// </summary>
    private void ShowFlow(Flow flow)
    {
        if (flow == Flow.Entry)
        {
            // The score is read here, when the entry panel opens, not at send time.
            m_iScore = GameManager.Instance.PlayScore;
            m_NumberLabel.Number = m_iScore;
            m_EntryLabel.gameObject.SetActive(true);
            m_ConnectButton.SetActive(true);
            m_ConnectInfoLabel.gameObject.SetActive(true);
            m_NotUserPanel.SetActive(false);
            m_NotHoldContestPanel.SetActive(false);

            m_EntryFlow.SetActive(true);
            m_EntryEndFlow.SetActive(false);
            m_AlreadyEntryFlow.SetActive(false);
        }
        else if (flow == Flow.EntryEnd)
        {
            m_EntryLabel.gameObject.SetActive(true);
            m_ConnectButton.SetActive(true);
            m_ConnectInfoLabel.gameObject.SetActive(true);
            m_NotUserPanel.SetActive(false);
            m_NotHoldContestPanel.SetActive(false);

            m_EntryFlow.SetActive(false);
            m_EntryEndFlow.SetActive(true);
            m_AlreadyEntryFlow.SetActive(false);
            // The saved Round1SendScore is set to 0 once the send-complete flow is shown.
            GameData gameData = SingletonMonoBehaviour<GameData>.Instance;
            gameData.Data().Round1SendScore = 0;
            gameData.Save();
        }
        else if (flow == Flow.AlreadyEntry)
        {
            m_EntryLabel.gameObject.SetActive(true);
            m_ConnectButton.SetActive(true);
            m_ConnectInfoLabel.gameObject.SetActive(true);
            m_NotUserPanel.SetActive(false);
            m_NotHoldContestPanel.SetActive(false);

            m_EntryFlow.SetActive(false);
            m_EntryEndFlow.SetActive(false);
            m_AlreadyEntryFlow.SetActive(true);
        }
        else if (flow == Flow.NotUserPanel)
        {
            m_iScore = GameManager.Instance.PlayScore;
            m_NotUserNumberLabel.Number = m_iScore;

            m_EntryLabel.gameObject.SetActive(false);
            m_ConnectButton.SetActive(false);
            m_ConnectInfoLabel.gameObject.SetActive(false);
            m_NotUserPanel.SetActive(true);
            m_NotHoldContestPanel.SetActive(false);

            m_EntryFlow.SetActive(false);
            m_EntryEndFlow.SetActive(false);
            m_AlreadyEntryFlow.SetActive(false);
        }
        else if (flow == Flow.NotHoldContest)
        {
            m_EntryLabel.gameObject.SetActive(false);
            m_ConnectButton.SetActive(false);
            // Of the entry controls, only the info label stays visible here.
            m_ConnectInfoLabel.gameObject.SetActive(true);
            m_NotUserPanel.SetActive(false);
            m_NotHoldContestPanel.SetActive(true);

            m_EntryFlow.SetActive(false);
            m_EntryEndFlow.SetActive(false);
            m_AlreadyEntryFlow.SetActive(false);
        }
        else
        {
            // This is Flow.None, used while sending: the entry controls stay visible and every
            // flow panel is hidden.
            m_EntryLabel.gameObject.SetActive(true);
            m_ConnectButton.SetActive(true);
            m_ConnectInfoLabel.gameObject.SetActive(true);

            m_NotHoldContestPanel.SetActive(false);
            m_NotUserPanel.SetActive(false);

            m_EntryFlow.SetActive(false);
            m_EntryEndFlow.SetActive(false);
            m_AlreadyEntryFlow.SetActive(false);
        }
    }
}
