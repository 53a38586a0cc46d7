/// <summary>
/// Two values, buff at 1 and weather at 2.
/// </summary>
public enum eSkillEffSort
{
	buff = 1,
	weather
}
