/*
 * Keeps cloud groups stacked at fixed height steps around the player's highest point, and reuses
 * groups before it creates new ones. Each frame ShowCloudObjects snaps that height to a multiple
 * of SkyObjectHeight and lets GetShowRange clamp the window. It then fills every step with a group
 * already there, a group moved from outside the window, or a new one from CreateCloudGroup. A new
 * group carries a CloudRotateBehaviour that is configured and then told to Init its clouds. Groups
 * outside the window are hidden, never destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudManager : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_WrapObject;
    [SerializeField]
    protected GameObject[] m_BaseClounds;
    /// <summary>
    /// All groups created so far, visible or not. The list only grows, and its Count also numbers
    /// the names of new groups.
    /// </summary>
    protected List<GameObject> m_CloundObjects;

    [SerializeField]
    private int m_CreateNum = 10;
    [SerializeField]
    private float m_RotateSpeed = 0.5f;
    [SerializeField]
    private float m_MinDistance = 90.0f;
    [SerializeField]
    private float m_MaxDixtance = 120.0f;

    /// <summary>
    /// Step between cloud groups, and the height band their clouds spawn in. It is cast to int and
    /// used as a divisor, so it must be at least 1.
    /// </summary>
    protected float m_fSkyObjectHeight = 100f;
    public float SkyObjectHeight
    {
        get { return m_fSkyObjectHeight; }
        set { m_fSkyObjectHeight = value; }
    }

    private float m_fChangeHeight = 200f;
    public float ChangeHeight
    {
        get { return m_fChangeHeight; }
        set { m_fChangeHeight = value; }
    }

    /// <summary>
    /// A positive value caps the show window; zero or less means no cap.
    /// </summary>
    private float m_fLimitHeight;
    public float LimitHeight
    {
        get { return m_fLimitHeight; }
        set { m_fLimitHeight = value; }
    }

    private void Start()
    {
        m_CloundObjects = new List<GameObject>();
    }

    private void Update()
    {
        ShowCloudObjects();
    }

    //雲オブジェクトを表示する.
    private void ShowCloudObjects()
    {
        if (GameManager.Instance != null)
        {
            float pos = GameManager.Instance.Player.MaxHeight;
            // Integer division snaps down. MaxHeight 345.7 with step 100 gives 345 / 100 = 3, and
            // 3 * 100 = 300, so the window before clamping is 200 to 400.
            pos = (int)pos / (int)m_fSkyObjectHeight * m_fSkyObjectHeight;
            float min = pos - m_fSkyObjectHeight;
            float max = pos + m_fSkyObjectHeight;
            float add = m_fSkyObjectHeight;

            // If clamping leaves max below min, the step loop runs zero times and the sweep at the
            // end hides every group.
            GetShowRange(ref min, ref max);
            for (float i = min; i <= max; i += add)
            {
                Transform has = null;
                for (int j = 0; j < m_CloundObjects.Count; j++)
                {
                    if (m_CloundObjects[j].transform.localPosition.y == i)
                    {
                        if (!m_CloundObjects[j].activeSelf)
                        {
                            m_CloundObjects[j].SetActive(true);
                        }
                        has = m_CloundObjects[j].transform;
                        break;
                    }
                }

                if (has == null)
                {
                    // No group sits at this step, so borrow one whose height is outside the
                    // window. Only its y changes; its x and z are kept.
                    for (int j = 0; j < m_CloundObjects.Count; j++)
                    {
                        float now = m_CloundObjects[j].transform.localPosition.y;

                        if (now < min || now > max)
                        {
                            has = m_CloundObjects[j].transform;
                            break;
                        }
                    }

                    if (has != null)
                    {
                        if (!has.gameObject.activeSelf)
                        {
                            has.gameObject.SetActive(true);
                        }
                        has.localPosition = new Vector3(has.localPosition.x, i, has.localPosition.z);
                    }
                    else
                    {
                        CreateCloudGroup(i);
                    }
                }
            }

            for (int i = 0; i < m_CloundObjects.Count; i++)
            {
                float now = m_CloundObjects[i].transform.localPosition.y;

                if (now >= min && now <= max)
                {
                    if (!m_CloundObjects[i].activeSelf)
                    {
                        m_CloundObjects[i].SetActive(true);
                    }
                }
                else
                {
                    if (m_CloundObjects[i].activeSelf)
                    {
                        m_CloundObjects[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With step 100, a min of 0 or less becomes 100, so no group sits at ground level. With
    /// LimitHeight 450, a max of 500 becomes 350, one step below the cap.
    /// </summary>
    protected virtual void GetShowRange(ref float min, ref float max)
    {
        if (min <= 0)
        {
            min = m_fSkyObjectHeight;
        }
        if (m_fLimitHeight > 0)
        {
            if (max >= m_fLimitHeight)
            {
                max = m_fLimitHeight - m_fSkyObjectHeight;
            }
        }
    }

    /// <summary>
    /// Clouds in the group spread sideways between MinDistance and MaxDistance, and vertically from
    /// 0 up to SkyObjectHeight. Init runs last because it reads the count and the base objects at
    /// once.
    /// </summary>
    protected virtual void CreateCloudGroup(float height)
    {
        GameObject cound = new GameObject("CloundGroup" + m_CloundObjects.Count);
        cound.transform.parent = m_WrapObject.transform;
        cound.transform.localScale = new Vector3(1f, 1f, 1f);
        cound.transform.localPosition = new Vector3(0f, height, 0f);

        CloudRotateBehaviour setting = cound.AddComponent<CloudRotateBehaviour>();
        if (setting != null)
        {
            setting.CreateNum = m_CreateNum;
            setting.RotateSpeed = m_RotateSpeed;
            for (int i = 0; i < m_BaseClounds.Length; i++)
            {
                setting.AddBaseObjects(m_BaseClounds[i]);
            }
            setting.MinTransLate = new Vector2(m_MinDistance, 0f);
            setting.MaxTransLate = new Vector2(m_MaxDixtance, m_fSkyObjectHeight);
            setting.Init();
        }

        cound.SetActive(true);
        m_CloundObjects.Add(cound);
    }
}

/// <summary>
/// Init spawns clouds until there are CreateNum of them. Each is a random base object placed at a
/// random height between the y bounds, turned to a random yaw, then moved along its own x axis by a
/// random distance between the x bounds, so the clouds scatter around the group's vertical axis.
/// Calling Init again adds clouds only if CreateNum grew.
/// </summary>
public class CloudRotateBehaviour : RotateBehaviour
{
    private int m_CreateNum;
    private GameObject m_BaseObject;
    private List<GameObject> m_Clouds;
    private Vector2 m_MinTransLate;
    private Vector2 m_MaxTransLate;
    private List<GameObject> m_BaseObjects = new List<GameObject>();

    public GameObject BaseObject
    {
        get { return m_BaseObject; }
        set { m_BaseObject = value; }
    }

    public int CreateNum
    {
        get { return m_CreateNum; }
        set { m_CreateNum = value; }
    }

    public float RotateSpeed
    {
        get { return m_RotateSpeed; }
        set { m_RotateSpeed = value; }
    }

    public Vector2 MinTransLate
    {
        get { return m_MinTransLate; }
        set { m_MinTransLate = value; }
    }

    public Vector2 MaxTransLate
    {
        get { return m_MaxTransLate; }
        set { m_MaxTransLate = value; }
    }

    private void Start()
    {
        OnEnable();
    }

    public void AddBaseObjects(GameObject obj)
    {
        m_BaseObjects.Add(obj);
    }

    public void Init()
    {
        if (m_Clouds == null)
        {
            m_Clouds = new List<GameObject>();
        }
        for (int i = 0; i < m_CreateNum; i++)
        {
            if (i >= m_Clouds.Count)
            {
                GameObject clound = (GameObject)GameObject.Instantiate(m_BaseObjects[GameManager.Random.Next(0, m_BaseObjects.Count)]);
                clound.transform.parent = transform;
                clound.transform.localPosition = new Vector3(0f, GameManager.Random.Next((int)m_MinTransLate.y, (int)m_MaxTransLate.y), 0f);
                clound.transform.Rotate(new Vector3(0f, (float)GameManager.Random.Next(0, 360), 0f),Space.Self);
                clound.transform.Translate(new Vector3((float)GameManager.Random.Next((int)m_MinTransLate.x, (int)m_MaxTransLate.x), 0f, 0f),Space.Self);
                clound.SetActive(true);
                m_Clouds.Add(clound);
            }
        }
    }
}
