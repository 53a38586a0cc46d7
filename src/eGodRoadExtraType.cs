/// <summary>
/// DoubleMiss is 3, following SkillLevel's 2, not Relice's 6.
/// </summary>
public enum eGodRoadExtraType
{
	Relice = 6,
	SkillLevel = 2,
	DoubleMiss
}
