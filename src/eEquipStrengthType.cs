/// <summary>
/// Three strengthen kinds numbered 0 to 2 in declared order.
/// </summary>
public enum eEquipStrengthType
{
	Switch,
	Hole,
	Jewel
}
