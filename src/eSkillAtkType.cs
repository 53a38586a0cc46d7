/// <summary>
/// Starts at 1, with GroundAtk 1, GroundAirAtk 2 and AirAtk 3, and 0 has no name.
/// </summary>
public enum eSkillAtkType
{
	GroundAtk = 1,
	GroundAirAtk,
	AirAtk
}
