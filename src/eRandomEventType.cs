/// <summary>
/// Values start at 1, so GetGold is 1 and Tanxian is 9, and 0 matches no member.
/// </summary>
public enum eRandomEventType
{
	GetGold = 1,
	RandomItem,
	CallBusinessman,
	GetEquip,
	ProtectHpUp,
	ProtectDefenceUp,
	ProtectHpRateUp,
	GetDiamond,
	Tanxian
}
