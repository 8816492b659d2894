using UnityEngine;

/// <summary>
/// The makeover screen's particles.
/// </summary>
public class EmitShineParticles : Singleton<EmitShineParticles> {

    public void EmitTheParticles()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
