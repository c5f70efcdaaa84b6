/*
 * Builds one tower section by stacking cloned scaffolds, each turned by the running sum of the
 * earlier angles. Each Setup then lays out pits, spike traps, coins, bananas and icons for the
 * height the section is moved to. Setup draws hole, trap and coin positions by shuffling candidate
 * indices, then walks the scaffolds from bottom to top and places at most one item per scaffold.
 * Banana and icon placement use static lottery lines shared by every section, so a pending
 * placement carries over into the next section that is set up, and CommonParameterReset restores
 * those lines. Initialize must run before Setup, because Setup relies on the scaffold list and the
 * arrays it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// ステージを構成するひとまとまりのユニット

public class StageSet : MonoBehaviour
{
    /// <summary>
    /// These static lines are shared by every section. Once a scaffold's check height passes a
    /// lottery line, a new placement height is drawn; a set point of -1 means nothing is pending.
    /// </summary>
    private static float m_BananaLotteryPointH;       //バナナ抽選実行ライン
    private static float m_BananaSetPointH = -1.0f;   //バナナ配置可能ライン
    private static float m_BatchyChagerLotteryPointH; //ばっちゃー抽選実行ライン
    private static float m_BatchyChagerSetPointH = -1.0f; //ばっちゃー配置可能ライン
    /// <summary>
    /// Static, so scaffold colours keep cycling across sections instead of restarting in each one.
    /// </summary>
    private static int m_ScaffoldCurrentColorIndex;                     //カラーのインデックス

    [SerializeField]
    private float       m_Height = 30;          // ステージのひとまとまりの長さ

    [SerializeField]
    private UnityEngine.MeshRenderer m_BaseObject;      // 各ステージセット共有

    [SerializeField]
    private StageScaffold m_ScaffoldBase;    // 生成する足場インスタンスの基となったもの

    private List<StageScaffold> m_Scaffolds = new List<StageScaffold>();                           // 足場のインスタンスが入る

    private Color[] m_ScaffldColors;                    //ステージ足場カラー

    /// <summary>
    /// The two base arrays hold candidate scaffold indices for holes, taken from the stage. The
    /// half array is used while the hole count fits in it.
    /// </summary>
    private int[]   m_PitFallsMaxBaseAry;            //穴の確率

    private int[]   m_PitFallsHalfBaseAry;

    /// <summary>
    /// Per-scaffold flags filled in Setup: 1 marks a pit in m_PitFallsAry and a spike in
    /// m_SpikesAry.
    /// </summary>
    private int[]   m_PitFallsAry;                   //生成チェック用

    private int[]   m_SpikesAry;

    private int m_itemCounter;                         //アイテム生成カウンター

    /// <summary>
    /// Per-scaffold coin type chosen in Setup, where Non means no coin.
    /// </summary>
    private Coin.Type[] m_SubCharactersAry;    //サブキャラ生成配列

    [SerializeField]
    private UnityEngine.Collider m_InsideCollider;

    private StageScaffold m_TopScaffold;
    private StageScaffold m_BottomScaffold;

    private SkyManager.Kind m_kindType;

    private bool m_Pause;

    private bool m_Displayed;

    private Stage m_Stage;                                      // ステージ

    [SerializeField]
    private MltlayoutController m_MltlayoutController;

    [SerializeField]
    private LizardLayoutController m_LizardLayoutController;

    public float m_FloorColliderClearance = 0.0f;
    private float m_LowerLimit;                                 // SetUpしたときに合わせてください
    private float m_UpperLimit;                                 // SetUpしたときに合わせてください

    public float Height
    {
        get { return m_Height; }
    }

    public StageScaffold TopScaffold
    {
        get { return m_TopScaffold; }
    }

    public StageScaffold BottomScaffold
    {
        get { return m_BottomScaffold; }
    }

    public SkyManager.Kind KindType
    {
        get { return m_kindType; }
        set{m_kindType = value;}
    }

    public float LowerLimit
    {
        set
        {
            m_LowerLimit = value;
        }
        get
        {
            return m_LowerLimit;
        }
    }

    public float UpperLimit
    {
        set
        {
            m_UpperLimit = value;
        }
        get
        {
            return m_UpperLimit;
        }
    }

    public float FloorColliderClearance
    {
        get
        {
            return m_FloorColliderClearance;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Seven colours, cycled through by ScaffoldColorSetUp.
        if (null == m_ScaffldColors)
        {
            m_ScaffldColors = new Color[7];

            m_ScaffldColors[0] = new Color(1.0f, 0.4f, 0.1f);    // オレンジ
            m_ScaffldColors[1] = new Color(1.0f, 0.25f, 0.25f);  // 赤
            m_ScaffldColors[2] = new Color(1.0f, 0.25f, 0.9f);   // 桃
            m_ScaffldColors[3] = new Color(0.25f, 0.25f, 1.0f);  // 青
            m_ScaffldColors[4] = new Color(0.35f, 1.0f, 1.0f);   // 水色
            m_ScaffldColors[5] = new Color(0.25f, 0.7f, 0.25f);  // 緑
            m_ScaffldColors[6] = new Color(1.0f, 1.0f, 0.25f);   // 黄色
        }
    }



    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        m_Displayed = true;

        if (gameObject.activeSelf != m_Displayed)
            gameObject.SetActive(m_Displayed);
        if (null != m_BaseObject)
        {
            if (m_BaseObject.gameObject.activeSelf != m_Displayed)
                m_BaseObject.gameObject.SetActive(m_Displayed);
            if (m_BaseObject.enabled != m_Displayed)
                m_BaseObject.enabled = m_Displayed;
        }

        int index = 0;    // 生成されるインデックスを管理
        float rotY = 0.0f;
        // The template is enabled only while cloning, so the clones start active; it is then
        // hidden again.
        m_ScaffoldBase.gameObject.SetActive(true);
        float h = 0.0f;
        while (h < m_Height)
        {
            // 足場のインスタンスを作る
            StageScaffold instance = (StageScaffold)Instantiate(m_ScaffoldBase);
            // Each clone is named after its local start height, written with three decimals.
            instance.name = h.ToString("F3");
            instance.transform.parent = transform;
            instance.SetIndex(index);
            instance.StageSet = this;

            // 足場の角度を積み上げてから
            instance.transform.Rotate(Vector3.down, rotY);
            // 角度を積み上げておく
            rotY += instance.Angle;
            rotY = rotY % 360;

            // 足場の座標を積んでいく
            instance.transform.localPosition = new Vector3(0.0f, h, 0.0f);

            instance.Initialize();

            // Heights stack, so each scaffold starts where the previous one ended, and the loop
            // stops once h reaches m_Height.
            h += instance.Height;

            m_Scaffolds.Add(instance);

            index++;
        }
        m_ScaffoldBase.gameObject.SetActive(false);

        // TopScaffoldとBottomScaffoldを捜す
        if (0 < m_Scaffolds.Count)
        {
            m_TopScaffold = m_Scaffolds[m_Scaffolds.Count - 1];
            m_BottomScaffold = m_Scaffolds[0];
        }

        // The arrays are sized to the scaffold count, so they can only be built after the loop.
        SetUpArrayInitialize();
    }

    /// <summary>
    /// ArrayのInitialize
    /// </summary>
    private void SetUpArrayInitialize()
    {
        m_Stage = GameManager.Instance.Stage;

        m_PitFallsMaxBaseAry = GameManager.Instance.Stage.PitFallsMaxBaseAry;
        m_PitFallsHalfBaseAry = GameManager.Instance.Stage.PitFallsHalfBaseAry;
        m_PitFallsAry = new int[m_Scaffolds.Count];
        m_SpikesAry = new int[m_Scaffolds.Count];
        m_SubCharactersAry = new Coin.Type[m_Scaffolds.Count];
    }

    /// <summary>
    /// 落下穴フラグを落とす
    /// </summary>
    public void NotPitFall()
    {
        for (int i = 0; i < m_Scaffolds.Count; i++)
        {
            if (m_Scaffolds[i].IsPitFall)
                m_Scaffolds[i].IsPitFall = false;
        }
    }

    /// <summary>
    /// セット
    /// </summary>
    public void Setup(float height, bool isTutorial = false)
    {
        m_Displayed = true;

        if (null != m_MltlayoutController)
        {
            m_MltlayoutController.SetDigMlt();
        }

        if (null != m_LizardLayoutController)
        {
            m_LizardLayoutController.SetLizard();
        }

        // Tutorial sections get plain scaffolds and return before the lotteries, so no items are
        // placed and the static lines are untouched.
        if (isTutorial)
        {
            for (int i = 0; i < m_Scaffolds.Count; i++)
            {
                m_Scaffolds[i].Setup(false, false);
            }
            return ;
        }
        ValrevelSettingTool.GameBalanceUnit c_units = StatusManager.Instance.GetUnit(height);

        int holeMax = 0;
        int spikeMax = 0;
        int subCharMax = 0;
        // With no balance unit all counts stay zero, and the lotteries further down get a range
        // of 0.
        if(c_units != null)
        {
            holeMax = c_units.HoleCount;
            spikeMax = c_units.TrapCount;
            subCharMax = (int)c_units.SubcharCount;
        }

        // 穴生成
        int[] tmpRand;
        // Hole indices are drawn without repeats by shuffling the candidate array on random GUID
        // keys and taking holeMax of them. Take returns the whole array when holeMax exceeds its
        // length.
        if(holeMax <= m_PitFallsHalfBaseAry.Length)
        {
            tmpRand = m_PitFallsHalfBaseAry.OrderBy(i => System.Guid.NewGuid()).Take(holeMax).ToArray();
        }
        else
        {
            tmpRand = m_PitFallsMaxBaseAry.OrderBy(i => System.Guid.NewGuid()).Take(holeMax).ToArray();
        }
        tmpRand = tmpRand.OrderBy(i => i).ToArray();
        for (int i = 0; i < m_PitFallsAry.Length; i++)
        {
            m_PitFallsAry[i] = 0;
        }
        // Every scaffold starts as a spike candidate. Each hole then removes itself and, unless
        // the unit allows holes next to traps, both of its neighbours. Example: a hole at 5
        // removes candidates 4, 5 and 6.
        for (int i = 0; i < m_SpikesAry.Length; i++)
        {
            m_SpikesAry[i] = 1;
        }
        int tmpCnt = 0;
        int tmpCnt2 = 0;
        for (int i = 0; i < tmpRand.Length; i++)
        {
            if (0 <= tmpRand[i])
            {
                if (tmpRand[i] < m_PitFallsAry.Length)
                {
                    m_PitFallsAry[tmpRand[i]] = 1;
                    // tmpCnt2 counts the pits marked, and later sizes the array of non-pit
                    // candidates for coins.
                    tmpCnt2++;
                }
                if (tmpRand[i] < m_SpikesAry.Length)
                {
                    m_SpikesAry[tmpRand[i]] = 0;
                }
                // c_units is read here only when tmpRand is non-empty, which needs holeMax above
                // zero and therefore a non-null unit.
                if (c_units.HoleNearTrap == false)
                {
                    if (0 <= tmpRand[i] - 1 && tmpRand[i] - 1 < m_SpikesAry.Length)
                    {
                        m_SpikesAry[tmpRand[i] - 1] = 0;
                    }
                    if (0 <= tmpRand[i] + 1 && tmpRand[i] + 1 < m_SpikesAry.Length)
                    {
                        m_SpikesAry[tmpRand[i] + 1] = 0;
                    }
                }
            }
        }

        // トラップ生成
        int[] tmpRand2 = new int[m_SpikesAry.Count(s => s == 1)];
        // The remaining candidate indices are gathered, spikeMax of them are drawn at random, and
        // the flags are rebuilt so only the drawn ones are 1. Example: with candidates 0 to 3 and
        // 7 to 9 and a spikeMax of 3, three of those seven are marked.
        tmpCnt = 0;
        for (int i = 0; i < m_SpikesAry.Length && tmpCnt < tmpRand2.Length; i++)
        {
            if (m_SpikesAry[i] == 1)
            {
                tmpRand2[tmpCnt] = i;
                tmpCnt++;
            }
        }
        tmpRand2 = tmpRand2.OrderBy(i => System.Guid.NewGuid()).Take(spikeMax).ToArray();
        tmpRand2 = tmpRand2.OrderBy(i => i).ToArray();
        for (int i = 0; i < m_SpikesAry.Length; i++)
        {
            m_SpikesAry[i] = 0;
        }
        for (int i = 0; i < tmpRand2.Length; i++)
        {
            if (0 <= tmpRand2[i] && tmpRand2[i] < m_SpikesAry.Length)
            {
                m_SpikesAry[tmpRand2[i]] = 1;
            }
        }

        // サブキャラ生成
        int[] tmpRand3 = new int[m_PitFallsAry.Length - tmpCnt2];
        // Coin candidates are the non-pit scaffolds. subCharMax of them are drawn and first marked
        // Silver.
        tmpCnt = 0;
        for (int i = 0; i < m_PitFallsAry.Length && tmpCnt < tmpRand3.Length; i++)
        {
            if (m_PitFallsAry[i] == 0)
            {
                tmpRand3[tmpCnt] = i;
                tmpCnt++;
            }
        }

        tmpRand3 = tmpRand3.OrderBy(i => System.Guid.NewGuid()).Take(subCharMax).ToArray();
        tmpRand3 = tmpRand3.OrderBy(i => i).ToArray();
        for (int i = 0; i < m_SubCharactersAry.Length; i++)
        {
            m_SubCharactersAry[i] = Coin.Type.Non;
        }
        for (int i = 0; i < tmpRand3.Length; i++)
        {
            if (0 <= tmpRand3[i] && tmpRand3[i] < m_SubCharactersAry.Length)
            {
                m_SubCharactersAry[tmpRand3[i]] = Coin.Type.Silver;
            }
        }

        //銀,金の割合を出す
        GameBalanceCoinUnit c_units_coin = StatusManager.Instance.GetCoinUnit(height);
        float p = 0.0f;
        int goldCnt = 0;
        // With no coin unit, goldCnt stays zero and every coin stays Silver.
        if(c_units_coin != null)
        {
            // The gold count is the gold percentage over the sum of gold and silver, times the
            // coin count, rounded. Example: 20 and 80 with five coins gives round(0.2 × 5) = 1
            // gold.
            p = c_units_coin.GoldPercentage + c_units_coin.SilverPercentage;
            goldCnt = Mathf.RoundToInt(((float)c_units_coin.GoldPercentage) / p * ((float)subCharMax));
        }

        int sumGoldmax = (int)goldCnt;
            
        //金を生成率に従い配置
        if (0 < sumGoldmax)
        {
            int[] sumGoldRand = new int[sumGoldmax];
            // Gold coins replace randomly drawn Silver positions, so gold never adds coins beyond
            // subCharMax.
            sumGoldRand = tmpRand3.OrderBy(i => System.Guid.NewGuid()).Take(sumGoldmax).ToArray();
            for (int i = 0; i < sumGoldRand.Length; i++)
            {
                if (0 <= sumGoldRand[i] && sumGoldRand[i] < m_SubCharactersAry.Length)
                {
                    if (0 < goldCnt)
                    {
                        m_SubCharactersAry[sumGoldRand[i]] = Coin.Type.Gold;
                        goldCnt--;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // 足場のセットアップを行う
        transform.position = new Vector3(0.0f, height, 0.0f);
        // The section is moved to its world height first, because the checks below read each
        // scaffold's world y.
        float checkHeight = 0.0f;
        for (int i = 0; i < m_Scaffolds.Count; i++)
        {
            bool isSetPitFall = false;
            bool isSetTrap = false;
            bool isSet = false;

            // checkHeight is the section height plus the scaffold index, not the scaffold's actual
            // y, and it is what the lottery lines are compared against.
            checkHeight = height + i;
            // Scaffolds at world y 3 or lower get no coin, and only scaffolds above 25 receive the
            // drawn pits and spikes.
            if (m_Scaffolds[i].transform.position.y > 3.0f)
            {
                if (m_SubCharactersAry[i] != Coin.Type.Non)
                {
                    SetCoinOnScaffold(m_Scaffolds[i] , m_SubCharactersAry[i]);
                    isSet = true;
                }

                if (m_Scaffolds[i].transform.position.y > 25.0f)
                {
                    if (1 == m_PitFallsAry[i])
                    {
                        isSetPitFall = true;
                    }
                    if (1 == m_SpikesAry[i])
                    {
                        isSetTrap = true;
                    }
                }
            }

            // Items go only on scaffolds without a pit, in the priority coin, then icon, then
            // banana, so one scaffold holds at most one of them.
            if (!isSetPitFall)
            {
                // A pending icon is placed on the first free scaffold at or above its set point.
                // If the pool gives none, the line stays pending and the next scaffold tries
                // again.
                if (!isSet && m_BatchyChagerSetPointH <= checkHeight && 0.0f < m_BatchyChagerSetPointH)   // 時と場合に寄っては落下穴と値が被ることがあるので
                {
                    if (SetChagerOnScaffold(m_Scaffolds[i]))
                    {
                        GameManager.Instance.Stage.BatchyChagerGetLastPositionY = height + i;
                        m_BatchyChagerSetPointH = -1.0f;
                        isSet = true;
                    }
                }

                // Banana placement always succeeds, so reaching the line on a free scaffold clears
                // it.
                if (!isSet && m_BananaSetPointH <= checkHeight && 0.0f < m_BananaSetPointH)   // 時と場合に寄っては落下穴と値が被ることがあるので
                {
                    SetBananaOnScaffold(m_Scaffolds[i]);
                    GameManager.Instance.Stage.BananaGetLastPositionY = height + i;
                    m_BananaSetPointH = -1.0f;
                    isSet = true;
                }
            }


            // バナナ抽選
            if (checkHeight > m_BananaLotteryPointH && 0.0f > m_BananaSetPointH)
            {
                // Once the scaffold passes the lottery line and nothing is pending, a new set
                // point is drawn as an integer from checkHeight up to, but not including,
                // checkHeight plus the unit's range, and never below 10. Example: checkHeight 40
                // with range 15 puts the line at 55 and the set point somewhere from 40 to 54. A
                // zero range skips placement and pushes the line to this section's top.
                float range = (c_units != null) ? c_units.BananaAppearRange : 0.0f;
                if (range != 0.0f)
                {
                    m_BananaLotteryPointH = checkHeight + range;

                    m_BananaSetPointH = Random.Range((int)checkHeight, (int)m_BananaLotteryPointH);
                    if (10.0f > m_BananaSetPointH)
                    {
                        m_BananaSetPointH = 10.0f;
                    }
                }
                else
                {
                    m_BananaLotteryPointH = this.transform.position.y + Height;
                    m_BananaSetPointH = -1.0f;
                }
            }

            // ばっちゃー抽選
            if (checkHeight > m_BatchyChagerLotteryPointH && 0.0f > m_BatchyChagerSetPointH)
            {
                // This is the same lottery as the banana one, using the icon range and the icon's
                // own static lines.
                float range = (c_units != null) ? c_units.BatchyIconRange : 0.0f;
                if (range != 0.0f)
                {
                    m_BatchyChagerLotteryPointH = checkHeight + range;

                    m_BatchyChagerSetPointH = Random.Range((int)checkHeight, (int)m_BatchyChagerLotteryPointH);
                    if (10.0f > m_BatchyChagerSetPointH)
                    {
                        m_BatchyChagerSetPointH = 10.0f;
                    }
                }
                else
                {
                    m_BatchyChagerLotteryPointH = this.transform.position.y + Height;
                    m_BatchyChagerSetPointH = -1.0f;
                }
            }

            m_Scaffolds[i].Setup(isSetPitFall, isSetTrap);
        }

        // 登り降りの短縮
        for (int i = 0; i < m_Scaffolds.Count && i < 2; i++)
        {
            // Bottom becomes the first scaffold without a pit among the lowest two. If both have a
            // pit, the previous bottom is kept.
            if (m_Scaffolds[i].IsPitFall == false)
            {
                m_BottomScaffold = m_Scaffolds[i];
                break;
            }
        }
        // Only the last scaffold is checked, because the loop stops once i reaches Count - 2. If
        // it has a pit, the previous top is kept.
        for (int i = m_Scaffolds.Count - 1; i > 0 && i > m_Scaffolds.Count - 2; i--)
        {
            if (m_Scaffolds[i].IsPitFall == false)
            {
                m_TopScaffold = m_Scaffolds[i];
                break;
            }
        }
    }

    /// <summary>
    /// 足場の色
    /// </summary>
    public void ScaffoldColorSetUp()
    {
        // Scaffolds with a pit are skipped and do not advance the colour index. Visible scaffolds
        // therefore cycle through all seven colours in order, continuing from the previous
        // section.
        for (int i = 0; i < m_Scaffolds.Count; i++)
        {
            if (m_Scaffolds[i].IsPitFall == false)
            {
                Material tmpMaterial = m_Scaffolds[i].CurrentVariation.BaseObjectMaterial;
                if(null != tmpMaterial)
                    tmpMaterial.color = m_ScaffldColors[m_ScaffoldCurrentColorIndex];
                
                m_ScaffoldCurrentColorIndex++;
                if (m_ScaffldColors.Length <= m_ScaffoldCurrentColorIndex)
                {
                    m_ScaffoldCurrentColorIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// ステージセットの足場を取得
    /// </summary>
    public StageScaffold GetScaffoldAtIndex(int index)
    {
        // Out-of-range indices give null instead of throwing.
        if (m_Scaffolds.Count <= index || 0 > index)
            return null;
        return m_Scaffolds[index];
    }

    /// <summary>
    /// ステージセットの足場にトラップ配置
    /// </summary>
    public bool SetTrapInScaffoldAtIndex(int index, bool setPiFall, bool setTrap)
    {
        if (m_Scaffolds.Count <= index || 0 > index)
            return false;

        // A pit overrides a trap on the same scaffold.
        if (setPiFall)
            setTrap = false;

        SetTrapInScaffold(m_Scaffolds[index], setPiFall, setTrap);
        return true;
    }

    /// <summary>
    /// ステージセットの足場にトラップを配置
    /// </summary>
    public bool SetTrapInScaffold(StageScaffold scaffold, bool setPiFall, bool setTrap)
    {
        if (setPiFall)
            setTrap = false;

        scaffold.Setup(setPiFall, setTrap);
        return true;
    }

    /// <summary>
    /// ステージセットの足場にバナナを配置 index
    /// </summary>
    public bool SetBananaOnScaffoldAtIndex(int index)
    {
        if (m_Scaffolds.Count <= index || 0 > index)
            return false;

        if (null == m_Scaffolds[index])
            return false;

        SetBananaOnScaffold(m_Scaffolds[index]);
        return true;
    }

    /// <summary>
    /// ステージセットの足場にバナナを配置 Parameters
    /// </summary>
    public void SetBananaOnScaffold(StageScaffold scaffold)
    {
        // The banana is taken from the stage pool, given the scaffold's rotation and reset to the
        // origin. Translate then moves it along its own axes: out to the stage radius, and up to
        // between 3.5 and 6.5 units above the scaffold's y.
        Banana instance = m_Stage.GetBanana();
        instance.transform.rotation = scaffold.transform.rotation;
        instance.transform.position = Vector3.zero;
        instance.transform.Translate(m_Stage.Radius, scaffold.transform.position.y + 3.5f + Random.value * 3.0f, 0.0f);
        instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// ステージセットの足場にアイコンを配置 index
    /// </summary>
    public bool SetChagerOnScaffoldAtIndex(int index)
    {
        if (m_Scaffolds.Count <= index || 0 > index)
            return false;
        
        if (null == m_Scaffolds[index])
            return false;

        return SetChagerOnScaffold(m_Scaffolds[index]);
    }

    /// <summary>
    /// ステージセットの足場にアイコンを配置 Parameters
    /// </summary>
    public bool SetChagerOnScaffold(StageScaffold scaffold)
    {
        // The icon pool may return none. In that case nothing is placed, and returning false tells
        // the Setup loop to keep the placement pending.
        BatchyIconController instance = m_Stage.SceneResourceManager.BatchyIconManager.GetBatchyIcon();
        if (null != instance)
        {
            float subVey = 3.5f;
            instance.transform.rotation = scaffold.transform.rotation;
            instance.transform.position = Vector3.zero;
            instance.transform.Translate(m_Stage.Radius, scaffold.transform.position.y + subVey + Random.value * 3.0f, 0.0f);
            instance.gameObject.SetActive(true);

            return true;
        }
        return false;
    }

    /// <summary>
    /// ステージセットの足場にコインを配置 index
    /// </summary>
    public bool SetCoinOnScaffoldAtIndex(int index, Coin.Type type)
    {
        if (m_Scaffolds.Count <= index || 0 > index)
            return false;

        if (null == m_Scaffolds[index])
            return false;

        SetCoinOnScaffold(m_Scaffolds[index] , type);
        return true;
    }

    /// <summary>
    /// ステージセットの足場にコインを配置 Parameters
    /// </summary>
    public void SetCoinOnScaffold(StageScaffold scaffold, Coin.Type type)
    {
        Coin instance;
        // Any type other than Gold or Silver, including Non, fetches a Copper coin.
        if (type == Coin.Type.Gold)
            instance = m_Stage.GetCoin(Coin.Type.Gold);
        else if (type == Coin.Type.Silver)
            instance = m_Stage.GetCoin(Coin.Type.Silver);
        else
            instance = m_Stage.GetCoin(Coin.Type.Copper);
        instance.transform.rotation = scaffold.transform.rotation;
        instance.transform.position = Vector3.zero;
        instance.transform.Translate(m_Stage.Radius, scaffold.transform.position.y + 3.5f + Random.value * 3.0f, 0.0f);
        // Coins are shown through IsDisplay rather than by activating the object.
        instance.IsDisplay = true;
    }

    /// <summary>
    /// ポーズ
    /// </summary>
    public void OnPause(bool isPause)
    {
        for (int i = 0; i < m_Scaffolds.Count; i++)
        {
            m_Scaffolds[i].OnPause(isPause);
        }
        m_Pause = isPause;
    }

    public bool Pause
    {
        get { return m_Pause; }
    }

    /// <summary>
    /// プロパティ Displayed
    /// </summary>
    public bool Displayed
    {
        get { return m_Displayed; }
        set {
            // Only a change triggers SetDisplayed. Initialize and Setup write m_Displayed directly
            // without going through it.
            if (m_Displayed != value)
            {
                m_Displayed = value;
                SetDisplayed(m_Displayed);
            }
        }
    }

    /// <summary>
    /// 表示切り替え
    /// </summary>
    private void SetDisplayed(bool displayed)
    {
        m_Displayed = displayed;

        if (null != m_BaseObject)
        {
            m_BaseObject.enabled = displayed;
        }
        // Hiding also disables the inside collider and every scaffold, not just the shared base
        // renderer.
        m_InsideCollider.enabled = displayed;

        for (int i = 0; i < m_Scaffolds.Count; i++)
        {
            m_Scaffolds[i].Displayed = displayed;
        }
    }

    /// <summary>
    /// staticな変数のリセット
    /// </summary>
    public static void CommonParameterReset()
    {
        // Lottery lines at 0 make the first scaffold above height 0 draw new points, and -1 clears
        // any pending placement. Without this reset, the lines and the colour index carry over
        // from earlier sections.
        m_BananaLotteryPointH = 0.0f;     //バナナ抽選実行ライン
        m_BananaSetPointH = -1.0f;        //バナナ配置可能ライン
        m_BatchyChagerLotteryPointH = 0.0f; //ばっちゃー抽選実行ライン
        m_BatchyChagerSetPointH = -1.0f;   //ばっちゃー配置可能ライン
        m_ScaffoldCurrentColorIndex = 0;
    }
}
