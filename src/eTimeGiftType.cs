/// <summary>
/// Starts at 1, with DropRate 1, Exp 2 and Quality 3.
/// </summary>
public enum eTimeGiftType
{
	DropRate = 1,
	Exp,
	Quality
}
