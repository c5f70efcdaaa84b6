using UnityEngine;

/// <summary>
/// Draw results screen, shown in GachaResult after GachaEventPanel's fade. GachaEventPanel only
/// takes the coins off on screen; showing this panel settles the draw once: 100 coins of CoinType
/// are paid (Non, a debug draw, pays nothing), a locked character is unlocked and an owned one
/// gains one experience, and the roster and coins are saved. Back returns to LastStatus, Retry
/// opens the draw screen again and Share posts the result.
/// </summary>
public class GachaResultPanal : MonoBehaviour
{
    /// <summary>
    /// 1回のガチャに使うコインの枚数(GachaEventPanel が画面上で引く枚数と同じ)
    /// </summary>
    private const int GACHA_COIN_NUM = 100;

    [SerializeField]
    private PlayerSetting m_PlayerSetting;      // 引いたキャラクターのモデル

    [SerializeField]
    private UILabel m_NameLabel;

    [SerializeField]
    private UILabel m_LevelLabel;

    [SerializeField]
    private GameObject m_NewIcon;               // 新しく手に入れた時だけ表示

    [SerializeField]
    private UIButton m_BackButton;

    [SerializeField]
    private UIButton m_RetryButton;

    [SerializeField]
    private UIButton m_ShareButton;

    private PlayerParam m_PlayerParam;

    private GameManager.GameStatus m_LastStatus = GameManager.GameStatus.Title;

    private Coin.Type m_CoinType = Coin.Type.Non;

    /// <summary>
    /// Set in the draw tutorial; hides Retry and Share so Back is the only way on.
    /// </summary>
    private bool m_isButtonHidden = false;

    /// <summary>
    /// Cleared when a new draw is handed over and set once it has been paid and saved, so showing
    /// the panel again does not settle the same draw twice.
    /// </summary>
    private bool m_isSettled = true;

    private bool m_isNew = false;

    public void OnEnable()
    {
        if (m_PlayerParam == null)
        {
            return;
        }

        if (!m_isSettled)
        {
            _Settle();
        }

        m_PlayerSetting.SetPlayerParam(m_PlayerParam, true);

        m_NameLabel.text = LocalizedManager.Instance.GetLocalizedValue(m_PlayerParam.Name, "Gorio");
        m_LevelLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_Level", "Lv");
        if (m_PlayerParam.Level >= PlayerParam.sMaxLevel)
        {
            m_LevelLabel.text += LocalizedManager.Instance.GetLocalizedValue("Text_MaxLevel", "Max");
        }
        else
        {
            m_LevelLabel.text += m_PlayerParam.Level;
        }

        ShowGameObject(m_NewIcon, m_isNew);
        ShowGameObject(m_RetryButton.gameObject, !m_isButtonHidden);
        ShowGameObject(m_ShareButton.gameObject, !m_isButtonHidden);
    }

    /// <summary>
    /// 結果の反映
    /// </summary>
    private void _Settle()
    {
        m_isNew = m_PlayerParam.IsLock;
        if (m_isNew)
        {
            m_PlayerParam.Unlock = true;
            GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIGachaNewCharacter).Play();
        }
        else
        {
            // 持っているキャラクターは経験値が1増える
            if (m_PlayerParam.Level < PlayerParam.sMaxLevel)
            {
                m_PlayerParam.Corrected++;
            }
            GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UILevelUP).Play();
        }

        // Coin.Type.Non changes no count. The type is cleared so a later draw that does not set it
        // (the debug draw) pays nothing.
        StatusManager.Instance.AddCoin(-GACHA_COIN_NUM, m_CoinType, false);
        m_CoinType = Coin.Type.Non;

        // Saves the roster and, with it, the coins.
        StatusManager.Instance.SaveCharacterInfo(true);
        m_isSettled = true;
    }

    public void OnClickButton(UIButton button)
    {
        if (button == m_BackButton)
        {
            GameManager.Instance.SetStatus(m_LastStatus);
        }
        else if (button == m_RetryButton)
        {
            GameManager.Instance.SetStatus(GameManager.GameStatus.GetGacha);
        }
        else if (button == m_ShareButton)
        {
            GameManager.Instance.ShareScreenShot(GameManager.GameStatus.GachaResult, m_PlayerParam);
        }
    }

    public void ShowGameObject(GameObject gm, bool active)
    {
        if (gm != null && gm.activeSelf != active)
        {
            gm.SetActive(active);
        }
    }

    /// <summary>
    /// 引いたキャラクター
    /// </summary>
    public PlayerParam PlayerParam
    {
        get { return m_PlayerParam; }
        set
        {
            m_PlayerParam = value;
            m_isSettled = false;
        }
    }

    /// <summary>
    /// ガチャ画面を開いた画面(戻り先)
    /// </summary>
    public GameManager.GameStatus LastStatus
    {
        get { return m_LastStatus; }
        set { m_LastStatus = value; }
    }

    /// <summary>
    /// 支払うコインの種類
    /// </summary>
    public Coin.Type CoinType
    {
        get { return m_CoinType; }
        set { m_CoinType = value; }
    }

    public bool IsButtonHidden
    {
        get { return m_isButtonHidden; }
        set { m_isButtonHidden = value; }
    }
}
