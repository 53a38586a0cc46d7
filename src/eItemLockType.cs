/// <summary>
/// One member, Recharge, at 1; the zero default is unnamed.
/// </summary>
public enum eItemLockType
{
	Recharge = 1
}
