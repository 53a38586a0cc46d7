public enum eGodRoadExtraType
{
	Relice = 1,
	SkillLevel,
	DoubleMiss
}
