/// <summary>
/// Values are explicit multiples of ten, so casting 20 yields Two, while 15 or 0 yields no named
/// member.
/// </summary>
public enum eSkillLernLevel
{
	One = 10,
	Two = 20,
	Three = 30
}
