/// <summary>
/// Seven states numbered 0 to 6; a zeroed field reads Complete, not Start.
/// </summary>
public enum eHttpState
{
	Complete,
	Finish,
	Start,
	Error,
	Process,
	TimeOut,
	Cancel
}
