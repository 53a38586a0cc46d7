/// <summary>
/// One member, LOCK, at 1; the zero default is unnamed.
/// </summary>
public enum eLockState
{
	LOCK = 1
}
