/// <summary>
/// Two kinds, 1 and 2, so the zero default is unnamed.
/// </summary>
public enum eGuideType
{
	ClickNpc = 1,
	ClickButton
}
