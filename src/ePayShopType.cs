/// <summary>
/// Numbering starts at 1, so BuyDiamond is 1 and TimeGift is 6, and a zeroed field matches no
/// member.
/// </summary>
public enum ePayShopType
{
	BuyDiamond = 1,
	BuyRedDiamond,
	DiamondShop,
	RedDiamondShop,
	GiftShop,
	TimeGift
}
