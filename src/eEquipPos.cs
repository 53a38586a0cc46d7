/// <summary>
/// A single member, None, at zero, the default value.
/// </summary>
public enum eEquipPos
{
	None
}
