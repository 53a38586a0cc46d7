/// <summary>
/// One member at 1; the zero default has no name.
/// </summary>
public enum eEquipOwnerType
{
	MERCENARYS_BATTLE_HORSE = 1
}
