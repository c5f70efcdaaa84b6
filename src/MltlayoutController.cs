/*
 * Places the chaser's digging animator at a randomly chosen marker's position and rotation. This
 * happens only when a chaser is set, it allows placement and at least one marker exists.
 */
using UnityEngine;

public class MltlayoutController : MonoBehaviour {

    [SerializeField]
    GameObject[] m_DumyPositionObj;

    [SerializeField]
    ChaserManager m_ChaserManager;

    public void SetDigMlt()
    {
        if (null != m_ChaserManager && m_ChaserManager.AllowsDigMltLayout && 0 < m_DumyPositionObj.Length)
        {
            int rdNum = Random.Range(0, m_DumyPositionObj.Length);

            m_ChaserManager.SetDigMltLayout(m_DumyPositionObj[rdNum].transform.position, m_DumyPositionObj[rdNum].transform.rotation);
        }
    }
}
