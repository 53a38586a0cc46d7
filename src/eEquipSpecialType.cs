public enum eEquipSpecialType
{
	/// <summary>
	/// ExtraSkillUp is 2, EachRedEquipExtra follows at 3, Skillup is 9.
	/// </summary>
	ExtraSkillUp = 2,
	EachRedEquipExtra,
	Skillup = 9
}
