/*
 * Forwards touches reported to this object on to the assigned character's TouchCharacter.
 */
using UnityEngine;

public class SubCharacterCollider : MonoBehaviour {

    [SerializeField]
    Character m_BaseCharacter = null;

    public void TouchCharacter(Character character, Collider collider)
    {
        
        m_BaseCharacter.TouchCharacter(character, collider);
    }
}
