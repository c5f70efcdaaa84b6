using UnityEngine;

/// <summary>
/// 対象の方を向き続けるコンポーネント
/// </summary>
public class FaceTarget : MonoBehaviour {
    [SerializeField]
    GameObject m_Target;
    bool m_Init = false;

    // Use this for initialization
    void Start () {
        if (null != m_Target)
        {
            m_Init = true;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (m_Init)
        {
            // Points the local right axis against the target's forward, so this object faces back
            // along the target's forward direction.
            transform.right = -m_Target.transform.forward;
        }
    }
}
