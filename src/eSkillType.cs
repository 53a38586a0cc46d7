/// <summary>
/// The members after RandomMove reuse explicit values. SkillType_PassiveSkill and Passive equal
/// None (0), SkillType_MainSkill equals AttackType (1), and SkillType_Talent equals SkillType (2),
/// so comparisons cannot tell these pairs apart.
/// </summary>
public enum eSkillType
{
	None,
	AttackType,
	SkillType,
	HookType,
	GrabType,
	CreateNpc,
	Charge,
	RandomMove,
	SkillType_PassiveSkill = 0,
	SkillType_MainSkill = 1,
	SkillType_Talent = 2,
	Passive = 0
}
