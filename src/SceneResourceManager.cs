using UnityEngine;

/// <summary>
/// シーンリソースマネージャー
/// Holds the scene's pools and effect managers so stage objects reach them through
/// Stage.SceneResourceManager. Each frame it sends back to their pools whatever has dropped below
/// the bottom of the stage, and it passes reset and pause on to all of them.
/// </summary>
public class SceneResourceManager : MonoBehaviour
{
    /// <summary>コイン</summary>
    [SerializeField]
    private CoinManager m_CoinManager = null;

    /// <summary>バッチーアイコン</summary>
    [SerializeField]
    private BatchyIconManager m_BatchyIconManager = null;

    /// <summary>虫 (蝶、トカゲ)</summary>
    [SerializeField]
    private InsectManager m_InsectManager = null;

    /// <summary>煙エフェクト</summary>
    [SerializeField]
    private EffectManager m_SmokeEffectManager = null;

    /// <summary>キラキラエフェクト</summary>
    [SerializeField]
    private EffectManager m_GlittereEffectManager = null;

    /// <summary>取得エフェクト</summary>
    [SerializeField]
    private EffectManager m_GetEffectManager = null;

    /// <summary>足場エフェクト</summary>
    [SerializeField]
    private ScaffoldEffectManager m_ScaffoldEffectManager = null;

    /// <summary>ダミー穴</summary>
    [SerializeField]
    private DumyHoleObjtManager m_DumyHoleObjtManager = null;

    /// <summary>ボーナスの影武者</summary>
    [SerializeField]
    private BonusInkoManager m_BonusInkoManager = null;

    public CoinManager CoinManager
    {
        get { return m_CoinManager; }
    }

    public BatchyIconManager BatchyIconManager
    {
        get { return m_BatchyIconManager; }
    }

    public InsectManager InsectManager
    {
        get { return m_InsectManager; }
    }

    public EffectManager SmokeEffectManager
    {
        get { return m_SmokeEffectManager; }
    }

    public EffectManager GlittereEffectManager
    {
        get { return m_GlittereEffectManager; }
    }

    public EffectManager GetEffectManager
    {
        get { return m_GetEffectManager; }
    }

    public ScaffoldEffectManager ScaffoldEffectManager
    {
        get { return m_ScaffoldEffectManager; }
    }

    public DumyHoleObjtManager DumyHoleObjtManager
    {
        get { return m_DumyHoleObjtManager; }
    }

    public BonusInkoManager BonusInkoManager
    {
        get { return m_BonusInkoManager; }
    }

    // Update is called once per frame
    void Update()
    {
        // 置いていかれたものを片付ける (ステージの一番下より下)
        float bottom = GameManager.Instance.Stage.StageBottom;

        m_CoinManager.CheckLeftBehindCharacters(bottom);
        m_InsectManager.CheckLeftBehindCharacters(bottom);
        m_SmokeEffectManager.CheckLeftBehindCharacters(bottom);
        m_GlittereEffectManager.CheckLeftBehindCharacters(bottom);
        m_GetEffectManager.CheckLeftBehindCharacters(bottom);
        m_ScaffoldEffectManager.CheckLeftBehindCharacters(bottom);
        m_DumyHoleObjtManager.CheckLeftBehindCharacters(bottom);
        m_BonusInkoManager.CheckLeftBehind(bottom);
    }

    /// <summary>
    /// 全リセット
    /// The icon collection is kept between plays and cleared only once complete, like
    /// BatchyChagerManager.CheckChagerCompReset.
    /// </summary>
    public void Reset()
    {
        m_CoinManager.Reset();
        m_InsectManager.AllReset();
        m_SmokeEffectManager.AllReset();
        m_GlittereEffectManager.AllReset();
        m_GetEffectManager.AllReset();
        m_ScaffoldEffectManager.AllReset();
        m_DumyHoleObjtManager.AllReset();
        m_BonusInkoManager.AllReset();

        m_BatchyIconManager.IconsHide();
        if (m_BatchyIconManager.CheckIconComplete())
        {
            m_BatchyIconManager.CollectedIconReset();
        }
    }

    /// <summary>
    /// ポーズ
    /// </summary>
    public void OnPause(bool isPause)
    {
        m_CoinManager.OnPause(isPause);
        m_BatchyIconManager.OnPause(isPause);
        m_InsectManager.OnPause(isPause);
        m_SmokeEffectManager.OnPause(isPause);
        m_GlittereEffectManager.OnPause(isPause);
        m_GetEffectManager.OnPause(isPause);
    }
}
