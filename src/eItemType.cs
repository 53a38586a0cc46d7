/// <summary>
/// Explicit numbers with gaps; Wenshen and Expression share the value 12.
/// </summary>
public enum eItemType
{
	None = 0,
	Avatar = 1,
	DiamoneItem = 2,
	EquipItem = 3,
	Item = 4,
	Fuwen = 5,
	Resource = 9,
	Map = 10,
	Image = 11,
	Wenshen = 12,
	Expression = 12,
	Gift = 14,
	Icon = 15
}
