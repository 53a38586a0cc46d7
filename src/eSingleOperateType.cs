/// <summary>
/// Sell is 0, the default, and the two MapTrusteeship values are 1 and 2.
/// </summary>
public enum eSingleOperateType
{
	Sell,
	MapTrusteeship_GetIn,
	MapTrusteeship_GetOut
}
