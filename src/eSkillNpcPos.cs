/// <summary>
/// Three positions numbered 0 to 2, with PartnerPos as the default.
/// </summary>
public enum eSkillNpcPos
{
	PartnerPos,
	TargetPos,
	SpecifiedPoint
}
