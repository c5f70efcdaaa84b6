/*
 * Kills the player when its trigger volume meets a hazard during active play. OnTriggerEnter
 * ignores every contact unless GameManager reports the Game status and the assigned
 * PlayerCharacter is in none of its three protected modes. In that case, a rolling or bouncing
 * stone component, or an object named SpearCollider, sets the Die status, with a different second
 * argument for stones and for the spear.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {
    //#########################################################

    [SerializeField]
    private PlayerCharacter m_Player;

    //#########################################################

    /// <summary>
    /// string UltimateCollider
    /// タグ名
    /// </summary>
    public const string ULTIMATE_MODE_COLLIDER_NAME = "UltimateModeCollider";
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
	}

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update () {
	}

    /// <summary>
    /// 衝突
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other) {
        if (GameManager.Instance.Status != GameManager.GameStatus.Game) {
            return;
        }
        // Any one of power-up, immortal or debug immortal mode makes every hazard contact
        // harmless.
        if (!m_Player.IsPowerUpMode && !m_Player.ImmortalMode && !m_Player.DebugImmortalMode) {
            RollingStoneSnag rollSnag = other.GetComponent<RollingStoneSnag>();
            BounceStoneSnag bountSnag = other.GetComponent<BounceStoneSnag>();
            BounceStoneSnag2 bountSnag2 = other.GetComponent<BounceStoneSnag2>();
            if (rollSnag != null || bountSnag != null || bountSnag2 != null) {
                m_Player.SetStatus(Character.CharacterStatus.Die, 0);
            } else if (other.name == "SpearCollider") {
                m_Player.SetStatus(Character.CharacterStatus.Die, 2);
                return;
            }
        }
    }
}
