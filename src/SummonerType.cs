/// <summary>
/// Summoner kinds: None is the default value 0, Normal is 1.
/// </summary>
public enum SummonerType
{
	None,
	Normal
}
