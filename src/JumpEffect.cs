/*
 * Plays a jump particle chosen by ground type from five pools, one per prefab for soil, grass,
 * rock, ice and star. Awake seeds each pool with one clone parented under this object. PlayEffect
 * asks GetJumpParticle for a free clone of the matching type, moves it and calls EffectOn. A clone
 * counts as free while its IsOn flag is false, which JumpPerticle clears half a second after
 * starting. A pool grows by one clone whenever all of its clones are busy.
 */
using UnityEngine;
using System.Collections.Generic;

public class JumpEffect : MonoBehaviour
{
    #region SerializeField

    //----------------------------------------
    // SerializeField

    /** 自分のパーティクル */
    [SerializeField]
    private JumpPerticle m_BaseParticleSoil = null;
    [SerializeField]
    private JumpPerticle m_BaseParticleGrass = null;
    [SerializeField]
    private JumpPerticle m_BaseParticleRock = null;
    [SerializeField]
    private JumpPerticle m_BaseParticleIce = null;
    [SerializeField]
    private JumpPerticle m_BaseParticleStar = null;

    #endregion

    #region private object

    /** 足場エフェクト */
    private List<JumpPerticle> m_SoilParticles = null;
    private List<JumpPerticle> m_GrassParticles = null;
    private List<JumpPerticle> m_RockParticles = null;
    private List<JumpPerticle> m_IceParticles = null;
    private List<JumpPerticle> m_StarParticles = null;

    #endregion

    // Use this for initialization
    [SerializeField]
    private void Awake()
    {
        m_SoilParticles = new List<JumpPerticle>();
        m_GrassParticles = new List<JumpPerticle>();
        m_RockParticles = new List<JumpPerticle>();
        m_IceParticles = new List<JumpPerticle>();
        m_StarParticles = new List<JumpPerticle>();

        JumpPerticle particle = null;
        // Each pool starts with exactly one clone, so a second jump on the same ground within 0.5
        // s creates that pool's first extra clone.
        particle = GameObject.Instantiate(m_BaseParticleSoil) as JumpPerticle;
        particle.transform.parent = this.transform;
        m_SoilParticles.Add(particle);

        particle = GameObject.Instantiate(m_BaseParticleGrass) as JumpPerticle;
        particle.transform.parent = this.transform;
        m_GrassParticles.Add(particle);

        particle = GameObject.Instantiate(m_BaseParticleRock) as JumpPerticle;
        particle.transform.parent = this.transform;
        m_RockParticles.Add(particle);

        particle = GameObject.Instantiate(m_BaseParticleIce) as JumpPerticle;
        particle.transform.parent = this.transform;
        m_IceParticles.Add(particle);

        particle = GameObject.Instantiate(m_BaseParticleStar) as JumpPerticle;
        particle.transform.parent = this.transform;
        m_StarParticles.Add(particle);
    }

    /// <summary>
    /// エフェクト開始
    /// </summary>
    /// <param name="playPos">エフェクト座標</param>
    /// <param name="type">足場種</param>
    public void PlayEffect(Vector3 playPos, StageScaffold.GroundTypes type = StageScaffold.GroundTypes.Soil)
    {
        var particle = GetJumpParticle(type);
        particle.transform.position = playPos;
        particle.EffectOn();
    }

    /// <summary>
    /// 使用可能なパーティクル取得
    /// </summary>
    /// <param name="type">足場種</param>
    /// <returns>使用可能なパーティクル</returns>
    public JumpPerticle GetJumpParticle(StageScaffold.GroundTypes type)
    {
        List<JumpPerticle> particles;
        // Any ground type other than Soil, Grass, Rock and Star uses the ice pool, Ice included.
        if (type == StageScaffold.GroundTypes.Soil)
        {
            particles = m_SoilParticles;
        }
        else if (type == StageScaffold.GroundTypes.Grass)
        {
            particles = m_GrassParticles;
        }
        else if (type == StageScaffold.GroundTypes.Rock)
        {
            particles = m_RockParticles;
        }
        else if (type == StageScaffold.GroundTypes.Star)
        {
            particles = m_StarParticles;
        }
        else
        {
            particles = m_IceParticles;
        }

        // Returns the first idle clone in creation order; pools never shrink.
        for (int i = 0; i < particles.Count; i++)
        {
            if (false == particles[i].IsOn)
            {
                return particles[i];
            }
        }

        // This branch chain mirrors the one above so a new clone comes from the same prefab as the
        // pool it joins, with the ice prefab again as the fallback.
        JumpPerticle base_particle;
        if (type == StageScaffold.GroundTypes.Soil)
        {
            base_particle = m_BaseParticleSoil;
        }
        else if (type == StageScaffold.GroundTypes.Grass)
        {
            base_particle = m_BaseParticleGrass;
        }
        else if (type == StageScaffold.GroundTypes.Rock)
        {
            base_particle = m_BaseParticleRock;
        }
        else if (type == StageScaffold.GroundTypes.Star)
        {
            base_particle = m_BaseParticleStar;
        }
        else
        {
            base_particle = m_BaseParticleIce;
        }
        // The new clone is returned unstarted; PlayEffect's EffectOn call is what marks it busy.
        JumpPerticle result = GameObject.Instantiate(base_particle) as JumpPerticle;
        result.transform.parent = this.transform;
        particles.Add(result);
        return result;
    }
}
