/// <summary>
/// Seven kinds, with None as 0 and Title as 6.
/// </summary>
public enum eResType
{
	None,
	HeadIcon,
	ItemOrEquip,
	Skill,
	Public,
	Tarot,
	Title
}
