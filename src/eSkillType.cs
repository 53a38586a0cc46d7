public enum eSkillType
{
	None,
	AttackType,
	SkillType,
	HookType,
	GrabType,
	CreateNpc,
	Charge,
	RandomMove
}
