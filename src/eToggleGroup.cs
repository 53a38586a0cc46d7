/// <summary>
/// Thirteen groups numbered 0 to 12, with None as the default and GameHelp as 12.
/// </summary>
public enum eToggleGroup
{
	None,
	Hole,
	Jewel,
	JewelQuality,
	Mercenary,
	MercenarySelect,
	Item,
	PlayerInfo,
	TanxianSelect,
	EquipRemake,
	CollectSelect,
	AutoSellOrSplit,
	GameHelp
}
