/// <summary>
/// One state of an npc's action state machine (CStateMgr): which eActionState it is, and what
/// it does on entering, each frame and on leaving.
/// </summary>
public class CBaseState
{
	protected CBaseNpc m_pNpc;
	protected eActionState m_eState;
	protected bool m_bFinished = false;

	public CBaseState(CBaseNpc npc, eActionState state)
	{
		m_pNpc = npc;
		m_eState = state;
	}

	public eActionState GetState()
	{
		return m_eState;
	}

	/// <summary>True once the state has run its course; the machine then goes back to Idle.</summary>
	public bool IsFinished()
	{
		return m_bFinished;
	}

	public virtual void Enter()
	{
		m_bFinished = false;
	}

	public virtual void Update()
	{
	}

	public virtual void Leave()
	{
	}

	/// <summary>Cuts the state short.</summary>
	public virtual void BreakState()
	{
		m_bFinished = true;
	}
}
