/*
 * Uploads a given score in two RMCHelper steps: SendScore stores the score, activates the object
 * and its indicator, and sets SendStart. Update then calls SendStart and SendEnd on successive
 * frames, moving each to its Sending value first, and deactivates the object on Failed or Finish.
 * Codes 99 and 0 end in Failed after a dialog, and other failures offer a retry. Success shows a
 * confirmation whose callback may open an external link within a day of a stored time.
 */
using UnityEngine;
using System.Collections;

public class Round1SendScore : MonoBehaviour {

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

    [SerializeField]
    private GameObject m_Indicator;


    private int m_iScore;

    private SendStatus m_SendStatus;

    public void OnDisable()
    {

        // This runs on every deactivation, including the SetActive(false) calls in Update and in
        // the send steps; SendScore sets SendStart again for the next upload.
        m_SendStatus = SendStatus.Wait;
        m_Indicator.gameObject.SetActive(false);

    }

    public void SendScore(int score)
    {

        // The object is activated first so that Update runs and picks up SendStart on the next
        // frame.
        m_iScore = score;
        gameObject.SetActive(true);
        m_Indicator.gameObject.SetActive(true);
        m_SendStatus = SendStatus.SendStart;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (m_SendStatus == SendStatus.SendStart)
        {
            // Moving to SendingStart before the call stops the next frame from starting the step
            // again while a dialog is open.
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
            m_SendStatus = SendStatus.Wait;
            gameObject.SetActive(false);
        }
        else if (m_SendStatus == SendStatus.Finish)
        {
            m_Indicator.gameObject.SetActive(false);
            
            m_SendStatus = SendStatus.Wait;

            // Finish hides the whole object, because nothing here stays on screen after the
            // confirmation.
            gameObject.SetActive(false);
        }
	}

    private void SendStart()
    {
        if (RMCHelper.Instance == null)
        {
            gameObject.SetActive(false);
            m_SendStatus = SendStatus.Failed;
            return;
        }

        // Code 10 moves on to SendEnd, and 99 or 0 fails after an OK dialog. Any other code asks
        // whether to retry, and a retry calls SendStart again directly from the callback.
        int rs = RMCHelper.Instance.Start();

        if (rs == 10)
        {
            m_SendStatus = SendStatus.SendEnd;
            return;
        }
        else if(rs == 99 || rs == 0)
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


    public void SendEnd()
    {

        if (RMCHelper.Instance == null)
        {
            gameObject.SetActive(false);
            m_SendStatus = SendStatus.Failed;
            return;
        }

        // The score is the one passed to SendScore.
        int rs = RMCHelper.Instance.End(m_iScore);

        if (rs == 10)
        {
            string message = "スコアを送信いたしました。";
            DialogManager.Instance.SetLabel("OK", "No", "OK");
            DialogManager.Instance.ShowSubmitDialog(message, (bool result) =>
            {
                // This follows the same one-day rule as Round1Panel.OnClickCloseButton: a
                // parseable linkDay less than 24 hours old opens the link, and an older one is
                // deleted.
                string linkDay = PlayerPrefs.GetString("linkDay", string.Empty);

                if (!string.IsNullOrEmpty(linkDay))
                {
                    Debug.Log("linkDay:" + linkDay);
                    System.DateTime currentTime = System.DateTime.Now;
                    System.DateTime linkTime = System.DateTime.MinValue;

                    if (System.DateTime.TryParse(linkDay, out linkTime))
                    {
                        linkTime = linkTime.AddDays(1);
                        if (currentTime < linkTime)
                        {
                            Debug.Log("Link Jalnerel");

                            StartCoroutine("OpenURLCorutine");

                            return;
                        }
                        else
                        {
                            PlayerPrefs.DeleteKey("linkDay");

                            Debug.Log("Not Link Jalnerel");
                        }
                    }




                }

                // This is reached when there is no usable linkDay or it has expired; Update then
                // hides the indicator and the object.
                m_SendStatus = SendStatus.Finish;
                return;


            });
            // The state stays SendingEnd until the dialog callback runs.
            return;
        }
        else if(rs == 99 || rs == 0)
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

    /// <summary>
    /// Same two-link sequence as in Round1Panel, two seconds apart.
    /// </summary>
    IEnumerator OpenURLCorutine()
    {
        Application.OpenURL("raupokebrowser://jalnerel_rmc");
        yield return new WaitForSeconds(2f);
        Application.OpenURL("market://details?id=com.Jalnerel");
    }

}
