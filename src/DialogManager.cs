using System;
using UnityEngine;

/// <summary>
/// The game's message dialog. ShowSubmitDialog shows the message with one OK button,
/// ShowSelectDialog with a yes and a no button. SetLabel sets the captions of all three buttons
/// (select yes, select no, submit OK); they stay until the next SetLabel. A press hides the dialog
/// first and then passes the answer to the callback (submit and yes give true, no gives false), so
/// the callback may open the next dialog. This component sits outside m_DialogPanel, which it
/// switches on and off.
/// </summary>
public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
    [SerializeField]
    private GameObject m_DialogPanel = null;    // ダイアログ本体
    [SerializeField]
    private UILabel m_MessageLabel = null;      // メッセージ
    [SerializeField]
    private UIButton m_OkButton = null;         // 選択ダイアログの「はい」
    [SerializeField]
    private UILabel m_OkLabel = null;
    [SerializeField]
    private UIButton m_NoButton = null;         // 選択ダイアログの「いいえ」
    [SerializeField]
    private UILabel m_NoLabel = null;
    [SerializeField]
    private UIButton m_SubmitButton = null;     // 確認ダイアログの「OK」
    [SerializeField]
    private UILabel m_SubmitLabel = null;

    private Action<bool> m_Callback = null;

    void Awake()
    {
        // 最初は閉じておく
        if (m_DialogPanel.activeSelf)
        {
            m_DialogPanel.SetActive(false);
        }
    }

    /// <summary>
    /// ボタンの文字をセット
    /// </summary>
    public void SetLabel(string okText, string noText, string submitText)
    {
        m_OkLabel.text = okText;
        m_NoLabel.text = noText;
        m_SubmitLabel.text = submitText;
    }

    /// <summary>
    /// 確認ダイアログ(ボタン1つ)を表示
    /// </summary>
    public void ShowSubmitDialog(string message, Action<bool> callback = null)
    {
        _Show(message, callback, false);
    }

    /// <summary>
    /// 選択ダイアログ(はい/いいえ)を表示
    /// </summary>
    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        _Show(message, callback, true);
    }

    private void _Show(string message, Action<bool> callback, bool select)
    {
        // A dialog already open is replaced, and its callback is dropped.
        m_Callback = callback;
        m_MessageLabel.text = message;
        m_OkButton.gameObject.SetActive(select);
        m_NoButton.gameObject.SetActive(select);
        m_SubmitButton.gameObject.SetActive(!select);
        m_DialogPanel.SetActive(true);
    }

    public void OnClickButton(UIButton button)
    {
        if (button == m_OkButton || button == m_SubmitButton)
        {
            _Close(true);
        }
        else if (button == m_NoButton)
        {
            _Close(false);
        }
    }

    private void _Close(bool result)
    {
        m_DialogPanel.SetActive(false);

        // Cleared before the call, so a dialog opened by the callback keeps its own callback.
        Action<bool> callback = m_Callback;
        m_Callback = null;
        if (callback != null)
        {
            callback(result);
        }
    }
}
