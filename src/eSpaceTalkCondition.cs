/// <summary>
/// Starts at 1, with Time 1, BattleWin 2 and BattleFail 3.
/// </summary>
public enum eSpaceTalkCondition
{
	Time = 1,
	BattleWin,
	BattleFail
}
