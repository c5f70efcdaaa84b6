/*
 * Receives hits from the trigger components and forwards each one to the player character as a
 * reaction kind and a side. It also keeps the roll-over check object active only while the player
 * is dead.
 */
using UnityEngine;

/// <summary>
/// ScaffoldRevision2.csの内容を集約したクラス
/// リアクションゴリオのリアクションを判定し、リアクションアニメをセットする
/// </summary>
public class ReActionController : MonoBehaviour 
{
	//---------------------------------
	// Public member variables
	//---------------------------------
	public enum Side
	{
		/// <summary>
		/// Side of the player that was hit. Center is sent by the roll-over check.
		/// </summary>
		Front,
		Rear,
        Center
	}

	public enum ReAction
	{
		FallStone,
		RollingStone,
		Spear,
		ScaffoldEdge,
        RollOverSnag,
		Non
	}

	//---------------------------------
	// Private member variables
	//---------------------------------

    /// <summary>
    /// プレイヤ
    /// </summary>
	[SerializeField]
    private PlayerCharacter m_Player;

    /// <summary>
    /// The front and rear floor-check colliders, exposed read-only to other code.
    /// </summary>
    [SerializeField]
    private ScaffoldReActionCollider m_ScaffoldReActionColliderF;

    public ScaffoldReActionCollider ScaffoldReActionColliderF
    {
        get { return m_ScaffoldReActionColliderF; }
    }

    [SerializeField]
    private ScaffoldReActionCollider m_ScaffoldReActionColliderR;

    public ScaffoldReActionCollider ScaffoldReActionColliderR
    {
        get { return m_ScaffoldReActionColliderR; }
    }

    public const string ROLLOVER_CHECK_COLLIDER_NAME = "RollOverRockChkCollider";
    [SerializeField]
    private GameObject PlayerDeadReActionObj;
    /// <summary>
    /// The child must be named RollOverRockChkCollider, or the .gameObject access fails. Awake
    /// overwrites any reference set in the inspector.
    /// </summary>
    void Awake()
    {
        PlayerDeadReActionObj = transform.FindChild(ROLLOVER_CHECK_COLLIDER_NAME).gameObject;
    }
    void Update()
    {
        // AnimaterManagerの存在チェック
        if (null == m_Player.AnimationManager)
        {
            return;
        }

        // Status is read from GameManager's player, not from m_Player. SetActive is called only
        // when the state changes.
        if (GameManager.Instance.Player.Status == Character.CharacterStatus.Die)
        {
            if (!PlayerDeadReActionObj.activeSelf)
            {
                PlayerDeadReActionObj.SetActive(true);
            }
        }
        else
        {
            if (PlayerDeadReActionObj.activeSelf)
            {
                PlayerDeadReActionObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 「落石」リアクションのセット
    /// </summary>
    /// <param name="side">前後のどちらがあたったか</param>
	public void HitFallStoneSide(Side side)
	{
        m_Player.SetReAction (ReAction.FallStone, side);
	}

    /// <summary>
    /// 「転がる岩」リアクションのセット
    /// </summary>
    /// <param name="side">前後のどちらがあたったか</param>
	public void HitRollingStoneSide(Side side)
	{
        m_Player.SetReAction (ReAction.RollingStone, side);
	}

    /// <summary>
    /// 「みのむしわな」リアクションのセット
    /// </summary>
    /// <param name="side">前後のどちらがあたったか</param>
	public void HitSpearSide(Side side)
	{
        m_Player.SetReAction (ReAction.Spear, side);
	}

    /// <summary>
    /// 「ボナナ発見」リアクションのセット
    /// </summary>
    /// <param name="hit">視線があたったかどうかのフラグ</param>
	public void GorioFindBanana( bool hit )
	{
        // Only sets a flag. No reaction is queued here.
        m_Player.InViewBanana = hit;
	}

    /// <summary>
    /// R：ゴリオが障害物に乗り上げて起きあがれない時のリアクション処理
    /// </summary>
    public void RollOverStoneSnag(Side side)
    {
        m_Player.SetReAction(ReAction.RollOverSnag, side);
    }
}
