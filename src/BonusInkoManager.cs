/*
 * Manages a bonus made of a box and a pool of decoy birds cloned in Awake from m_InkoBase.
 * SetActive places the box 4.5 above a point and the first bird 5.5 above it, then arms the bonus.
 * Update waits for the player's ground height to come within the trigger distance, then opens the
 * box. 0.2 s later, CoinLayout hides box and bird with smoke and has the coin manager lay out
 * coins. m_Status returns to Non only in AllReset, so one layout happens per reset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボーナスの影武者のマネージャー
/// </summary>
public class BonusInkoManager : MonoBehaviour {

    /// <summary>シーンリソースマネージャー</summary>
    [SerializeField]
    private SceneResourceManager m_SceneResourceManager = null;
    public SceneResourceManager SceneResourceManager{
        get { return m_SceneResourceManager; }
    }

    /// <summary>プレイヤーとの距離</summary>
    private float CHANGE_DISTANCE = 1.0f;

    /// <summary>影武者の個数</summary>
    [SerializeField]
    private int m_InkoNum = 3;
    /// <summary>影武者のオブジェクト一覧</summary>
    List<BonusInkoController> m_InkoCharacters = new List<BonusInkoController>();

    /// <summary>影武者ボーナスボックス</summary>
    [SerializeField]
    private Animator m_BonusBoxAnimator = null;

    /// <summary>影武者のベース</summary>
    [SerializeField]
    private BonusInkoController m_InkoBase = null;
    /// <summary>影武者のベースのランダム用</summary>
    BonusInkoController m_BaseObject = null;

    /// <summary>プレイヤーを取得しておくためのオブジェクト</summary>
    private PlayerCharacter m_PlayerCharacter = null;
    /// <summary>プレイヤーを取得しておくためのオブジェクト</summary>
    public PlayerCharacter PlayerCharacter
    {
        get { return m_PlayerCharacter; }
    }

    /// <summary>影武者のステータス</summary>
    private Status m_Status = Status.Non;

    /// <summary>影武者の状態</summary>
	private enum Status
    {
        Non,      //子供配置してない状態
        Wait,　　 //待ち
        Layput,　 //配置
        End,      //配置終了
    }
    
    private bool m_IsActive = false;

	// Use this for initialization
    void Awake()
    {
        // Clones are parented under the manager and given a back-reference so their Update can
        // reach the player; all clones and the template are then hidden.
        for ( int i = 0; i < m_InkoNum; i++ )
        {
            BonusInkoController inko = Instantiate(m_InkoBase);
            inko.transform.parent = this.transform;
            inko.BonusInkoManager = this;

            m_InkoCharacters.Add(inko);
        }

        //初期は非表示
        for ( int i = 0; i < m_InkoCharacters.Count; i++ )
        {
            m_InkoCharacters[i].gameObject.SetActive(false);
        }
        m_InkoBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// This caches the player reference that every bird's facing step reads through
    /// PlayerCharacter.
    /// </summary>
    void Start()
    {
        //プレイヤーキャラクターを取得
        m_PlayerCharacter = GameManager.Instance.Player;
    }

    // Update is called once per frame
    void Update ()
    {
        //アクティブ
        if ( m_IsActive )
        {
            // Only the Non status is acted on; after the trigger the status becomes Layput and
            // stays there until AllReset.
            if ( m_Status == Status.Non )
            {
                // The trigger distance is 1, or 2 while the player runs with the power-up item.
                // height is the manager's y minus the player's ground y, so a manager at 30 and a
                // player at 29.5 give 0.5 and trigger. A player already above gives a negative
                // height and also triggers.
                float changeDistance = CHANGE_DISTANCE;

                //パワーアップアイテムが発動中の時
                if( GameManager.Instance.Player.EventState == PlayerCharacter.ItemEvent.PowerUpRun )
                {
                    changeDistance = 2.0f;
                }

                //距離をみて変化
                float height = this.transform.position.y - GameManager.Instance.Player.GroundPos.y;
                if ( changeDistance > height )
                {
                    //切り替え
                    m_Status = Status.Layput;

                    //ボーナスコインを並べる
                    if( null != m_BonusBoxAnimator )
                    {
                        m_BonusBoxAnimator.Play("BonusBoxOpen");
                        m_SceneResourceManager.SmokeEffectManager.PlayEffect(m_BonusBoxAnimator.transform.position, 0.5f);
                    }
                    // The first bird is shown again, and CoinLayout is delayed 0.2 s after the
                    // open animation starts.
                    m_InkoCharacters[0].gameObject.SetActive(true);
                    Invoke("CoinLayout", 0.2f);
                }
            }
            else if ( m_Status == Status.End )
            {
            }
        }             
    }

    /// <summary>
    /// ボーナス表示
    /// </summary>
    /// <param name="pos">プラス表示なので上から出す</param>
    public void SetActive(Vector3 pos)
    {
        //無い場合はスルー
        if ( null == m_InkoCharacters || m_InkoCharacters.Count == 0 )
        {
            // With no birds, nothing is placed or armed.
            return;
        }

        //位置設定
        Vector3 rotation = new Vector3(0, 0, 0);
        //一旦このオブジェクトをポジションに移動
        this.transform.position = pos;
        // The manager stays at pos; the box goes 4.5 above it, and the first bird one more unit up
        // at 5.5.
        pos.y += 4.5f;

        if ( null != m_BonusBoxAnimator )
        {
            m_BonusBoxAnimator.transform.position = pos;
            m_BonusBoxAnimator.gameObject.SetActive(true);
            m_BonusBoxAnimator.transform.rotation = this.gameObject.transform.rotation;
            m_BonusBoxAnimator.transform.Rotate(rotation);

            //ボーナスアイテムボックスの待機アニメーション開始
            m_BonusBoxAnimator.Play("BonusBoxIdle");
        }

        //初っ端の子供だけ出して、完了したら次を出すみたいにしたいため一番だけ出す
        //高さを稼いで出す
        pos.y++;
        m_InkoCharacters[0].transform.position = pos;
        m_InkoCharacters[0].gameObject.SetActive(true);
        m_InkoCharacters[0].transform.rotation = this.gameObject.transform.rotation;
        m_InkoCharacters[0].transform.Rotate(rotation);
        rotation = new Vector3(0, 180, 0);

        //全部出たら消しておこう
        m_InkoCharacters[1].gameObject.SetActive(false);
        // Birds 1 and 2 are addressed directly, so the list needs at least three entries, as the
        // default m_InkoNum of 3 provides.
        m_InkoCharacters[2].gameObject.SetActive(false);

        if( !gameObject.activeSelf )
        {
            // Activating the manager turns its Update on, and m_IsActive arms the distance check.
            gameObject.SetActive(true);
        }
        
        m_IsActive = true;
    }

    /// <summary>
    /// コインの配置
    /// </summary>
    private void CoinLayout()
    {
        //ボーナスアイテムボックスの非表示
        if (null != m_BonusBoxAnimator)
        {
            // The box, if present, and then the first bird each vanish with a smoke effect at
            // their position.
            m_BonusBoxAnimator.gameObject.SetActive(false);
            m_SceneResourceManager.SmokeEffectManager.PlayEffect(
                m_BonusBoxAnimator.transform.position, 0.5f);
        }

        //潜在位置の非表示
        m_InkoCharacters[0].gameObject.SetActive(false);

        // Coins are laid out from the box position, or from the first bird's position when there
        // is no box.
        m_SceneResourceManager.SmokeEffectManager.PlayEffect( m_InkoCharacters[0].transform.position, 0.5f );

        float height = this.transform.position.y;

        //ボーナス配置
        m_SceneResourceManager.CoinManager.SetCoinTopRecord(null != m_BonusBoxAnimator ? m_BonusBoxAnimator.transform.position : m_InkoCharacters[0].transform.position);

        //配置終了
        m_Status = Status.Layput;   
    }

    /// <summary>
    /// 取り残されていないか
    /// </summary>
    public void CheckLeftBehind(float height)
    {
        // The whole bonus is deactivated once the given height reaches or exceeds the manager's y,
        // for example height 31 against a manager at 30.
        if ( height >= this.transform.position.y ) 
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 全リセット
    /// </summary>
    public void AllReset()
    {
        // A pending CoinLayout is cancelled, and the bonus is disarmed and returned to Non so the
        // next SetActive can trigger again. Every bird is reset before the manager is deactivated.
        CancelInvoke();
        m_IsActive = false;
        m_Status = Status.Non;
        for ( int i = 0; i < m_InkoCharacters.Count; i++ )
        {
            m_InkoCharacters[i].Reset();
        }

        if ( gameObject.activeSelf )
        {
            gameObject.SetActive(false);
        }
    }
}
