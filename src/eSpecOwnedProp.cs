/// <summary>
/// CRYSTAL takes the value right after GOLD; SCORE is set explicitly.
/// </summary>
public enum eSpecOwnedProp
{
	GOLD = 41900101,
	CRYSTAL,
	SCORE = 41900107
}
