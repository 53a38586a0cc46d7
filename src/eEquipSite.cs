/// <summary>
/// Nine sites numbered 1 to 9, so the zero default is unnamed.
/// </summary>
public enum eEquipSite
{
	Helmet = 1,
	Necklace,
	RingLeft,
	RingRight,
	Shoe,
	Talisman,
	SpaceLeft,
	SpaceRight,
	Holiday
}
