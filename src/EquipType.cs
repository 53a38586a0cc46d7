/// <summary>
/// Equip type numbers; Holder1 equals EQUIP_TYPE_FUWEN (6), and Holder2 equals Gem (8).
/// </summary>
public enum EquipType
{
	EQUIP_TYPE_FUWEN = 6,
	Holder1 = 6,
	ELF = 7,
	Gem = 8,
	Holder2 = 8
}
