using UnityEngine;

/// <summary>
/// The final screen's particles.
/// </summary>
public class EmitCelebrationParticle : Singleton<EmitCelebrationParticle> {

    public void EmitTheParticles()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
