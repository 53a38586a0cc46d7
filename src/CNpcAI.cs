using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight brain of an npc (CBaseNpc.m_pAI). SetAI gives it an AI id, extra AI ids and the
/// skills it may use (skill id -> skill level info, null for a plain skill). Each Update, while
/// the npc is alive, loaded and idle, it keeps a target (the current one or the nearest enemy
/// within SIGHT), uses the first skill whose cooldown is over once the target is in that skill's
/// range (one it cannot cast, short of mp, gives way to the next), and otherwise walks toward
/// the target.
/// </summary>
public class CNpcAI
{
	public const float SIGHT = 15f;

	CBaseNpc m_pNpc;
	uint m_uiAIID;
	List<int> m_extraAIList = new List<int>();
	Dictionary<int, CSkillupInfo> m_skillDict = new Dictionary<int, CSkillupInfo>();
	Dictionary<int, Timer> m_cdTimers = new Dictionary<int, Timer>();
	bool m_bMove = true;
	bool m_bTurn = true;

	public CNpcAI(CBaseNpc npc)
	{
		m_pNpc = npc;
	}

	public Dictionary<int, CSkillupInfo> SkillDict
	{
		get { return m_skillDict; }
	}

	public void SetAI(uint aiID, List<int> extraAIList, Dictionary<int, CSkillupInfo> skillDict)
	{
		m_uiAIID = aiID;
		m_extraAIList.Clear();
		if (extraAIList != null)
			m_extraAIList.AddRange(extraAIList);
		m_skillDict = skillDict ?? new Dictionary<int, CSkillupInfo>();
		m_cdTimers.Clear();
	}

	public void ChangeAI(uint aiID)
	{
		m_uiAIID = aiID;
	}

	public bool CanMove()
	{
		return m_bMove;
	}

	public bool CanTurn()
	{
		return m_bTurn;
	}

	public void Update()
	{
		if (m_pNpc.IsDead() || !m_pNpc.LoadComplete || m_pNpc.CurrBattleScene == null)
			return;
		if (m_pNpc.GetStateMgr().GetCurrActState() == eActionState.Skill)
			return;

		CBaseNpc target = m_pNpc.CurrTarget;
		if (target == null || target.IsDead())
		{
			target = m_pNpc.CurrBattleScene.GetNearestNpc(m_pNpc, eCheckNpcType.Emeny, SIGHT);
			m_pNpc.CurrTarget = target;
		}
		if (target == null)
			return;

		foreach (KeyValuePair<int, CSkillupInfo> kv in m_skillDict)
		{
			SkillContent skill = HolderManager.m_SkillHolder.GetStaticInfo(kv.Key);
			if (skill == null)
				continue;
			float range = skill.JudgeArgs != null && skill.JudgeArgs.Count > 1 ? skill.JudgeArgs[1] : 0f;
			if (!CBaseNpc.InRange(range, m_pNpc, target))
				continue;
			Timer cd;
			if (!m_cdTimers.TryGetValue(kv.Key, out cd))
			{
				cd = new Timer();
				m_cdTimers.Add(kv.Key, cd);
			}
			else if (!cd.IsExpired(false))
				continue;
			List<CBaseNpc> targets = new List<CBaseNpc>();
			targets.Add(target);
			if (!m_pNpc.UseSkill((uint)kv.Key, targets))
				continue;
			cd.SetTimer(Mathf.Max(skill.CD, skill.LastTime));
			return;
		}

		Vector3 dir = target.GetPosition() - m_pNpc.GetPosition();
		dir.y = 0;
		if (m_pNpc.CanTurn && dir != Vector3.zero && m_pNpc.GetTransform() != null)
			m_pNpc.GetTransform().rotation = Quaternion.LookRotation(dir);
		if (m_pNpc.CanMove)
			m_pNpc.SimpleMove(dir, m_pNpc.GetMaxMoveSpeed());
	}
}
