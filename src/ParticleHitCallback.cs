/// <summary>
/// Called when a skill particle hits, or checks for, a target.
/// </summary>
public delegate void ParticleHitCallback(uint particleIndex, uint targetIndex, uint uiSkillLoaderKey, eChaseState chaseState, bool byScript);
