/// <summary>
/// Which passive-skill scripts CBaseNpc.SkillScripts runs (the SkillUpContent script lists).
/// </summary>
public enum eSkillScript
{
	Kill,
	HitEnemy,
	BingoTarget,
	BeHitSelf,
	MissSelf,
	MissTarget,
	Dead
}
