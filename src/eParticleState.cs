/// <summary>
/// Four particle states numbered 0 to 3; Wait is the default.
/// </summary>
public enum eParticleState
{
	Wait,
	Create,
	Update,
	WaitToDelete
}
