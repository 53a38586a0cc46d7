/// <summary>
/// Pay item kinds; unset members follow on, so Gift1 is 12 and Gift2 is 15.
/// </summary>
public enum EPayItemType
{
	Gold = 1,
	MonthItem = 9,
	Charge2 = 11,
	Gift1,
	VIPGift = 14,
	Gift2
}
