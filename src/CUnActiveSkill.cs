/*
 * Tracks a passive skill's level-up info, a kill counter and its own cooldown timer. Callers
 * decide when to start the cooldown and use IsCD to test whether it is still running.
 */
using UnityEngine;

public class CUnActiveSkill {
	private CSkillupInfo m_pSkillupInfo;

	private int m_nKillMonsterNum;

	private Timer m_pTimer;

	public CUnActiveSkill(CSkillupInfo skillupInfo)
	{
		
		m_nKillMonsterNum = 0;

		m_pSkillupInfo = skillupInfo;

		m_pTimer = new Timer();
	}

	//获得技能信息
	public CSkillupInfo GetSkillUpInfo()
	{
		return m_pSkillupInfo;
	}

	//获得技能提升的ID
	public uint GetSkillUpID()
	{
		if (null == m_pSkillupInfo)
			return 0;
		if (null != m_pSkillupInfo.skilluploader)
		{
			return (uint)m_pSkillupInfo.skilluploader.Key;
		}

        return 0;
	}
	
	//杀死怪物数量
	public int KillMonsterNum
	{
		get{return m_nKillMonsterNum;}

		set{m_nKillMonsterNum = value;}
	}

	//是否在冷却中
	public bool IsCD(){
		if (null == m_pTimer)
			return false;
		// A timer that was never started does not count as cooling down, even though it is not
		// expired.
		return !m_pTimer.IsExpired(false)&&m_pTimer.IsStart();
	}
	
	//设置进入 CD
	public void SetCD(CBaseNpc pNpc)
	{
		if (m_pSkillupInfo != null)
		{
			float CD = m_pSkillupInfo.skilluploader.CD;
			// FeaturesInterval scales the base cooldown in ten-thousandths. Base 10 with 2000
			// gives 12; with -10000 the result is 0, so the timer is not restarted at all.
			CD = CD * (1+pNpc.GetBuffManager().FeaturesInterval/10000.0f);
			if(CD >0)
				m_pTimer.SetTimer(CD);
		}

	}

	public  float GetCD()
	{
		if (null == m_pTimer)
			return 0;
		return m_pTimer.GetLeftTime();
	}

	public void SetCD(float cd)
	{
		
		if (null == m_pTimer)
			return;
		m_pTimer.SetTimer(cd);
	} 
}
