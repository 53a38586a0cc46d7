/// <summary>
/// Starts at 1, running from MpValue (1) to MaxHp (4), and 0 is unnamed.
/// </summary>
public enum eSkillUpCostType
{
	MpValue = 1,
	MaxMp,
	HpValue,
	MaxHp
}
