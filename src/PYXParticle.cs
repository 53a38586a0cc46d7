/// <summary>
/// A particle a relic model plays: the particle's table id and the index CParticleManager gave it.
/// </summary>
public class PYXParticle
{
    public uint id;
    public uint index;
}
