/// <summary>
/// Four mission kinds numbered 0 to 3; ClearMode is the default.
/// </summary>
public enum eMissionType
{
	ClearMode,
	KillBoss,
	KillMonster,
	Collect
}
