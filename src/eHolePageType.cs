/// <summary>
/// Three page kinds numbered 0 to 2; Hole is the default.
/// </summary>
public enum eHolePageType
{
	Hole,
	Inlay,
	Remove
}
