/// <summary>
/// Two values, move as 0 (the default) and idle as 1.
/// </summary>
public enum eScaType
{
	move,
	idle
}
