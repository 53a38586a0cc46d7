/// <summary>
/// Two values, ReinLight at 1 and OpenNewSystem at 2.
/// </summary>
public enum eUISoundID
{
	ReinLight = 1,
	OpenNewSystem
}
