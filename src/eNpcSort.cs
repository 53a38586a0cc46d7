/// <summary>
/// Six NPC sorts numbered 0 to 5; Monster is the default.
/// </summary>
public enum eNpcSort
{
	Monster,
	Mercenary,
	Avatar,
	Ghost,
	Pet,
	SkillNpc
}
