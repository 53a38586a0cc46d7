/// <summary>
/// Values 0, 3, 4 and 7 each carry two names; None is -1.
/// </summary>
public enum eEquipType
{
	None = -1,
	Head = 0,
	Invalid = 0,
	Foot = 1,
	Necklace = 2,
	Ring = 3,
	Ring1 = 3,
	Weapon = 4,
	Ring2 = 4,
	Hallows = 5,
	SpaceEquip = 7,
	eET_XueYuZhanShi = 7,
	Baoshi = 8,
	HolidayEquip = 9
}
