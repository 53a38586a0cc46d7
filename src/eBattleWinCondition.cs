/// <summary>
/// Eight conditions numbered 1 to 8, so the zero default is unnamed.
/// </summary>
public enum eBattleWinCondition
{
	KillNpc = 1,
	Wave,
	AppointMonsterNum,
	SurvivalTimeLimit,
	ComboNum,
	KillAllMonster,
	DamagePerHit,
	ProtectNpc
}
