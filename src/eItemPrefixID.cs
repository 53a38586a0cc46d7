/// <summary>
/// Two values, 3 and 4; the zero default is unnamed.
/// </summary>
public enum eItemPrefixID
{
	ITEM_EQUIP = 3,
	ITEM_OTHER
}
