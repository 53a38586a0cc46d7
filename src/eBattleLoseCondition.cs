/// <summary>
/// Seven conditions numbered 1 to 7, so the zero default is unnamed.
/// </summary>
public enum eBattleLoseCondition
{
	TimeLimit = 1,
	BehitLimit,
	AvatarDead,
	NpcDead,
	AvatarHp,
	MonsterNum,
	KillInterval
}
