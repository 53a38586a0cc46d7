/// <summary>
/// CreateSkillNpc is 1 and KillingSelf is 2, so a zeroed field matches neither.
/// </summary>
public enum eSkillHitCallType
{
	CreateSkillNpc = 1,
	KillingSelf
}
