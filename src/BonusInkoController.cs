/*
 * Controls one decoy bird created by BonusInkoManager: each frame it may trigger a random jump and
 * turns about the Y axis to face the manager's player. SetActive places and shows it in its wait
 * animation, and ChangedCoin replaces it with smoke and a bouncing coin. The manager reference
 * must be set before Update runs, because the facing step reads the player through it.
 */
using UnityEngine;

public class BonusInkoController : MonoBehaviour {

    public enum CharacterType
    {
        One,
        Ten,
        Hundred
    }

    public const string TRIGGER_IS_JUMP = "IsJump";
    public const string FLG_IS_WAIT = "IsWait";
    public const string TRIGGER_START_RESET = "StartReset";
    public const string INKO_JUMP = "Inko_Jump";

    [SerializeField]
    private Animator m_Animator = null;

    private BonusInkoManager m_BonusInkoManager = null;

    private float m_TimeCount = 0.0f;
    private float m_Threshold = 1.0f;
    
    public BonusInkoManager BonusInkoManager
    {
        set { m_BonusInkoManager = value; }
        get { return m_BonusInkoManager;  }
    }
    
    // Update is called once per frame
    void Update()
    {
        //時間カウント
        m_TimeCount += GameManager.Instance.DeltaTime;

        //ランダムでジャンプ
        if ( m_Threshold <= m_TimeCount )
        {
            // The first jump check comes after 1 s and later ones every 0.3 to 0.4 s; each fires
            // the jump trigger with a 70% chance (Random.value at least 0.3).
            m_Threshold = UnityEngine.Random.Range(0.3f, 0.4f);
            if ( 0.3f <= UnityEngine.Random.value )
            {
                m_Animator.SetTrigger(TRIGGER_IS_JUMP);
            }
            m_TimeCount = 0.0f;
        }

        //影武者はプレイヤーの方向を見る
        Vector3 direction = m_BonusInkoManager.PlayerCharacter.transform.position - this.transform.position;
        direction.y = 0.0f;
        direction.Normalize();
        // Atan2 gives the angle from +X toward +Z; negating it and adding 90 turns it into a Unity
        // yaw measured from +Z. A player on +X gives 90, and a player on +Z gives 0.
        float deg = Mathf.Atan2(direction.z, direction.x);
        deg = ((- (deg)) * Mathf.Rad2Deg);
        deg += 90.0f;
        //Hierarchyで入力しているモデルの前方向によって調整
        this.transform.rotation = Quaternion.Euler(0.0f, deg, 0.0f);
    }

    /// <summary>
    /// 活動
    /// </summary>
    public void SetActive(Vector3 pos)
    {
        this.transform.position = pos;
        this.gameObject.SetActive(true);
        // The bird is shown at pos with its wait flag set.
        m_Animator.SetBool(FLG_IS_WAIT, true);
    }

    /// <summary>
    /// コインへ変化
    /// </summary>
    public void ChangedCoin(Coin.Type type)
    {
        Vector3 pos = this.transform.position;
        // Smoke and coin appear 3 units above the bird, and deactivating the bird stops its
        // Update.
        pos.y += 3.0f;
        
        //エフェクトの表示位置を指定する
        m_BonusInkoManager.SceneResourceManager.SmokeEffectManager.PlayEffect(pos, 0.5f);

        //自分を隠す
        this.transform.gameObject.SetActive(false);

        //コインを出現させる
        m_BonusInkoManager.SceneResourceManager.CoinManager.SetBoounceCoin(pos, type);

        //効果音
        GameManager.Instance.AudioSEManager.Smoke.Stop();
        GameManager.Instance.AudioSEManager.Smoke.Play();
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        if (this.gameObject.activeSelf)
        {
            // This plays the animator state named by TRIGGER_START_RESET, skipping inactive birds.
            m_Animator.Play(TRIGGER_START_RESET);
        }
    }
}
