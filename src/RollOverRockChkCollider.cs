/*
 * Reacts to stones in a roll-over check trigger. A rolling or bouncing stone that enters sets the
 * roll-over reaction at Center. A rolling stone that stays inside is lifted upward each step, and
 * a bouncing stone that stays inside keeps resending the reaction.
 */
using UnityEngine;

public class RollOverRockChkCollider : MonoBehaviour
{
    [SerializeField]
    private ReActionController m_ReActionController;

     void OnTriggerEnter(Collider other)
     {
        bool IsRollOverRock = false;
        RollingStoneSnag rollingStoneSnag = other.GetComponent<RollingStoneSnag>();
        BounceStoneSnag bounceStoneSnag = other.GetComponent<BounceStoneSnag>();
        if (null != rollingStoneSnag)
        {
            IsRollOverRock = true;
        }
        if (null != bounceStoneSnag)
        {
            IsRollOverRock = true;
        }

        if (IsRollOverRock)
        {
            m_ReActionController.RollOverStoneSnag(ReActionController.Side.Center);
        }
     }

    void OnTriggerStay(Collider other)
    {
        RollingStoneSnag rollingStoneSnag = other.GetComponent<RollingStoneSnag>();
        BounceStoneSnag bounceStoneSnag = other.GetComponent<BounceStoneSnag>();
        if (null != rollingStoneSnag)
        {
            // 上方向に転がる岩のtransform.yを増加させる
            rollingStoneSnag.transform.position = new Vector3(rollingStoneSnag.transform.position.x, Time.deltaTime * 12.0f + rollingStoneSnag.transform.position.y, rollingStoneSnag.transform.position.z);
        }
        else
            if (null != bounceStoneSnag)
            {
                // 跳ね返り岩が当たったらゴリオをRollOver状態にするだけ
                m_ReActionController.RollOverStoneSnag(ReActionController.Side.Center);
            }
    }
}
