/// <summary>
/// Five game states numbered 0 to 4; None is the default.
/// </summary>
public enum eGameState
{
	None,
	Battle,
	Home,
	ChooseRole,
	Login
}
