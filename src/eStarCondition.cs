/// <summary>
/// Starts at 1, running from BothAlive (1) to UnRiding (4), and 0 is unnamed.
/// </summary>
public enum eStarCondition
{
	BothAlive = 1,
	LimitTime,
	HpPercent,
	UnRiding
}
