using UnityEngine;

/// <summary>
/// バッチーアイコンの UI (集めるアイコンのチェック)
/// One BatchyIconToggle per icon to collect. Shown only during Game; a picked up icon flies from
/// its world position to its check, and shown checks sway. Once the last flight of a complete
/// collection ends, the bonus character comes.
/// </summary>
public class BatchyIconUICharger : MonoBehaviour
{
    /// <summary>文字ごとのチェック (BatchyChager.Type 順)</summary>
    [SerializeField]
    private BatchyIconToggle[] m_Toggles;

    /// <summary>UI カメラ</summary>
    [SerializeField]
    private Camera m_UICamera;

    /// <summary>コンプリート演出のアニメーター</summary>
    [SerializeField]
    private Animator m_CompleteAnimator;

    /// <summary>揺れ 1 回の時間</summary>
    [SerializeField]
    private float m_WaitRotationTime = 2.0f;

    private float m_WaitTimeCount = 0.0f;

    void Awake()
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i].UICamera = m_UICamera;
            m_Toggles[i].onFinishAnimation = OnFinishIconAnimation;
        }
    }

    /// <summary>
    /// チェックが付いた時 (揃ったらボーナスキャラクター登場)
    /// </summary>
    private void OnFinishIconAnimation(BatchyIconToggle toggle)
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            if (m_Toggles[i].IsAnimating)
            {
                return;
            }
        }
        if (GameManager.Instance.Stage.SceneResourceManager.BatchyIconManager.CheckIconComplete())
        {
            GameManager.Instance.BonusCharacter.RestartFlyingDive();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 表示中のチェックを揺らす
        m_WaitTimeCount = (m_WaitTimeCount + GameManager.Instance.DeltaTime) % m_WaitRotationTime;
        float unit = m_WaitTimeCount / m_WaitRotationTime;
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i].WaitRotation(unit);
        }
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void HideObject()
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i].Show(false, true);
            m_Toggles[i].Hide();
        }
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ゲーム開始時の表示 (取ってある文字だけ ON)
    /// </summary>
    public void Setup()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // The collection carries over between plays, so letters already taken start shown.
        int collected = GameManager.Instance.Stage.SceneResourceManager.BatchyIconManager.CollectedIconNum;
        m_WaitTimeCount = 0.0f;
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i].Setup();
            m_Toggles[i].Show(i < collected, true);
        }
    }

    /// <summary>
    /// アイコンを取った時の演出
    /// </summary>
    /// <param name="type">取った文字</param>
    /// <param name="pos">取った位置 (ワールド座標)</param>
    public void BatchyAction(BatchyChager.Type type, Vector3 pos)
    {
        // The letter's own check is used when it is still free; otherwise the first free one, so
        // icons that always report B fill the checks in order.
        int index = (int)type;
        if (index >= m_Toggles.Length || m_Toggles[index].IsShow || m_Toggles[index].IsAnimating)
        {
            index = -1;
            for (int i = 0; i < m_Toggles.Length; i++)
            {
                if (!m_Toggles[i].IsShow && !m_Toggles[i].IsAnimating)
                {
                    index = i;
                    break;
                }
            }
        }

        if (0 <= index)
        {
            m_Toggles[index].ShowAnimation(pos);
        }
    }

    /// <summary>
    /// コンプリート演出
    /// </summary>
    public void CompleteIconAnime()
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i].Show(true);
        }
        if (null != m_CompleteAnimator)
        {
            m_CompleteAnimator.Play("Complete");
        }
        GameManager.Instance.AudioSEManager.BatchyIconComp.Play();
    }
}
