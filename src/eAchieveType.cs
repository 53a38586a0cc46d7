/// <summary>
/// Four achievement kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum eAchieveType
{
	ClearMode,
	KillBoss,
	Level,
	Forver
}
