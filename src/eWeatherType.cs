/// <summary>
/// NONE is 0, and THUNDER through GROUND are the single-bit values 1, 2, 4, 8, 16 and 32, so any
/// bitwise OR of them gives a distinct integer.
/// </summary>
public enum eWeatherType
{
	NONE,
	THUNDER,
	RAIN,
	SNOW = 4,
	HAIL = 8,
	OTHER = 16,
	GROUND = 32
}
