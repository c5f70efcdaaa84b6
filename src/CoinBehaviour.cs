/*
 * Shows a coin total and animates changes to it. Setup fixes the starting total, SetupAddCoin
 * stores a pending signed delta, and AddCoin or SubCoin applies that delta either at once or
 * through a coroutine. Gains play one of three coroutines chosen by m_AnimType. These fly
 * m_BaseCoin or pooled clones of it from m_StartPos to the icon, count the labels up, pulse the
 * icon's scale and end with a short particle burst. Losses count the labels down over half a
 * second. Each coroutine that runs to its end, and each non-animated branch, folds m_iAddCoin into
 * m_iBaseCoin and zeroes it; Reset does the same at once and stops a running gain animation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class CoinBehaviour : MonoBehaviour
{
    [SerializeField]
    private Coin.Type m_CoinType;

    [SerializeField]
    private Transform m_IconCoin;
    [SerializeField]
    private UILabel m_CoinLabel;
    [SerializeField]
    private NumberLabel m_CoinNumberLabel;

    [SerializeField]
    private UILabel m_AddCoinLabel;
    [SerializeField]
    private GameObject m_WrapContent;

    /// <summary>
    /// Template coin: the many-coin animations clone it into m_AnimCoins, while the once-coin
    /// animation and the M key in Update fly it directly.
    /// </summary>
    [SerializeField]
    private CoinAnimBehaviour m_BaseCoin;
    /// <summary>
    /// Upper bound on pooled flying coins. The launch loops search only this many slots, so when
    /// every slot holds a busy clone, no coin is launched that frame.
    /// </summary>
    [SerializeField]
    private int m_AnimMaxCoinCount;

    [SerializeField]
    private float m_fAddSpeed = 50;

    [SerializeField]
    private ParticleSystem m_Particle;

    /// <summary>
    /// Pulse size and period, used for the icon and, in the once-coin and counter animations, also
    /// for the labels.
    /// </summary>
    [SerializeField]
    private float m_IconScaleAnimSize = 1.2f;
    [SerializeField]
    private float m_IconScaleAnimTime = 0.12f;

    /// <summary>
    /// Launch point passed to MoveAnimation for every flight; clones are also instantiated here
    /// before being moved to the template's position.
    /// </summary>
    [SerializeField]
    private Vector3 m_StartPos = Vector3.zero;
    public Vector3 StartPosition
    {
        get { return m_StartPos; }
        set { m_StartPos = value; }
    }

    /// <summary>
    /// Seconds of a many-coin run after which flying clones speed up: their TimeScale ramps from 1
    /// to 2 over the following half second.
    /// </summary>
    [SerializeField]
    private float m_fSpeedUpTime = 2.0f;

    [SerializeField]
    private AnimType m_AnimType;
    /// <summary>
    /// Selects the gain coroutine in AddCoin; any value other than ManyCoin or ManyCoin2 takes the
    /// OnceCoin path.
    /// </summary>
    enum AnimType
    {
        ManyCoin = 0,
        ManyCoin2,
        OnceCoin,
    }

    /// <summary>
    /// Committed total, into which every completed change adds m_iAddCoin.
    /// </summary>
    private int m_iBaseCoin;
    /// <summary>
    /// Total given to Setup. Intermediate displays are offset from it, and SetCoin compares against
    /// it to skip unchanged writes.
    /// </summary>
    private int m_iCoinCount;
    /// <summary>
    /// Pending signed delta: a positive value is applied by AddCoin, a negative one by SubCoin.
    /// </summary>
    private int m_iAddCoin;

    /// <summary>
    /// Running enumerators are kept so that a new request or Reset can stop them with
    /// StopCoroutine.
    /// </summary>
    private IEnumerator m_AddAnim;
    private IEnumerator m_SubAnim;
    /// <summary>
    /// Counter coroutine started by _AddManyCoinAnim2 and stopped through StopCoinAnim.
    /// </summary>
    private Coroutine m_CoinAnim;

    /// <summary>
    /// Pool of clones of m_BaseCoin. It only grows, and a clone is reused whenever its Status is
    /// Wait.
    /// </summary>
    private List<CoinAnimBehaviour> m_AnimCoins = new List<CoinAnimBehaviour>();

    /// <summary>
    /// Phase of the icon pulse in seconds; -1 means no coin has landed yet, so no pulse runs.
    /// </summary>
    private float m_fScaleTime;

    // Use this for initialization
    void Start()
    {
        // The particle burst is shown only at the end of a gain animation.
        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing M flies the template coin once from m_StartPos to the icon, outside any count
        // animation.
        if (Input.GetKeyDown(KeyCode.M))
        {
            m_BaseCoin.ChangeStatusForWait();
            m_BaseCoin.gameObject.SetActive(true);
            m_BaseCoin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
        }
    }

    /// <summary>
    /// Sets both the committed total and the baseline to the new value. The labels are forced to
    /// redraw, because SetCoin would otherwise skip a value equal to m_iCoinCount.
    /// </summary>
    public void Setup(int coin)
    {
        m_iBaseCoin = coin;
        m_iCoinCount = coin;

        if (m_CoinLabel != null)
        {
            // Clears any pulse scale left on the labels.
            m_CoinLabel.transform.localScale = new Vector3(1, 1, 1);
        }
        if (m_CoinNumberLabel != null)
        {
            m_CoinNumberLabel.transform.localScale = new Vector3(1, 1, 1);
        }
        SetCoin(m_iBaseCoin, true);
        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(false);
        }

        // Clears any pending delta, so a later AddCoin or SubCoin does nothing until SetupAddCoin
        // is called again.
        m_iAddCoin = 0;
        SetAddCoin(m_iAddCoin);
        m_AddCoinLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only stores the delta; nothing is shown until AddCoin (for a positive value) or SubCoin (for
    /// a negative one) runs. With a zero delta, both of them return null.
    /// </summary>
    public void SetupAddCoin(int coin)
    {
        m_iAddCoin = coin;
    }

    /// <summary>
    /// Stops the counter coroutine started by _AddManyCoinAnim2, if one is running.
    /// </summary>
    private void StopCoinAnim()
    {
        if (m_CoinAnim != null)
        {
            StopCoroutine(m_CoinAnim);
            m_CoinAnim = null;
        }
    }

    /// <summary>
    /// Jumps straight to the final total. With base 100 and pending 25, the labels show 125, the
    /// base becomes 125 and the pending delta becomes 0.
    /// </summary>
    public void Reset()
    {
        SetCoin(m_iBaseCoin + m_iAddCoin, true);
        m_iBaseCoin += m_iAddCoin;
        m_iAddCoin = 0;
        SetAddCoin(0);
        m_AddCoinLabel.gameObject.SetActive(false);

        // A running gain animation would otherwise keep overwriting the labels with intermediate
        // counts, so it is stopped together with its counter.
        if (m_AddAnim != null)
        {
            this.StopCoroutine(m_AddAnim);
            m_AddAnim = null;
            StopCoinAnim();
        }
        // Returns every pooled clone to Wait so that the next animation can reuse it.
        for (int i = 0; i < m_AnimCoins.Count; i++)
        {
            m_AnimCoins[i].ChangeStatusForWait();
        }
    }

    /// <summary>
    /// Returns the started coroutine so that a caller can yield on it until the animation ends. It
    /// returns null when the pending delta is not positive or when anim is false; with anim false,
    /// the delta is applied immediately.
    /// </summary>
    public Coroutine AddCoin(bool anim = true)
    {
        // Hides the "+N Get!" label, since counting starts from zero.
        this.SetAddCoin(0);
        if (m_iAddCoin > 0)
        {
            if (anim)
            {
                // Clears any speed-up that a previous run left on the pooled clones.
                for (int i = 0; i < m_AnimCoins.Count; i++)
                {
                    m_AnimCoins[i].TimeScale = 1.0f;
                }
                // Only one add or sub animation runs at a time, since both write the same labels
                // and totals.
                if (m_AddAnim != null)
                {
                    StopCoroutine(m_AddAnim);
                }
                if (m_SubAnim != null)
                {
                    StopCoroutine(m_SubAnim);
                }
                m_SubAnim = null;
                StopCoinAnim();
                if (m_AnimType == AnimType.ManyCoin)
                {
                    m_AddAnim = _AddCoinAnim();
                }
                else if (m_AnimType == AnimType.ManyCoin2)
                {
                    m_AddAnim = _AddManyCoinAnim2();
                }
                else
                {
                    m_AddAnim = _AddOnceCoinAnim();
                }
                return StartCoroutine(m_AddAnim);
            }
            else
            {
                // Without animation the labels jump to the new total. Because reset is false,
                // nothing is written if the total equals m_iCoinCount.
                this.SetCoin(m_iBaseCoin + m_iAddCoin, false);
                m_iBaseCoin += m_iAddCoin;
                m_iAddCoin = 0;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirror of AddCoin for a negative pending delta; it always uses the half-second count-down in
    /// _SubCoinAnim.
    /// </summary>
    public Coroutine SubCoin(bool anim = true)
    {
        SetAddCoin(0);
        if (m_iAddCoin < 0)
        {
            if (anim)
            {
                for (int i = 0; i < m_AnimCoins.Count; i++)
                {
                    m_AnimCoins[i].TimeScale = 1.0f;
                }
                if (m_AddAnim != null)
                {
                    StopCoroutine(m_AddAnim);
                }
                if (m_SubAnim != null)
                {
                    StopCoroutine(m_SubAnim);
                }
                m_AddAnim = null;
                StopCoinAnim();
                m_SubAnim = _SubCoinAnim();
                return StartCoroutine(m_SubAnim);
            }
            else
            {
                this.SetCoin(m_iBaseCoin + m_iAddCoin, false);
                m_iBaseCoin += m_iAddCoin;
                m_iAddCoin = 0;
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the total to whichever labels are assigned. A write is skipped when coin equals
    /// m_iCoinCount unless reset is true, and the NumberLabel is always written for zero. With
    /// m_iCoinCount 100, SetCoin(100) changes nothing, while SetCoin(100, true) redraws both
    /// labels.
    /// </summary>
    public void SetCoin(int coin, bool reset = false)
    {
        if (m_CoinLabel != null)
        {
            if (m_iCoinCount != coin || reset)
            {
                m_CoinLabel.text = coin + string.Empty;
            }
        }
        if (m_CoinNumberLabel != null)
        {
            if (m_iCoinCount != coin || reset || coin == 0)
            {
                m_CoinNumberLabel.Number = coin;
            }
        }
    }

    /// <summary>
    /// Always rewrites the text, but shows the label only for a positive amount, so SetAddCoin(0)
    /// hides it. The activeSelf checks avoid calling SetActive when the state already matches.
    /// </summary>
    private void SetAddCoin(int coin)
    {
        if (m_AddCoinLabel != null)
        {
            m_AddCoinLabel.text = "+" + coin + " Get!";
            if (coin <= 0)
            {
                if (m_AddCoinLabel.gameObject.activeSelf)
                {
                    m_AddCoinLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!m_AddCoinLabel.gameObject.activeSelf)
                {
                    m_AddCoinLabel.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Counts the labels linearly toward the new total over 0.5 s. With m_iCoinCount 100 and
    /// m_iAddCoin -40, at 0.25 s count is (int)(-40 * 0.5) = -20, so 80 is shown. From 0.5 s on,
    /// the final total is written and committed.
    /// </summary>
    IEnumerator _SubCoinAnim()
    {
        float start = Time.time;
        float eTime = 0;
        int count = 0;
        while (true)
        {
            eTime = Time.time - start;
            if (eTime >= 0.5f)
            {
                this.SetCoin(m_iBaseCoin + m_iAddCoin, false);
                SetAddCoin(0);
                m_iBaseCoin += m_iAddCoin;
                m_iAddCoin = 0;
                break;
            }
            else
            {
                count = (int)(m_iAddCoin * (eTime / 0.5f));
                this.SetCoin(m_iCoinCount + count, false);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Flies one clone per coin gained. Each frame it counts clones that have reached Finish,
    /// returns them to Wait and advances the labels by one per landing. It then launches at most
    /// one more clone and pulses the icon. The loop ends when as many clones have landed as coins
    /// were gained.
    /// </summary>
    IEnumerator _AddCoinAnim()
    {
        // -1 keeps the icon still until the first landing.
        m_fScaleTime = -1;
        int useCount = 0;
        int count = 0;
        float eTime = 0f;

        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(false);
        }

        while (true)
        {
            eTime += Time.deltaTime;

            // A clone found in Finish is counted once, because it is moved back to Wait at once
            // and can then be launched again.
            for (int i = 0; i < m_AnimCoins.Count; i++)
            {
                if (m_AnimCoins[i].Status == CoinAnimBehaviour.AnimStatus.Finish)
                {
                    count++;

                    m_AnimCoins[i].ChangeStatusForWait();
                    if (m_fScaleTime == -1)
                    {
                        m_fScaleTime = 0;
                    }

                    // The last landing is not drawn here; the exact final total is written after
                    // the loop.
                    if (count < m_iAddCoin)
                    {
                        m_AnimCoins[i].ChangeStatusForWait();
                        SetCoin(m_iCoinCount + count, false);
                        SetAddCoin(count);
                    }
                }

                // Speed-up example: with m_fSpeedUpTime 2 and eTime 2.25, tscale is 0.5 and
                // TimeScale becomes 1.5; from 2.5 s on it stays at 2.
                if (eTime > m_fSpeedUpTime)
                {
                    float tscale = (eTime - m_fSpeedUpTime) / 0.5f;
                    if (tscale > 1.0f)
                    {
                        tscale = 1.0f;
                    }
                    if (m_AnimCoins[i].TimeScale != tscale + 1.0f)
                    {
                        m_AnimCoins[i].TimeScale = tscale + 1;
                    }
                }
            }


            // While coins remain to launch, the slots are searched in order. A slot past the end
            // of the pool gets a new clone, and the first clone in Wait is reused. After one
            // launch the coroutine waits 0.02 s and stops searching, so launches are at least that
            // far apart.
            if (useCount < m_iAddCoin)
            {
                for (int i = 0; i < m_AnimMaxCoinCount; i++)
                {
                    CoinAnimBehaviour coin = null;
                    if (i < m_AnimCoins.Count)
                    {
                        coin = m_AnimCoins[i];
                    }
                    else
                    {
                        // A new clone is parented under m_WrapContent and takes the template's
                        // position and scale. It gets the current speed-up at once so that it
                        // matches clones already flying.
                        var copy = (GameObject)Instantiate(m_BaseCoin.gameObject, m_StartPos, Quaternion.identity);
                        copy.transform.parent = m_WrapContent.transform;
                        copy.transform.position = m_BaseCoin.transform.position;
                        copy.transform.localScale = m_BaseCoin.transform.localScale;
                        coin = copy.GetComponent<CoinAnimBehaviour>();

                        if (coin != null)
                        {
                            if (eTime > m_fSpeedUpTime)
                            {
                                float tscale = (eTime - m_fSpeedUpTime) / 0.5f;
                                if (tscale > 1.0f)
                                {
                                    tscale = 1.0f;
                                }
                                if (coin.TimeScale != tscale + 1.0f)
                                {
                                    coin.TimeScale = tscale + 1;
                                }
                            }

                            m_AnimCoins.Add(coin);
                            coin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
                            useCount++;
                            yield return new WaitForSeconds(0.02f);
                            break;
                        }
                    }

                    if (coin.Status == CoinAnimBehaviour.AnimStatus.Wait)
                    {
                        coin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
                        useCount++;
                        yield return new WaitForSeconds(0.02f);
                        break;
                    }
                }
            }
            else if (count >= m_iAddCoin)
            {
                // The loop ends only after all coins have been launched and as many landings have
                // been counted.
                break;
            }

            // The pulse phase advances and wraps every m_IconScaleAnimTime, and the icon is
            // enlarged for the first third of each period. With the defaults 1.2 and 0.12, the
            // icon sits at 1.2 for 0.04 s and at 1 for 0.08 s.
            if (m_fScaleTime != -1)
            {
                m_fScaleTime += Time.deltaTime;
                m_fScaleTime = m_fScaleTime % m_IconScaleAnimTime;
                if (m_fScaleTime < m_IconScaleAnimTime / 3)
                {
                    if (m_IconCoin.localScale.x != m_IconScaleAnimSize)
                    {
                        m_IconCoin.localScale = new Vector3(m_IconScaleAnimSize, m_IconScaleAnimSize, m_IconScaleAnimSize);
                    }
                }
                else
                {
                    if (m_IconCoin.localScale.x != 1.0f)
                    {
                        m_IconCoin.localScale = new Vector3(1, 1, 1);
                    }
                }
            }

            yield return null;
        }
        // Finishes the current pulse period instead of cutting it short, then leaves the icon at
        // normal size.
        if (m_fScaleTime != -1)
        {
            while (true)
            {
                m_fScaleTime += Time.deltaTime;
                if (m_fScaleTime >= m_IconScaleAnimTime)
                {
                    break;
                }

                if (m_fScaleTime < m_IconScaleAnimTime / 3)
                {
                    if (m_IconCoin.localScale.x != m_IconScaleAnimSize)
                    {
                        m_IconCoin.localScale = new Vector3(m_IconScaleAnimSize, m_IconScaleAnimSize, m_IconScaleAnimSize);
                    }
                }
                else
                {
                    if (m_IconCoin.localScale.x != 1.0f)
                    {
                        m_IconCoin.localScale = new Vector3(1, 1, 1);
                    }
                }
                yield return null;
            }
        }
        m_IconCoin.localScale = new Vector3(1, 1, 1);

        // reset is true so that the final total is drawn even if it equals m_iCoinCount. The +N
        // label stays visible with the full amount.
        this.SetCoin(m_iBaseCoin + m_iAddCoin, true);
        SetAddCoin(m_iAddCoin);
        m_iBaseCoin += m_iAddCoin;
        m_iAddCoin = 0;


        // Particle burst: emission runs at 20 for half a second, then drops to 0, while the object
        // stays active.
        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(true);
            m_Particle.emissionRate = 20;
        }
        yield return new WaitForSeconds(0.5f);

        if (m_Particle != null)
        {
            m_Particle.emissionRate = 0;
        }
        yield return null;
    }

    /// <summary>
    /// Flies only the template coin and waits for it to land. It then counts the labels up in steps
    /// every 0.02 s, pulsing the icon and both labels and restarting the coin sound at each pulse.
    /// </summary>
    IEnumerator _AddOnceCoinAnim()
    {
        m_fScaleTime = -1;
        int useCount = 0;
        float count = 0;
        float eTime = 0f;
        float countScale = 1;

        // Shortens the count-up for amounts over 30. The division is integer: 95 coins give
        // countScale 3, so the labels show +3, +6 and so on, and the step that reaches 96 writes
        // the exact +95.
        if (m_iAddCoin > 30)
        {
            countScale = m_iAddCoin / 30;
        }

        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(false);
        }

        // コインのボーナスが正しく銀行に振り込まれるように、先に1枚振り込んでいる
        m_BaseCoin.ChangeStatusForWait();
        m_BaseCoin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
        // Checks every frame until the template reports Finish; the count-up does not start before
        // that.
        while (true)
        {
            if (m_BaseCoin.Status == CoinAnimBehaviour.AnimStatus.Finish)
            {
                break;
            }

            yield return null;
        }


        while (true)
        {
            eTime += Time.deltaTime;

            if (m_fScaleTime == -1)
            {
                m_fScaleTime = 0;
            }

            count += countScale;
            // The step that reaches or passes the amount writes the exact total, so an overshoot
            // is never shown.
            if (count >= m_iAddCoin)
            {
                this.SetCoin(m_iCoinCount + m_iAddCoin, false);
                SetAddCoin(m_iAddCoin);
                yield return null;
                break;
            }
            else
            {
                this.SetCoin((int)(m_iCoinCount + count), false);
                SetAddCoin((int)count);
            }
            yield return new WaitForSeconds(0.02f);

            // Sine pulse: unit = sin(pi * phase / m_IconScaleAnimTime) rises from 0 to 1 and back
            // each period, and scale = 1 + (size - 1) * unit, so with size 1.2, mid-period gives
            // 1.2. The coin sound is restarted each time the phase wraps.
            if (m_fScaleTime != -1)
            {
                m_fScaleTime += Time.deltaTime;

                if (m_fScaleTime >= m_IconScaleAnimTime)
                {
                    AudioSource coin = GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.GetCoin);
                    coin.Stop();
                    coin.Play();
                }
                m_fScaleTime = m_fScaleTime % m_IconScaleAnimTime;
                float unit = Mathf.Sin(180.0f * (m_fScaleTime / m_IconScaleAnimTime) * Mathf.PI / 180.0f);
                float scale = ((m_IconScaleAnimSize - 1.0f) * unit) + 1;

                if (m_IconCoin.localScale.x != scale)
                {
                    m_IconCoin.localScale = new Vector3(scale, scale, scale);
                }

                // The labels scale only in x and y.
                if (m_CoinLabel != null)
                {
                    if (m_CoinLabel.transform.localScale.y != scale)
                    {
                        m_CoinLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
                if (m_CoinNumberLabel != null)
                {
                    if (m_CoinNumberLabel.transform.localScale.y != scale)
                    {
                        m_CoinNumberLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
            }
        }
        // Completes the current half-sine and restarts the sound when it ends, then returns the
        // icon and labels to scale 1.
        if (m_fScaleTime != -1)
        {
            while (true)
            {
                m_fScaleTime += Time.deltaTime;
                if (m_fScaleTime >= m_IconScaleAnimTime)
                {
                    AudioSource coin = GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.GetCoin);
                    coin.Stop();
                    coin.Play();
                    break;
                }

                float unit = Mathf.Sin(180.0f * (m_fScaleTime / m_IconScaleAnimTime) * Mathf.PI / 180.0f);
                float scale = ((m_IconScaleAnimSize - 1.0f) * unit) + 1;

                if (m_IconCoin.localScale.x != scale)
                {
                    m_IconCoin.localScale = new Vector3(scale, scale, scale);
                }

                if (m_CoinLabel != null)
                {
                    if (m_CoinLabel.transform.localScale.y != scale)
                    {
                        m_CoinLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
                if (m_CoinNumberLabel != null)
                {
                    if (m_CoinNumberLabel.transform.localScale.y != scale)
                    {
                        m_CoinNumberLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
                yield return null;
            }
        }
        if (m_IconCoin.localScale.x != 1.0f)
        {
            m_IconCoin.localScale = new Vector3(1, 1, 1);
        }
        if (m_CoinLabel != null)
        {
            if (m_CoinLabel.transform.localScale.y != 1.0f)
            {
                m_CoinLabel.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        if (m_CoinNumberLabel != null)
        {
            if (m_CoinNumberLabel.transform.localScale.y != 1.0f)
            {
                m_CoinNumberLabel.transform.localScale = new Vector3(1, 1, 1);
            }
        }


        // Same finish as the other gain coroutines: force the final draw, show the full +N,
        // commit, then play a half-second particle burst.
        this.SetCoin(m_iBaseCoin + m_iAddCoin, true);
        SetAddCoin(m_iAddCoin);
        m_iBaseCoin += m_iAddCoin;
        m_iAddCoin = 0;

        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(true);
            m_Particle.emissionRate = 20;
        }
        yield return new WaitForSeconds(0.5f);


        if (m_Particle != null)
        {
            m_Particle.emissionRate = 0;
        }

        yield return null;
    }

    /// <summary>
    /// Counts the labels up over coin frames in steps of coinScale and writes the exact total on
    /// the last step, pulsing the icon and the number label as _AddOnceCoinAnim does. With coin 10
    /// and coinScale 2 for 25 coins, the frames show +2, +4 up to +18, then +25.
    /// </summary>
    IEnumerator _CoinAnim(int coin, float coinScale)
    {
        float eTime = 0f;
        int count = 0;
        while (true)
        {
            eTime += Time.deltaTime;

            if (m_fScaleTime == -1)
            {
                m_fScaleTime = 0;
            }

            count++;
            if (count >= coin)
            {
                this.SetCoin(m_iCoinCount + m_iAddCoin, false);
                SetAddCoin(m_iAddCoin);
                yield return null;
                break;
            }
            else
            {
                this.SetCoin((int)(m_iCoinCount + (count * coinScale)), false);
                SetAddCoin((int)(count * coinScale));
            }
            yield return null;

            if (m_fScaleTime != -1)
            {
                m_fScaleTime += Time.deltaTime;

                if (m_fScaleTime >= m_IconScaleAnimTime)
                {
                    AudioSource source = GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.GetCoin);
                    source.Stop();
                    source.Play();
                }
                m_fScaleTime = m_fScaleTime % m_IconScaleAnimTime;
                float unit = Mathf.Sin(180.0f * (m_fScaleTime / m_IconScaleAnimTime) * Mathf.PI / 180.0f);
                float scale = ((m_IconScaleAnimSize - 1.0f) * unit) + 1;

                if (m_IconCoin.localScale.x != scale)
                {
                    m_IconCoin.localScale = new Vector3(scale, scale, scale);
                }

                if (m_CoinNumberLabel != null)
                {
                    if (m_CoinNumberLabel.transform.localScale.y != scale)
                    {
                        m_CoinNumberLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
            }
        }
        if (m_fScaleTime != -1)
        {
            while (true)
            {
                m_fScaleTime += Time.deltaTime;
                if (m_fScaleTime >= m_IconScaleAnimTime)
                {
                    AudioSource source = GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.GetCoin);
                    source.Stop();
                    source.Play();
                    break;
                }

                float unit = Mathf.Sin(180.0f * (m_fScaleTime / m_IconScaleAnimTime) * Mathf.PI / 180.0f);
                float scale = ((m_IconScaleAnimSize - 1.0f) * unit) + 1;

                if (m_IconCoin.localScale.x != scale)
                {
                    m_IconCoin.localScale = new Vector3(scale, scale, scale);
                }

                if (m_CoinNumberLabel != null)
                {
                    if (m_CoinNumberLabel.transform.localScale.y != scale)
                    {
                        m_CoinNumberLabel.transform.localScale = new Vector3(scale, scale, 1);
                    }
                }
                yield return null;
            }
        }
        if (m_IconCoin.localScale.x != 1.0f)
        {
            m_IconCoin.localScale = new Vector3(1, 1, 1);
        }
        if (m_CoinNumberLabel != null)
        {
            if (m_CoinNumberLabel.transform.localScale.y != 1.0f)
            {
                m_CoinNumberLabel.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Flies at most ten clones whatever the amount, one every 0.09 s, and hands the count-up to
    /// _CoinAnim, which starts on the first landing. The loop ends once every clone is launched and
    /// the landing count reaches the clone count. The coroutine then waits for _CoinAnim before
    /// committing.
    /// </summary>
    IEnumerator _AddManyCoinAnim2()
    {
        m_fScaleTime = -1;
        int useCount = 0;
        int count = 0;
        int scaleCount = 0;
        float eTime = 0f;
        float createTime = 0f;

        Coroutine coinAnim = null;
        // limit = min(10, m_iAddCoin), so 4 coins fly 4 clones and 250 coins fly 10.
        int limit = 10;
        if (m_iAddCoin < 10)
        {
            limit = m_iAddCoin;
        }

        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(false);
        }

        while (true)
        {
            eTime += Time.deltaTime;

            if (createTime > 0f)
            {
                createTime -= Time.deltaTime;
            }

            // Clones in Finish or Perticle both count as landed, but only Finish ones go back to
            // Wait. A clone therefore counts again on each frame it stays in Perticle.
            for (int i = 0; i < m_AnimCoins.Count; i++)
            {
                if (m_AnimCoins[i].Status == CoinAnimBehaviour.AnimStatus.Finish || m_AnimCoins[i].Status == CoinAnimBehaviour.AnimStatus.Perticle)
                {
                    count++;

                    if (m_AnimCoins[i].Status != CoinAnimBehaviour.AnimStatus.Perticle)
                    {
                        m_AnimCoins[i].ChangeStatusForWait();
                    }
                    if (m_fScaleTime == -1)
                    {
                        m_fScaleTime = 0;
                        // The counter is also stored in m_CoinAnim so that Reset, AddCoin and
                        // SubCoin can stop it. m_iAddCoin / limit is integer division, and the
                        // counter's final step covers the remainder.
                        coinAnim = m_CoinAnim = StartCoroutine(_CoinAnim(limit, m_iAddCoin / limit));
                    }
                }
            }

            // createTime counts down from 0.09 after each launch, spacing launches without pausing
            // the landing checks.
            if (createTime <= 0f)
            {
                if (useCount < limit)
                {
                    for (int i = 0; i < m_AnimMaxCoinCount; i++)
                    {
                        CoinAnimBehaviour coin = null;
                        if (i < m_AnimCoins.Count)
                        {
                            coin = m_AnimCoins[i];
                        }
                        else
                        {
                            var copy = (GameObject)Instantiate(m_BaseCoin.gameObject, m_StartPos, Quaternion.identity);
                            copy.transform.parent = m_WrapContent.transform;
                            copy.transform.position = m_BaseCoin.transform.position;
                            copy.transform.localScale = m_BaseCoin.transform.localScale;
                            coin = copy.GetComponent<CoinAnimBehaviour>();

                            if (coin != null)
                            {
                                if (eTime > m_fSpeedUpTime)
                                {
                                    float tscale = (eTime - m_fSpeedUpTime) / 0.5f;
                                    if (tscale > 1.0f)
                                    {
                                        tscale = 1.0f;
                                    }
                                    if (coin.TimeScale != tscale + 1.0f)
                                    {
                                        coin.TimeScale = tscale + 1;
                                    }
                                }

                                m_AnimCoins.Add(coin);
                                // Only the first clone launched in a run gets ShowPerticle set.
                                if (useCount == 0)
                                {
                                    coin.ShowPerticle = true;
                                }
                                else
                                {
                                    coin.ShowPerticle = false;
                                }
                                coin.ChangeAnimTime(eTime);
                                coin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
                                useCount++;
                                createTime = 0.09f;
                                break;
                            }
                        }

                        if (coin.Status == CoinAnimBehaviour.AnimStatus.Wait)
                        {
                            if (useCount == 0)
                            {
                                coin.ShowPerticle = true;
                            }
                            else
                            {
                                coin.ShowPerticle = false;
                            }
                            coin.ChangeAnimTime(eTime);
                            coin.MoveAnimation(m_StartPos, new Vector2(m_IconCoin.position.x, m_IconCoin.position.y));
                            useCount++;
                            createTime = 0.09f;
                            break;
                        }
                    }
                }
                else if (count >= limit)
                {
                    break;
                }
            }
            yield return null;
        }

        // Waits for _CoinAnim to finish, so the commit comes after its last label write.
        yield return coinAnim;

        this.SetCoin(m_iBaseCoin + m_iAddCoin, true);
        SetAddCoin(m_iAddCoin);
        m_iBaseCoin += m_iAddCoin;
        m_iAddCoin = 0;


        if (m_Particle != null)
        {
            m_Particle.gameObject.SetActive(true);
            m_Particle.emissionRate = 20;
        }
        yield return new WaitForSeconds(0.5f);

        if (m_Particle != null)
        {
            m_Particle.emissionRate = 0;
        }
        yield return null;
    }
}
