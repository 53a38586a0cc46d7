/// <summary>
/// Seven creation kinds numbered 0 to 6 in declared order.
/// </summary>
public enum eCreateMonsterType
{
	Forver,
	Destiny,
	All,
	Along,
	Random,
	Tanxian_Monster,
	Tanxian_Ghost
}
