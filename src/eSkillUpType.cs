/// <summary>
/// Three values 0 to 2, with UnActive as the default and TianFu as 2.
/// </summary>
public enum eSkillUpType
{
	UnActive,
	Active,
	TianFu
}
