/*
 * Shows one coin type's saved total and the amount gained this run, and can animate the gain being
 * counted into the total. UpdateCoins writes the labels directly. StartAddCoinAnim reads both
 * counts and starts the AddCoin coroutine, which after a pause eases the numbers across and turns
 * on the blinking that Update carries out. The counts must be read before the gain is moved into
 * the saved total, because the coroutine works only from the values it was given.
 */
using UnityEngine;
using System.Collections;

public class ResultCoinField : MonoBehaviour
{
    [SerializeField]
    private Coin.Type	m_CoinType	= Coin.Type.Copper;
	[SerializeField]
	private UILabel   	m_TotalCoinLabel;
	[SerializeField]
	private UILabel		m_GetCoinLabel;
	[SerializeField]
	private UILabel		m_PlusLabel;

    [SerializeField]
    private float m_AnimationLength = 2.0f;

    /// <summary>
    /// Set by AddCoin once a count-up begins and cleared only by UpdateCoins, so the blinking
    /// continues after the count-up ends.
    /// </summary>
    private bool m_isAnimation = false;
    /// <summary>
    /// Time of the last colour flip; its default equals DateTime.MinValue, so the first flip
    /// happens on the first animating frame.
    /// </summary>
    private System.DateTime m_AnimTime;

    /// <summary>
    /// Handle of the running AddCoin coroutine, kept so that a restart can stop it first.
    /// </summary>
    private Coroutine m_Coroutine = null;

    public Coin.Type CoinType { get { return m_CoinType; } }

    void Start()
    {
    }
	
	void Update ()
    {
        if(m_isAnimation)
        {
            // Flips the total label between green and magenta at most once per 0.2 seconds of
            // wall-clock time.
            if (m_AnimTime == System.DateTime.MinValue || (System.DateTime.Now - m_AnimTime).TotalSeconds > 0.2f)
            { 
                if(m_TotalCoinLabel.color == Color.green)
                {
                    m_TotalCoinLabel.color = Color.magenta;
                }
                else
                {
                    m_TotalCoinLabel.color = Color.green;
                }
                m_AnimTime = System.DateTime.Now;
            }
        }
        else if(m_TotalCoinLabel.color != Color.black)
        {
            // Resets to black only when the colour differs, so idle frames do not rewrite it.
            m_TotalCoinLabel.color = Color.black;
        }
    }

    public void UpdateCoins()
    {
        // Stops the blinking; the label returns to black on the next Update.
        m_isAnimation = false;
        int totalCount = 0;
        int getCount = 0;
        // Total is the saved count from StatusManager and the gain is this run's count from
        // GameManager; a type matching none of the three leaves both at zero.
        if (CoinType == Coin.Type.Gold)
        {
            totalCount = StatusManager.Instance.GoldCoinsCount;
            getCount = GameManager.Instance.GoldCoinsCount;
        }
        else if (CoinType == Coin.Type.Silver)
        {
            totalCount = StatusManager.Instance.SilverCoinsCount;
            getCount = GameManager.Instance.SilverCoinsCount;
        }
        else if (CoinType == Coin.Type.Copper)
        {
            totalCount = StatusManager.Instance.CopperCoinsCount;
            getCount = GameManager.Instance.CopperCoinsCount;
        }

        m_TotalCoinLabel.text = totalCount.ToString();

        // With no gain, the plus sign and gain label are hidden and only the total shows.
        if (getCount == 0)
        {
            m_PlusLabel.enabled = false;
            m_GetCoinLabel.enabled = false;
        }
        else
        {
            m_PlusLabel.enabled = true;
            m_GetCoinLabel.enabled = true;

            m_GetCoinLabel.text = getCount.ToString();
        }
    }

	public void StartAddCoinAnim()
    {
        int totalCount = 0;
        int getCount = 0;
        if (CoinType == Coin.Type.Gold)
        {
            totalCount = StatusManager.Instance.GoldCoinsCount;
            getCount = GameManager.Instance.GoldCoinsCount;
        }
        else if(CoinType == Coin.Type.Silver)
        {
            totalCount = StatusManager.Instance.SilverCoinsCount;
            getCount = GameManager.Instance.SilverCoinsCount;
        }
        else if (CoinType == Coin.Type.Copper)
        {
            totalCount = StatusManager.Instance.CopperCoinsCount;
            getCount = GameManager.Instance.CopperCoinsCount;
        }

        // Stopping the previous run keeps two coroutines from writing the same labels.
        if (m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
        }

        m_Coroutine = StartCoroutine(AddCoin(totalCount, getCount));
    }

	IEnumerator AddCoin(int total, int get)
	{
        // Waits one second of unscaled time, so the pause holds even if the game's time scale is
        // zero.
        yield return new WaitForSecondsRealtime(1.0f);

        string uiCount = string.Empty;
        // With nothing to count, this ends after one more frame without starting the blink.
        if (get <= 0)
        {
            yield return null;
            yield break;
        }

        int value = 0;
        float preTime = Time.realtimeSinceStartup;
        if (!m_isAnimation)
        {
            m_isAnimation = true;
        }
        float elapsed;
        while ((elapsed = Time.realtimeSinceStartup - preTime) < m_AnimationLength)
        {
            float argNum = elapsed / m_AnimationLength;
            // Cubic ease-in: with get 100 and a 2 second length, at 1 second t is 0.5 and value is
            // (int)12.5 = 12, so the labels show total+12 and 88; most of the gain arrives near
            // the end.
            value = (int)(get * argNum * argNum * argNum);
            uiCount = (total + value) + string.Empty;
            if (m_TotalCoinLabel.text != uiCount)
            {
                m_TotalCoinLabel.text = uiCount;
            }
            uiCount = (get - value) + string.Empty;
            if (m_GetCoinLabel.text != uiCount)
            {
                m_GetCoinLabel.text = uiCount;
            }
            yield return null;
        }
        // Writes the exact end values, since the last frame's truncated value can fall short of
        // get.
        m_TotalCoinLabel.text = (total + get).ToString();
        m_GetCoinLabel.text = "0";
        yield return null;
    }
}
