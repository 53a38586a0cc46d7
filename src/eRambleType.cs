/// <summary>
/// Six values numbered 0 to 5, with Forward as the default and Back as 5.
/// </summary>
public enum eRambleType
{
	Forward,
	Left,
	LeftForward,
	Right,
	RightForward,
	Back
}
