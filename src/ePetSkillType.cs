/// <summary>
/// Four values from None (0) to Roll (3), with None as the default.
/// </summary>
public enum ePetSkillType
{
	None,
	Atttack,
	Behit,
	Roll
}
