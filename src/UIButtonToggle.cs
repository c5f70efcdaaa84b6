/*
 * Presents a boolean as two buttons whose tween targets are shown alternately: when On, ButtonON's
 * target is visible and ButtonOFF's hidden, and the reverse when off. Clicking the ON button
 * switches to off and clicking the OFF button switches to on, each through UpdateButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonToggle : MonoBehaviour
{
    /// <summary>
    /// プロパティ--スイッチ
    /// </summary>
    public bool On
    {
        get
        {
            return m_On;
        }
        set
        {
            UpdateButton(value);
        }
    }
    //===============
    //== 変数
    //===============
    [SerializeField]
    private UIButton ButtonON;
    [SerializeField]
    private UIButton ButtonOFF;
    private bool m_On;
    public List<EventDelegate> onValueChanges = new List<EventDelegate>();

    //===============
    //== メソッド
    //===============
    public UIButtonToggle()
    {
        // No visibility is applied here, so the targets keep their scene state until the value
        // first changes.
        m_On = false;
    }

    void Start()
    {
        // EventDelegate finds the handler by its method-name string, so these names must match the
        // methods below.
        if(ButtonON != null)
            ButtonON.onClick.Add(new EventDelegate(this, "ClickButtonON"));

        if(ButtonOFF != null)
            ButtonOFF.onClick.Add(new EventDelegate(this, "ClickButtonOFF"));
    }

    // Update is called once per frame
    void Update()
    {

    }

    void UpdateButton(bool value)
    {
        if(m_On != value)
        {
            m_On = value;

            if(m_On)
            {
                // On
                SetGameObjectShow(ButtonON.tweenTarget, true);
                SetGameObjectShow(ButtonOFF.tweenTarget, false);
            }
            else
            {
                // Off
                SetGameObjectShow(ButtonOFF.tweenTarget, true);
                SetGameObjectShow(ButtonON.tweenTarget, false);
            }

            // Listeners run only on a real change, after m_On and the visibility have been
            // updated.
            EventDelegate.Execute(onValueChanges);
        }
    }

    void SetGameObjectShow(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    void ClickButtonON()
    {
        UpdateButton(false);
    }
    void ClickButtonOFF()
    {
        UpdateButton(true);
    }
}
