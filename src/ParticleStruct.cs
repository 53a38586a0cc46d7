using UnityEngine;

/// <summary>
/// One particle system of a particle effect and the simulation space it was made with, so the
/// effect can put it back after switching it to local space.
/// </summary>
public struct ParticleStruct
{
    public ParticleSystem particleSystem;
    public ParticleSystemSimulationSpace simulationSpace;
}
