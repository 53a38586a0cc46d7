/// <summary>
/// None is 0 and CLEARANCE is 1.
/// </summary>
public enum eUnlockBattleType
{
	None,
	CLEARANCE
}
