/*
 * Represents one active skill: it fetches the skill's static record by ID, keeps the level-up info
 * passed in, and owns a cooldown timer that the CD property reads and writes. The timer is created
 * and started only by the first SetSkill call whose lookup succeeds. It starts at the record's CD
 * when IsInitCD is set, or at zero otherwise. Later SetSkill calls swap the record and level-up
 * info but leave the running cooldown alone.
 */
using System;
using UnityEngine;

public class CInitiativeSkill
{
	private SkillContent m_pSkillInfo;
	private CSkillupInfo m_pSkillupInfo;
	
	private bool m_bInit = false;

	//技能冷却时间

	private Timer m_CDTimer;

	public CInitiativeSkill( uint uiSkillID, CSkillupInfo skillupInfo)
	{ 
		SetSkill(uiSkillID,skillupInfo);
	}

	public void SetSkill(uint uiSkillID, CSkillupInfo skillupInfo)
	{
		
		SkillContent pSkilInfo = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillID); 
		// On an unknown ID nothing changes. If this happens in the constructor, the record and
		// timer stay null, so CD reads 0, setting CD does nothing, and GetSkillID returns 0.
		if (pSkilInfo == null)
		{
			return;
		}

		m_pSkillupInfo = skillupInfo;
		m_pSkillInfo = pSkilInfo;
		
		
		// Guards the timer so that switching skills later does not reset a cooldown already in
		// progress.
		if (!m_bInit)
		{
			float CD = 0;
			if (m_pSkillInfo.IsInitCD)
			{
				CD = m_pSkillInfo.CD;
			}
			if (m_CDTimer == null)
			{
				m_CDTimer = new Timer();
			}
			m_CDTimer.SetTimer(CD); 
			m_bInit = true;
		}

	}


	//设置等级
	public void SetLevel(int level)
	{
		if (m_pSkillupInfo!=null)
		{
			// The narrowing cast wraps out-of-range values before they widen back to int. For
			// example, -1 becomes 65535.
			m_pSkillupInfo.ChangeSkillLevel((UInt16)level);
				
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	//属性设置
	//////////////////////////////////////////////////////////////////////////
	
	//技能冷却时间
	public float CD
	{
		get { 
			if(m_pSkillInfo == null)
				return 0;
			
			float fCD = 0.0f;
			Timer pCDTimer = GetCDTimer();
			if (null != pCDTimer)
			{
				fCD = pCDTimer.GetLeftTime();
			}
			
			
			return fCD; 
		}
		
		set { 
			if(m_pSkillInfo == null)
				return;

			Timer pCDTimer = GetCDTimer();
			if (null != pCDTimer)
			{
				pCDTimer.SetTimer(value);
			}
		}
	}
	//获取计时器
	public Timer GetCDTimer()
	{
		return m_CDTimer;
	}

	//获得技能ID
	public uint GetSkillID()
	{
		if (null == m_pSkillInfo)
			return 0;
		return (uint)m_pSkillInfo.Key;
	}
	
	//获得技能信息
	public SkillContent GetSkillInfo()
	{
		return m_pSkillInfo;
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

	 
}
