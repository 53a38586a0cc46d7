/// <summary>
/// Nine action states, 0 to 8; stStateData.GetActionName gives each an animator name.
/// </summary>
public enum eActionState
{
	Idle,
	Skill,
	Walk,
	Run,
	Scaunter,
	RunInHome,
	IdelInHome,
	Attack,
	Turning
}
