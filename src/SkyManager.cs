/*
 * Shows sky layer objects stacked at fixed steps around the player's ground height, and tracks the
 * highest layer reached. Layer bounds come from a GameBalanceSkyUnit, which Update swaps for the
 * balance manager's unit when one is available; the public Get methods forward integer heights to
 * it. ShowSkyObjects snaps the height to a step and places an interval object near the aerosphere
 * height. It then fills each step with a copy of the layer's prefab already there, an out-of-range
 * copy of the same prefab, or a new instance. Copies outside the window are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkyManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_WrapObject;
    [SerializeField]
    private GameObject[] m_SkyObjects;
    [SerializeField]
    private GameObject m_AerosphereIntervalObject;
    [SerializeField]
    private float m_fSkyObjectHeight = 200f;

    private List<GameObject> m_BufSkyObjects;
    private float m_fBufPlayerRotate;

    private GameBalanceSkyUnit m_Unit;
    private float m_fAddHeight;

    /// <summary>
    /// Highest layer reached. It is reset to LowLayer on the bottom step and otherwise only raised,
    /// so dropping back without reaching the bottom keeps the higher kind.
    /// </summary>
    private Kind m_SkyKind;

    /// <summary>
    /// Declaration order matters: the values index m_SkyObjects, and larger values count as higher
    /// layers. So m_SkyObjects must list one object per kind in this order.
    /// </summary>
    public enum Kind
    {
        LowLayer,
        HighLayer,
        Aerosphere,
        Space,
        Heaven,
    }

    public Kind SkyKind
    {
        get { return m_SkyKind; }
    }

    private void Start()
    {
        // A default unit serves until Update finds the shared one.
        m_Unit = new GameBalanceSkyUnit();

        m_SkyKind = Kind.LowLayer;
        m_BufSkyObjects = new List<GameObject>();
        for (int i = 0; i < m_SkyObjects.Length; i++)
        {
            m_SkyObjects[i].SetActive(false);
        }
        // Shifts the wrap object so the steps line up with the aerosphere height. AerosphereH 1050
        // gives 1050 % 200 = 50, so the wrap sits at y = -(200 - 50) = -150. This uses the default
        // unit, and only once.
        float f = m_Unit.AerosphereH;
        m_fAddHeight = (int)f % 200;
        m_WrapObject.transform.localPosition = new Vector3(m_WrapObject.transform.localPosition.x, -(200 - m_fAddHeight), m_WrapObject.transform.localPosition.z);
    }

    private void Update()
    {
        if (StatusManager.Instance != null)
        {
            if (StatusManager.Instance.BalanceManager != null)
            {
                GameBalanceSkyUnit unit = StatusManager.Instance.BalanceManager.SkyUnit;
                if (unit != null)
                {
                    // This is a reference comparison; a null unit keeps the current one.
                    if (m_Unit != unit)
                    {
                        m_Unit = unit;
                    }
                }
            }
        }
        ShowSkyObjects();
    }

    public Kind GetSkyKind()
    {
        float height = GameManager.Instance.Player.GroundPos.y;
        return m_Unit.GetSkyKind((int)height);
    }

    /// <summary>
    /// Negative heights count as LowLayer without asking the unit.
    /// </summary>
    public Kind GetSkyKind(float height)
    {
        if (height < 0)
        {
            return Kind.LowLayer;
        }
        return m_Unit.GetSkyKind((int)height);
    }

    public float GetRestDistance(float height)
    {
        return m_Unit.GetRestDistance((int)height);
    }

    public float GetChearsUnit(float height)
    {
        return m_Unit.GetChearsUnit((int)height);
    }

    public float GetLayerHeight(Kind kind)
    {
        return m_Unit.GetHeight(kind);
    }

    private GameObject GetSkyObject(float height)
    {
        Kind now = m_Unit.GetSkyKind((int)height);
        Kind next = m_Unit.GetSkyKind((int)height + 200);
        if (now != next)
        {
            return m_SkyObjects[(int)now];
        }
        return m_SkyObjects[(int)next];
    }

    private void ShowSkyObjects()
    {
        if (GameManager.Instance != null)
        {
            float pos = GameManager.Instance.Player.GroundPos.y;
            // Ground y 530 with step 200 gives 530 / 200 = 2, and 2 * 200 = 400, so the steps at
            // 200, 400 and 600 are filled.
            pos = (int)pos / (int)m_fSkyObjectHeight * m_fSkyObjectHeight;

            if (pos == 0)
            {
                if (m_SkyKind != Kind.LowLayer)
                {
                    m_SkyKind = Kind.LowLayer;
                }
            }
            else
            {
                int kind = (int)GetSkyKind();
                if (kind > (int)m_SkyKind)
                {
                    m_SkyKind = (Kind)kind;
                }
            }
            float min = pos - m_fSkyObjectHeight;
            float max = pos + m_fSkyObjectHeight;
            float add = m_fSkyObjectHeight;

            // The interval object sits 210 below AerosphereH and shows while its 420-unit span
            // overlaps the window. With AerosphereH 1050 it sits at 840, and it shows while max
            // exceeds 840 and min is below 1260.
            float aerosphere = m_Unit.AerosphereH - 210;
            if (aerosphere < max && aerosphere + (210 * 2) > min)
            {
                if (!m_AerosphereIntervalObject.activeSelf)
                {
                    m_AerosphereIntervalObject.SetActive(true);
                }
                if (m_AerosphereIntervalObject.transform.localPosition.y != aerosphere)
                {
                    m_AerosphereIntervalObject.transform.localPosition = new Vector3(m_AerosphereIntervalObject.transform.transform.localPosition.x, aerosphere, m_AerosphereIntervalObject.transform.localPosition.z);
                }
            }
            else
            {
                if (m_AerosphereIntervalObject.activeSelf)
                {
                    m_AerosphereIntervalObject.SetActive(false);
                }
            }


            for (float i = min; i <= max; i += add)
            {
                Transform has = null;
                GameObject main = GetSkyObject(i);
                if (main != null)
                {
                    for (int j = 0; j < m_BufSkyObjects.Count; j++)
                    {
                        // A copy matches only if its y equals the step and its name contains the
                        // prefab's name. Instantiate names copies after their prefab, and this
                        // test relies on that.
                        if ((m_BufSkyObjects[j].transform.localPosition.y == i) && (m_BufSkyObjects[j].name.IndexOf(main.name) >= 0))
                        {
                            if (!m_BufSkyObjects[j].activeSelf)
                            {
                                m_BufSkyObjects[j].SetActive(true);
                            }
                            has = m_BufSkyObjects[j].transform;
                            break;
                        }
                    }

                    if (has == null)
                    {
                        // Only copies that are outside the window and of the same prefab are
                        // recycled, and each gets a new random yaw.
                        for (int j = 0; j < m_BufSkyObjects.Count; j++)
                        {
                            float height = m_BufSkyObjects[j].transform.localPosition.y;
                            if (height < min || height > max)
                            {
                                if (m_BufSkyObjects[j].name.IndexOf(main.name) >= 0)
                                {
                                    has = m_BufSkyObjects[j].transform;
                                    break;
                                }
                            }
                        }

                        if (has != null)
                        {
                            if (!has.gameObject.activeSelf)
                            {
                                has.gameObject.SetActive(true);
                            }
                            has.localPosition = new Vector3(has.localPosition.x, i, has.localPosition.z);
                            has.localRotation = Quaternion.AngleAxis((float)GameManager.Random.Next(0, 360), Vector3.up);
                        }
                        else
                        {
                            GameObject sky = (GameObject)GameObject.Instantiate(main);
                            sky.transform.parent = m_WrapObject.transform;
                            sky.transform.localPosition = new Vector3(0f, i, 0f);
                            sky.transform.localScale = new Vector3(1f, 2.01f, 1f);
                            sky.transform.localRotation = Quaternion.AngleAxis((float)GameManager.Random.Next(0, 360), Vector3.up);
                            sky.SetActive(true);
                            m_BufSkyObjects.Add(sky);
                        }
                    }
                }
            }

            // Copies outside the window are hidden here. A copy inside the window that matched no
            // step's prefab keeps whatever state it had.
            for (int j = 0; j < m_BufSkyObjects.Count; j++)
            {
                float height = m_BufSkyObjects[j].transform.localPosition.y;
                if (height < min || height > max)
                {
                    if (m_BufSkyObjects[j].activeSelf)
                    {
                        m_BufSkyObjects[j].SetActive(false);
                    }
                }
            }
        }
    }
}
