/*
 * Holds a skill's base level-up level and its level-up record, and derives the effective level
 * from them. Non-passive skills add the owning NPC's total-skill-level attribute. That effective
 * level drives both the effect bonus looked up from SkillManager and the gold cost of the next
 * level.
 */
using UnityEngine;

public class CSkillupInfo 
{
	public int m_skillupLevel;
	public SkillUpContent skilluploader;
	private CBaseNpc m_pNpc;
	public CSkillupInfo(int level,SkillUpContent loader,CBaseNpc pNpc)
	{ 
		// With a null loader the object still exists, but level stays 0 and the NPC stays null.
		// TotalSkillLevel then returns 0 from its first check.
		if (loader == null)
		{
			MyLog.LogError(" error ! can not find loader !.");
			return;
		}
		
		m_skillupLevel = level;	
		skilluploader = loader;
		m_pNpc = pNpc;
	}

	public void ChangeSkillLevel(int level)
	{
		m_skillupLevel = level;
	}

	//获得当前技能总等级
	public int TotalSkillLevel
	{
		get {
			if(null == skilluploader)
				return m_skillupLevel;
			
			if(skilluploader.SkillType == (byte)eSkillType.Passive)
			{
				return m_skillupLevel;
			}
			else
			{
				// The bonus is added and then truncated, and the result is clamped to [1,
				// MaxLevel]. The minimum check comes last, so it wins when MaxLevel is below 1.
				// Example: base 3 plus 2.7 gives 5; with MaxLevel 4 the result is 4.
				double addValue = m_pNpc.CharacterCard.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL);
				int iTotalSkillLvl =   (int)(m_skillupLevel + addValue);
				if (iTotalSkillLvl > skilluploader.MaxLevel)
				{
					iTotalSkillLvl = skilluploader.MaxLevel;
				}
				if (iTotalSkillLvl<1)
				{
					iTotalSkillLvl = 1;
				}
				return  iTotalSkillLvl;
			}
		}
	}
	//技能效果加成
	public float GetAttrPromotion()
	{ 
		return   SingletonObject<SkillManager>.GetInst().GetAttrPromotion((uint)TotalSkillLevel);
	}
	//升级消耗的金币

    public int GetCostValue()
    {
        // The cost is linear in the effective level. With CostValue {100, 50} at level 3, it is
        // 100 + 50 × 2 = 200.
        int values = skilluploader.CostValue[0] + skilluploader.CostValue[1] * (TotalSkillLevel - 1);
        return values;
    }

}
