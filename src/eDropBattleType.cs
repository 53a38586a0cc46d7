/// <summary>
/// One member, Shop at 1; the zero default is unnamed.
/// </summary>
public enum eDropBattleType
{
	Shop = 1
}
