using System.Collections.Generic;

/// <summary>
/// Argument of eCommandType.UseSkill: the skill and the targets chosen for it (empty: the
/// current target or the nearest enemy in range).
/// </summary>
public class UseSkillCommandArg
{
	public uint SkillID;
	public List<CBaseNpc> Targets;
	public bool CanAbort;

	public UseSkillCommandArg(uint skillID, List<CBaseNpc> targets = null, bool canAbort = true)
	{
		SkillID = skillID;
		Targets = targets ?? new List<CBaseNpc>();
		CanAbort = canAbort;
	}
}
