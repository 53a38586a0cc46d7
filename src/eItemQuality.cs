/// <summary>
/// Thirteen qualities numbered 0 to 12, with Null at zero.
/// </summary>
public enum eItemQuality
{
	Null,
	Normal,
	Green,
	Blue,
	Purple,
	Gold,
	DarkGold,
	Red,
	Cyan,
	PureGold,
	Silver,
	GodEquipment,
	GreenSoul
}
