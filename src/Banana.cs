/*
 * Stage pickup that hands itself to the collecting player, and pauses or resumes its own effect
 * particles along with the base item pause.
 */
using UnityEngine;

/// <summary>
/// バナナ
/// </summary>
public class Banana : StageItem
{
    [SerializeField]
    private ParticleSystem[] m_ParticleSystems;    // エフェクトのパーティクル

	/// <summary>
	/// Update
	/// </summary>
	protected override void Update () {
        base.Update();
	}

    /// <summary>
    /// キャラがバナナを取った時の処理
    /// </summary>
    public override void GetItem(PlayerCharacter player)
    {
        player.GetBanana(this);
    }

    public override void OnPause(bool isPause)
    {
        // Resuming calls Play, which starts each particle system even if it was not playing before
        // the pause.
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            if (isPause)
                m_ParticleSystems[i].Pause();   // エフェクトの一時停止
            else
                m_ParticleSystems[i].Play();    // エフェクトの再生
        }

        base.OnPause(isPause);
    }
}
