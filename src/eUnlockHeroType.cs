/// <summary>
/// Eight values 0 to 7, from None to ForverDifficulty.
/// </summary>
public enum eUnlockHeroType
{
	None,
	Achieve,
	Diamond,
	Sponsor,
	Signin,
	Pay,
	RedDiamond,
	ForverDifficulty
}
