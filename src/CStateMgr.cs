/*
 * Keeps one current action state per npc. Skill always maps to the one shared CSkillState, and
 * every other action state gets a CNormalState made on first use and cached. Each change leaves
 * the old state before entering the new one, and Update returns a finished state to Idle.
 */
using System.Collections.Generic;

/// <summary>
/// An npc's action state machine: one current CBaseState; a finished state hands over to Idle.
/// </summary>
public class CStateMgr
{
	CBaseNpc m_pNpc;
	CBaseState m_currState;
	CSkillState m_skillState;
	Dictionary<eActionState, CNormalState> m_normalStates = new Dictionary<eActionState, CNormalState>();

	public CStateMgr(CBaseNpc npc)
	{
		m_pNpc = npc;
		m_skillState = new CSkillState(npc);
	}

	public CBaseState GetCurrState()
	{
		return m_currState;
	}

	public eActionState GetCurrActState()
	{
		if (m_currState == null)
			return eActionState.Idle;
		return m_currState.GetState();
	}

	public void EnterState(eActionState state, bool bForce)
	{
		if (state == eActionState.Skill)
		{
			ChangeState(m_skillState);
			return;
		}
		// Without bForce, asking for the state already running does nothing. Skill never reaches
		// this check, so it is always re-entered.
		if (!bForce && m_currState != null && m_currState.GetState() == state)
			return;
		CNormalState normal;
		if (!m_normalStates.TryGetValue(state, out normal))
		{
			normal = new CNormalState(m_pNpc, state);
			m_normalStates.Add(state, normal);
		}
		ChangeState(normal);
	}

	public void EnterSkill(SkillContent skill, List<CBaseNpc> targets)
	{
		m_skillState.SetSkill(skill, targets);
		ChangeState(m_skillState);
	}

	void ChangeState(CBaseState state)
	{
		if (m_currState != null)
			m_currState.Leave();
		m_currState = state;
		m_currState.Enter();
	}

	public void Update()
	{
		if (m_currState == null)
			return;
		m_currState.Update();
		// A finished Idle is left alone so it is not re-entered every frame. The move to Idle is
		// forced past the same-state check.
		if (m_currState.IsFinished() && m_currState.GetState() != eActionState.Idle)
			EnterState(eActionState.Idle, true);
	}
}
