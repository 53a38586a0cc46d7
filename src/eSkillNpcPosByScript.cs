/// <summary>
/// Starts at 1, so SkillerPos is 1 and AppointPos is 2, and 0 matches no member.
/// </summary>
public enum eSkillNpcPosByScript
{
	SkillerPos = 1,
	AppointPos
}
