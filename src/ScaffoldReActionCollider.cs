/*
 * Checks for floor below by sweeping this object's Rigidbody down one unit and looking for a hit
 * named floorCollider.
 */
using UnityEngine;

/// <summary>
/// 足場の当たり判定
/// </summary>
public class ScaffoldReActionCollider : MonoBehaviour 
{
    [SerializeField]
    private ReActionController m_ReActionController;

    [SerializeField]
    private Rigidbody m_Rigidbody;

    void Awake()
    {
         // Replaces the inspector reference with the Rigidbody on this same object, which may be
         // null.
         m_Rigidbody = this.transform.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// 当たり判定コリジョンを下方向にスイープし、足場判定を行う
    /// </summary>
    public bool FloorCheck()
    {
        bool IsHaveFloor = false;

        if (null != m_Rigidbody)
        {
            //Rigidbodyのコンポーネントを持っている場合にのみ処理を行う
            RaycastHit[] hits = m_Rigidbody.SweepTestAll(Vector3.down, 1f);

            //当たり判定にあたったトランスフォームの名前を取得して判定する
            for (int Num = 0; Num < hits.Length; Num++)
            {
                if ("floorCollider" == hits[Num].transform.name)
                {
                    // 下に足場があった
                    IsHaveFloor = true;
                    break;
                }
                // Logs the name of every hit checked before the floor is found.
                Debug.Log(hits[Num].transform.name);
            }
        }
        return IsHaveFloor;
    }
}
