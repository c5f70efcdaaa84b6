/*
 * Forwards trigger contacts from the player's pickup volume during active play. A StageItem
 * receives the player through GetItem, and a SubCharacterCollider receives the player and this
 * object's own Collider through TouchCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerGetItemCollider : MonoBehaviour {
    //#########################################################

    [SerializeField]
    private PlayerCharacter m_Player;

    //#########################################################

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
    void OnTriggerEnter(Collider other) {
	    if( GameManager.Instance.Status != GameManager.GameStatus.Game ){
		    return;
	    }
	    StageItem item = other.GetComponent<StageItem>();
	    if (item != null) {
            item.GetItem(m_Player);		    
	    }
        // Checked independently of the item test, so an object carrying both components triggers
        // both calls.
        SubCharacterCollider subChar = other.GetComponent<SubCharacterCollider>();
        if(subChar!=null)
        {
            subChar.TouchCharacter(m_Player, GetComponent<Collider>());
        }
    }
}
