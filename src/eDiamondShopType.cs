/// <summary>
/// Values run 2 to 5, then jump to 14 and 15.
/// </summary>
public enum eDiamondShopType
{
	Equip = 2,
	Gold,
	Item,
	Skill,
	Gift = 14,
	TimeGift
}
