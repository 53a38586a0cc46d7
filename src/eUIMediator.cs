/// <summary>
/// One member, MISSION_PANEL, at 8; the zero default is unnamed.
/// </summary>
public enum eUIMediator
{
	MISSION_PANEL = 8
}
