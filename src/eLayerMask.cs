/// <summary>
/// One member, INTERACTION, at 14; the zero default is unnamed.
/// </summary>
public enum eLayerMask
{
	INTERACTION = 14
}
