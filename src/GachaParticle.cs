/*
 * Steps a particle system's emission rate down over time after each enable: 100 for the first
 * second, 60 up to 2 s, 40 up to 4 s, then 30.
 */
using UnityEngine;
using System;

public class GachaParticle : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_ParticleSystem;

    private DateTime m_StartTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // MinValue is the field's default and means not yet enabled. For example, 1.5 s after
        // enable gives 60, and 5 s gives 30.
        if (m_StartTime != DateTime.MinValue)
        {
            var span = DateTime.Now - m_StartTime;
            int emission = 30;
            if (span.TotalSeconds <= 1.0)
            {
                emission = 100;
            }
            else if (span.TotalSeconds <= 2.0)
            {
                emission = 60;
            }
            else if (span.TotalSeconds <= 4.0)
            {
                emission = 40;
            }

            if (m_ParticleSystem.emissionRate != emission)
            {
                m_ParticleSystem.emissionRate = emission;
            }
        }
    }

    void OnEnable()
    {
        m_StartTime = DateTime.Now;
    }
}
