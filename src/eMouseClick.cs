/// <summary>
/// Three click kinds numbered 0 to 2; Onclick is the default.
/// </summary>
public enum eMouseClick
{
	Onclick,
	OnDoubleClick,
	OnHoldClick
}
