/*
 * Keeps the player's banana-in-view flag in step with bananas inside this sight trigger. The flag
 * is set true on every step a banana stays inside and cleared when one leaves.
 */
using UnityEngine;

/// <summary>
/// 視野角の当たり判定
/// </summary>
public class LookCollider : MonoBehaviour 
{
    [SerializeField]
    private ReActionController m_ReActionController;

    void OnTriggerEnter(Collider other)
    {
        Banana banana = other.GetComponent<Banana>();
        if (null != banana)
        {
        }
    }

    void OnTriggerStay(Collider other)
    {
        Banana banana = other.GetComponent<Banana>();
        if (null != banana)
        {
            m_ReActionController.GorioFindBanana(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        Banana banana = other.GetComponent<Banana>();
        if (null != banana)
        {
            // With several bananas inside, one leaving clears the flag until the next stay event
            // from another banana sets it again.
            m_ReActionController.GorioFindBanana(false);
        }
    }
}
