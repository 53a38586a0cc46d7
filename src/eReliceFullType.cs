/// <summary>
/// Starts at 1, so SkillUpID is 1 and DamageReturn is 4, and 0 matches no member.
/// </summary>
public enum eReliceFullType
{
	SkillUpID = 1,
	BooksDouble,
	ExtraSummonAttr,
	DamageReturn
}
