using System.Collections.Generic;

/// <summary>
/// The buffs on one npc. Update ticks them (HpChange each Interval) and drops the ones whose time
/// is up; the attribute changes are folded into the npc's card by ApplyAttr.
/// </summary>
public class CBuffManager
{
	CBaseNpc m_pNpc;
	List<CBuff> m_buffList = new List<CBuff>();

	public CBuffManager(CBaseNpc npc)
	{
		m_pNpc = npc;
	}

	/// <summary>Sum of the buffs' cooldown change, in 1/10000.</summary>
	public int FeaturesInterval
	{
		get
		{
			int sum = 0;
			for (int i = 0; i < m_buffList.Count; i++)
				sum += m_buffList[i].Info.FeaturesInterval;
			return sum;
		}
	}

	CBuff Find(uint uiBuffID)
	{
		for (int i = 0; i < m_buffList.Count; i++)
		{
			if (m_buffList[i].Info.Key == (int)uiBuffID)
				return m_buffList[i];
		}
		return null;
	}

	/// <summary>Adds a buff, or restarts it when the npc has it already.</summary>
	public void AddBuff(uint uiBuffID, CBaseNpc pCaster, float fTime)
	{
		BuffContent info = HolderManager.m_BuffHolder.GetStaticInfo(uiBuffID);
		if (info == null)
			return;
		CBuff buff = Find(uiBuffID);
		if (buff != null)
		{
			buff.Refresh(fTime);
			return;
		}
		m_buffList.Add(new CBuff(info, pCaster, fTime));
		if (info.AttrValue != 0)
			m_pNpc.UpdateBuffAttr();
	}

	public void DelBuff(uint uiBuffID)
	{
		CBuff buff = Find(uiBuffID);
		if (buff == null)
			return;
		m_buffList.Remove(buff);
		if (buff.Info.AttrValue != 0)
			m_pNpc.UpdateBuffAttr();
	}

	public void Clear()
	{
		m_buffList.Clear();
	}

	public bool IsInvincible()
	{
		for (int i = 0; i < m_buffList.Count; i++)
		{
			if (m_buffList[i].Info.Invincible)
				return true;
		}
		return false;
	}

	public bool IsDeadImmune()
	{
		for (int i = 0; i < m_buffList.Count; i++)
		{
			if (m_buffList[i].Info.DeadImmune)
				return true;
		}
		return false;
	}

	/// <summary>Each buff with an attribute adds AttrValue/10000 of the unbuffed value.</summary>
	public void ApplyAttr(ref stCharacterCard card)
	{
		stCharacterCard origin = card;
		for (int i = 0; i < m_buffList.Count; i++)
		{
			BuffContent info = m_buffList[i].Info;
			if (info.AttrValue == 0)
				continue;
			EnumAttr attr = (EnumAttr)info.AttrType;
			card.SetAttr(attr, card.GetAttr(attr) + origin.GetAttr(attr) * info.AttrValue / 10000.0);
		}
	}

	public void Update()
	{
		bool attrChanged = false;
		for (int i = m_buffList.Count - 1; i >= 0 && i < m_buffList.Count; i--)
		{
			CBuff buff = m_buffList[i];
			if (buff.Tick() && buff.Info.HpChange != 0 && !m_pNpc.IsDead())
				m_pNpc.AddHp(buff.Info.HpChange, false, buff.Caster, false);
			if (i < m_buffList.Count && m_buffList[i] == buff && buff.IsOver())
			{
				m_buffList.RemoveAt(i);
				if (buff.Info.AttrValue != 0)
					attrChanged = true;
			}
		}
		if (attrChanged)
			m_pNpc.UpdateBuffAttr();
	}
}
