using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An npc using a skill. Entering hits the targets at once: the chosen ones, or else the current
/// target if it is in range, or else the nearest enemy within the skill's range (JudgeArgs[1]).
/// The state lasts the skill's LastTime, then the machine returns to Idle.
/// </summary>
public class CSkillState : CBaseState
{
	SkillContent m_pSkillInfo;
	List<CBaseNpc> m_targets = new List<CBaseNpc>();
	Timer m_timer = new Timer();
	Vector3 m_clickPosition = Vector3.zero;

	public CSkillState(CBaseNpc npc) : base(npc, eActionState.Skill)
	{
	}

	public void SetSkill(SkillContent skill, List<CBaseNpc> targets)
	{
		m_pSkillInfo = skill;
		m_targets.Clear();
		if (targets != null)
			m_targets.AddRange(targets);
	}

	public SkillContent GetSkillInfo()
	{
		return m_pSkillInfo;
	}

	public float GetRange()
	{
		if (m_pSkillInfo == null || m_pSkillInfo.JudgeArgs == null || m_pSkillInfo.JudgeArgs.Count < 2)
			return 0f;
		return m_pSkillInfo.JudgeArgs[1];
	}

	public override void Enter()
	{
		base.Enter();
		if (m_pSkillInfo == null)
		{
			m_bFinished = true;
			return;
		}
		m_timer.SetTimer(m_pSkillInfo.LastTime);

		List<CBaseNpc> hits = new List<CBaseNpc>(m_targets);
		if (hits.Count == 0)
		{
			CBaseNpc target = m_pNpc.CurrTarget;
			if (target == null || target.IsDead() || !CBaseNpc.InRange(GetRange(), m_pNpc, target))
			{
				target = null;
				if (m_pNpc.CurrBattleScene != null)
					target = m_pNpc.CurrBattleScene.GetNearestNpc(m_pNpc, eCheckNpcType.Emeny, GetRange() + m_pNpc.CharacterRadius + 1f);
			}
			if (target != null)
			{
				hits.Add(target);
				m_pNpc.CurrTarget = target;
			}
		}
		for (int i = 0; i < hits.Count; i++)
			m_pNpc.HitResult(m_pSkillInfo, hits[i], false, false, false);
	}

	public override void Update()
	{
		if (m_timer.IsExpired(false))
			m_bFinished = true;
	}

	/// <summary>A click during the skill is kept as the place to go once it ends.</summary>
	public void MouseClick(Vector3 position)
	{
		m_clickPosition = position;
	}
}
