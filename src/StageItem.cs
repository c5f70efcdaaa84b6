using UnityEngine;

/// <summary>
/// ステージに置かれるアイテムの基底
/// Picked up through PlayerGetItemCollider, which calls GetItem. PutItem throws the item in an arc
/// from one point to another; the flight stops while paused and is dropped when the item is
/// turned off, so a pooled item never resumes an old flight.
/// </summary>
public class StageItem : MonoBehaviour
{
    /// <summary>投げた時の山の高さ</summary>
    [SerializeField]
    protected float m_PutHeight = 2.0f;

    /// <summary>ポーズ中か</summary>
    protected bool m_IsPause = false;

    /// <summary>投げている最中か</summary>
    private bool m_IsPut = false;
    private Vector3 m_PutStartPos;
    private Vector3 m_PutTargetPos;
    private float m_PutTime;
    private float m_PutTimeCount;

    // Update is called once per frame
    protected virtual void Update()
    {
        if (m_IsPause || !m_IsPut)
        {
            return;
        }

        m_PutTimeCount += GameManager.Instance.DeltaTime;
        // A time of 0 or less lands at once.
        float rate = 1.0f;
        if (0.0f < m_PutTime)
        {
            rate = Mathf.Clamp01(m_PutTimeCount / m_PutTime);
        }

        // 直線で移動しながら、sin で山なりに持ち上げる (rate 0.5 で m_PutHeight)
        Vector3 pos = Vector3.Lerp(m_PutStartPos, m_PutTargetPos, rate);
        pos.y += Mathf.Sin(rate * Mathf.PI) * m_PutHeight;
        transform.position = pos;

        if (1.0f <= rate)
        {
            m_IsPut = false;
        }
    }

    void OnDisable()
    {
        m_IsPut = false;
    }

    /// <summary>
    /// キャラがアイテムを取った時の処理
    /// </summary>
    public virtual void GetItem(PlayerCharacter player)
    {
    }

    /// <summary>
    /// ポーズ
    /// </summary>
    public virtual void OnPause(bool isPause)
    {
        m_IsPause = isPause;
    }

    /// <summary>
    /// アイテムを投げて置く
    /// </summary>
    /// <param name="startPos">投げ始める位置</param>
    /// <param name="targetPos">落ちる位置</param>
    /// <param name="time">届くまでの時間</param>
    public void PutItem(Vector3 startPos, Vector3 targetPos, float time)
    {
        m_PutStartPos = startPos;
        m_PutTargetPos = targetPos;
        m_PutTime = time;
        m_PutTimeCount = 0.0f;

        transform.position = startPos;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Set last; OnDisable clears it whenever the item is turned off.
        m_IsPut = true;
    }
}
