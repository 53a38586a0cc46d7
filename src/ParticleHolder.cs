/*
 * Binds BaseHolder to ParticleContent rows; lookup comes from the base class.
 */
using UnityEngine;

public class ParticleHolder : BaseHolder<ParticleContent>
{
}
