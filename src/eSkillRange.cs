/// <summary>
/// Numbering jumps to 8 at ComplexArc and leaves 7 unnamed, so the later members run 9 to 15,
/// ending at FourForwardRect; None through RandomCircle are 0 to 6.
/// </summary>
public enum eSkillRange
{
	None,
	Arc,
	FlyParticleSingle,
	FlyParticleAoe,
	MagicCircle,
	Rect,
	RandomCircle,
	ComplexArc = 8,
	RemoveBind,
	TargetCircle,
	SingleTaget,
	CurrentTarget,
	RandomRect,
	RandomPoint,
	FourForwardRect
}
