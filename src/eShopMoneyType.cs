/// <summary>
/// Four money types numbered 0 to 3, with Diamond as the default and RedDiamond as 3.
/// </summary>
public enum eShopMoneyType
{
	Diamond,
	RMB,
	DOLLER,
	RedDiamond
}
