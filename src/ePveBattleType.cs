/// <summary>
/// Five values with None as 0, NormalType as 1 and TeamType as 4.
/// </summary>
public enum ePveBattleType
{
	None,
	NormalType,
	HeroType,
	ExpertType,
	TeamType
}
