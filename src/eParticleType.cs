/// <summary>
/// Values run 3 to 9, so the zero default is unnamed.
/// </summary>
public enum eParticleType
{
	NonChase_Explosion = 3,
	NonChase_Penetration,
	NonChase_Archery,
	BindCameraRed,
	Chase_PopUp,
	Chase_PopUp_NoRepeat,
	LineParticle
}
