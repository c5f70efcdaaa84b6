/*
 * Owns the three stone pools and links itself to each listed generator in Awake, which the
 * generators need to reach the pools. Reset and Setup fan out to every generator, and SetSeVolume
 * to every pooled stone.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnagManager : MonoBehaviour
{
    [SerializeField]
    private SnagGenerator[] m_Generators;

    private List<RollingStoneSnag> m_Snags = new List<RollingStoneSnag>();
	private List<BounceStoneSnag> m_Snags2 = new List<BounceStoneSnag>();
	private List<BounceStoneSnag2> m_Snags3 = new List<BounceStoneSnag2>();

    public List<BounceStoneSnag2> Snags3 { get { return m_Snags3; } }
	public List<BounceStoneSnag> Snags2 { get { return m_Snags2; } }
    public List<RollingStoneSnag> Snags { get { return m_Snags; } }

    void Awake()
    {
        for (int i = 0; i < m_Generators.Length; i++)
        {
            m_Generators[i].SnagManager = this;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
    
    public void Reset()
    {
        // Generators are reset first, then every active stone in all three pools is deactivated,
        // returning it to its pool.
        for (int i = 0; i < m_Generators.Length; i++)
        {
            m_Generators[i].Reset();
        }

        for (int i = 0; i < m_Snags.Count; i++)
        {
            if (m_Snags[i].gameObject.activeSelf)
            {
                m_Snags[i].gameObject.SetActive(false);
            }
        }

		for (int i = 0; i < m_Snags2.Count; i++)
        {
            if (m_Snags2[i].gameObject.activeSelf)
            {
                m_Snags2[i].gameObject.SetActive(false);
            }
        }

		for (int i = 0; i < m_Snags3.Count; i++)
        {
            if (m_Snags3[i].gameObject.activeSelf)
            {
                m_Snags3[i].gameObject.SetActive(false);
            }
        }
    }

    public void Setup()
    {
        for (int i = 0; i < m_Generators.Length; i++)
        {
            m_Generators[i].Setup();
        }
    }

	public void SetSeVolume(float vol)
	{
		for (int i = 0; i < m_Snags.Count; i++)
		{
			// Inactive stones are included, so a stone reused later already has the volume.
			m_Snags[i].SetSeVolume(vol);
		}

		for (int i = 0; i < m_Snags2.Count; i++)
		{
			m_Snags2[i].SetSeVolume(vol);
		}
		for (int i = 0; i < m_Snags3.Count; i++)
		{
			m_Snags3[i].SetSeVolume(vol);
		}
	}
}
