/// <summary>
/// Three states numbered 0 to 2, with Main as the zero default.
/// </summary>
public enum ePauseGameState
{
	Main,
	BattleSetting,
	CDK
}
