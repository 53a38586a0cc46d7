/// <summary>
/// Six panel states numbered 0 to 5; Main is the zero default.
/// </summary>
public enum eCloundPanelState
{
	Main,
	Regist,
	Login,
	Upload,
	Download,
	Clear
}
