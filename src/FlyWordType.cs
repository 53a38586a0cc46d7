/// <summary>
/// Fly word kinds, numbered from None as 0 to GoldItem as 11.
/// </summary>
public enum FlyWordType
{
	None,
	ComboWord,
	ResultWord,
	RoleDamage,
	MonsterDamage,
	RoleCritDamage,
	MonsterCritDamage,
	RoleHeading,
	RoleDodgeWord,
	MonsterDodgeWord,
	ImmuneWord,
	GoldItem
}
