/// <summary>
/// Three positions numbered 0 to 2; None is the default.
/// </summary>
public enum eNpcNameType
{
	None,
	Left,
	Right
}
