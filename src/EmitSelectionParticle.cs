using UnityEngine;

/// <summary>
/// The selection screen's particles.
/// </summary>
public class EmitSelectionParticle : Singleton<EmitSelectionParticle> {

    public void EmitTheParticles()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
