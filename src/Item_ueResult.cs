/// <summary>
/// Three results valued 0, 1 and 2 in declaration order.
/// </summary>
public enum Item_ueResult
{
	eDoubleClick,
	ePress,
	eUse
}
