/// <summary>
/// Three remake kinds numbered 0 to 2 in declared order.
/// </summary>
public enum eEquipRemakeType
{
	Chongzhu,
	Fumo,
	Tilian
}
