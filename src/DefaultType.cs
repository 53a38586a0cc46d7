/// <summary>
/// Two-value enumeration, Normal and Lock, numbered 0 and 1 by default.
/// </summary>
public enum DefaultType
{
	Normal,
	Lock,
}
