/// <summary>
/// A skill's state: CanFree, CoolDowning while cooling down, or CooledDown.
/// </summary>
public enum SkillState
{
	CanFree,
	CoolDowning,
	CooledDown
}
