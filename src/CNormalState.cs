/// <summary>
/// The plain action states (Idle, Walk, Run, Attack, Turning, Scaunter): they hold no logic of
/// their own and last until another state is entered.
/// </summary>
public class CNormalState : CBaseState
{
	public CNormalState(CBaseNpc npc, eActionState state) : base(npc, state)
	{
	}
}
