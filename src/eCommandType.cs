/// <summary>
/// Two command kinds, UseSkill at zero and RunTo at one.
/// </summary>
public enum eCommandType
{
	UseSkill,
	RunTo
}
