/*
 * Tracks the hero's signature weapon as it climbs a fixed ladder of quality tiers, using the
 * player's static record to find the weapon and its per-tier attribute rows. Experience is capped
 * at the next tier's requirement, and a challenge flag is set when the matching challenge is
 * cleared. Evolving needs enough experience, the challenge flag and every listed material. It then
 * spends the materials, resets experience and the flag, raises the quality by one, remaps linked
 * skills and refreshes the avatar card. GetNextWeaponAttrID always reads one tier ahead of
 * GetCurrAttrID, so everything that reads or sets progress works against the next tier's row.
 */
using System.Collections.Generic;

public class WeaponManager : SingletonObject<WeaponManager>
{
	/// <summary>
	/// Maps the current quality to the attribute row of the tier above it, for example Blue gives
	/// PurpleID. Returns 0 at Red, the top tier, or when the player or weapon record is missing;
	/// callers treat 0 as "nothing left to evolve to".
	/// </summary>
	public int GetNextWeaponAttrID()
	{
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent staticInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if (staticInfo != null)
		{
			SpecialWeaponContent specialWeaponContent = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(staticInfo.SpecialWeaponID);
			if (specialWeaponContent != null)
			{
				int num = 0;
				byte weaponQuality = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality;
				switch ((eItemQuality)weaponQuality)
				{
				case eItemQuality.Normal:
					num = specialWeaponContent.GreenID;
					break;
				case eItemQuality.Green:
					num = specialWeaponContent.BlueID;
					break;
				case eItemQuality.Blue:
					num = specialWeaponContent.PurpleID;
					break;
				case eItemQuality.Purple:
					num = specialWeaponContent.GoldID;
					break;
				case eItemQuality.Gold:
					num = specialWeaponContent.OrangeID;
					break;
				case eItemQuality.DarkGold:
					num = specialWeaponContent.RedID;
					break;
				case eItemQuality.Red:
					num = 0;
					break;
				}
				return num;
			}
		}
		return 0;
	}

	/// <summary>
	/// Sets the challenge flag only when the finished challenge is the one the next tier asks for;
	/// other challenge IDs are ignored.
	/// </summary>
	public void CheckChallengeSuccess(int challengeID)
	{
		int nextWeaponAttrID = GetNextWeaponAttrID();
		WeaponAttrContent staticInfo = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextWeaponAttrID);
		if (staticInfo != null && staticInfo.ChallengeID == challengeID)
		{
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess = 1;
		}
	}

	/// <summary>
	/// Returns false when there is no next tier or the bar is already full, so callers can tell
	/// gains that were refused. With NeedExp 100, current 90 and exp 30, the stored value becomes
	/// 100, not 120.
	/// </summary>
	public bool AddWeaponExp(int exp)
	{
		int nextWeaponAttrID = GetNextWeaponAttrID();
		WeaponAttrContent staticInfo = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextWeaponAttrID);
		if (staticInfo != null)
		{
			int weaponExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp;
			if (weaponExp >= staticInfo.NeedExp)
			{
				return false;
			}
			int num = weaponExp + exp;
			if (num >= staticInfo.NeedExp)
			{
				num = staticInfo.NeedExp;
			}
			if (weaponExp != num)
			{
				SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp = num;
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Advances exactly one step along Normal, Green, Blue, Purple, Gold, DarkGold, Red; Red and
	/// unknown values give Null.
	/// </summary>
	public eItemQuality GetNextQuality(byte quality)
	{
		switch ((eItemQuality)quality)
		{
		default:
			return eItemQuality.Null;
		case eItemQuality.Normal:
			return eItemQuality.Green;
		case eItemQuality.Green:
			return eItemQuality.Blue;
		case eItemQuality.Blue:
			return eItemQuality.Purple;
		case eItemQuality.Purple:
			return eItemQuality.Gold;
		case eItemQuality.Gold:
			return eItemQuality.DarkGold;
		case eItemQuality.DarkGold:
			return eItemQuality.Red;
		case eItemQuality.Red:
			return eItemQuality.Null;
		}
	}

	/// <summary>
	/// Returns -1 when there is no next tier and -2 for any other shortfall (challenge, experience
	/// or materials); 0 means the weapon evolved.
	/// </summary>
	public int WeaponEvolve()
	{
		int weaponExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp;
		int nextWeaponAttrID = GetNextWeaponAttrID();
		if (nextWeaponAttrID == 0)
		{
			return -1;
		}
		int weaponChallengeSuccess = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess;
		if (weaponChallengeSuccess == 0)
		{
			return -2;
		}
		WeaponAttrContent staticInfo = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextWeaponAttrID);
		if (staticInfo != null)
		{
			if (weaponExp < staticInfo.NeedExp)
			{
				return -2;
			}
			int num = 0;
			int needCount = 0;
			// Each material entry is read as item ID at list[0] and required count at list[1].
			ItemManager inst = SingletonObject<ItemManager>.GetInst();
			int i = 0;
			for (int count = staticInfo.MaterialList.Count; i < count; i++)
			{
				num = staticInfo.MaterialList[i].list[0];
				needCount = staticInfo.MaterialList[i].list[1];
				if (inst.GetItemNum(num) < needCount)
				{
					return -2;
				}
			}
			// Costs are taken only after the first loop has confirmed every material, so a
			// shortage never leaves items half spent.
			int j = 0;
			for (int materialCount = staticInfo.MaterialList.Count; j < materialCount; j++)
			{
				num = staticInfo.MaterialList[j].list[0];
				needCount = staticInfo.MaterialList[j].list[1];
				inst.CostItem(num, needCount, true);
			}
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess = 0;
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp = 0;
			// The quality must rise before ReplaceActiveSkill runs, because that method reads the
			// now-current tier's attribute row.
			byte weaponQuality = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality;
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality = (byte)GetNextQuality(weaponQuality);
			ReplaceActiveSkill();
			SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
		}
		return 0;
	}

	/// <summary>
	/// Runs the same checks as WeaponEvolve without spending anything, but with different codes: -1
	/// no next tier, -3 challenge not cleared or materials short, -2 experience short.
	/// </summary>
	public int IsCanEvolve()
	{
		int weaponExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp;
		int nextWeaponAttrID = GetNextWeaponAttrID();
		if (nextWeaponAttrID == 0)
		{
			return -1;
		}
		int weaponChallengeSuccess = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess;
		if (weaponChallengeSuccess == 0)
		{
			return -3;
		}
		WeaponAttrContent staticInfo = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextWeaponAttrID);
		if (staticInfo != null)
		{
			if (weaponExp < staticInfo.NeedExp)
			{
				return -2;
			}
			int num = 0;
			int needCount = 0;
			ItemManager inst = SingletonObject<ItemManager>.GetInst();
			int i = 0;
			for (int count = staticInfo.MaterialList.Count; i < count; i++)
			{
				num = staticInfo.MaterialList[i].list[0];
				needCount = staticInfo.MaterialList[i].list[1];
				if (inst.GetItemNum(num) < needCount)
				{
					return -3;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Unlike GetNextWeaponAttrID, this returns the row for the tier the weapon already holds
	/// (Normal gives WhiteID). It returns 0 when a lookup fails.
	/// </summary>
	public int GetCurrAttrID()
	{
		int result = 0;
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent staticInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if (staticInfo != null)
		{
			SpecialWeaponContent specialWeaponContent = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(staticInfo.SpecialWeaponID);
			if (specialWeaponContent != null)
			{
				byte weaponQuality = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality;
				switch ((eItemQuality)weaponQuality)
				{
				case eItemQuality.Normal:
					result = specialWeaponContent.WhiteID;
					break;
				case eItemQuality.Green:
					result = specialWeaponContent.GreenID;
					break;
				case eItemQuality.Blue:
					result = specialWeaponContent.BlueID;
					break;
				case eItemQuality.Purple:
					result = specialWeaponContent.PurpleID;
					break;
				case eItemQuality.Gold:
					result = specialWeaponContent.GoldID;
					break;
				case eItemQuality.DarkGold:
					result = specialWeaponContent.OrangeID;
					break;
				case eItemQuality.Red:
					result = specialWeaponContent.RedID;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Effect entries of type 2 map an old skill-upgrade ID at list[1] to a new one at list[2].
	/// Every skill whose SkillUpID matches is rewritten in place on the avatar's skill list.
	/// </summary>
	public void ReplaceActiveSkill()
	{
		List<SkillData> skillData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
		int currAttrID = GetCurrAttrID();
		WeaponAttrContent staticInfo = HolderManager.m_WeaponAttrHolder.GetStaticInfo(currAttrID);
		if (staticInfo == null)
		{
			return;
		}
		int i = 0;
		for (int count = staticInfo.EffectList.Count; i < count; i++)
		{
			if (staticInfo.EffectList[i].list[0] != 2)
			{
				continue;
			}
			if (staticInfo.EffectList[i].list.Count < 3)
			{
				UnityEngine.Debug.LogError("GetActiveSkill error:weaponAttrContent.EffectList[i].list.Count < 3:" + currAttrID);
				continue;
			}
			int j = 0;
			for (int skillCount = skillData.Count; j < skillCount; j++)
			{
				if (staticInfo.EffectList[i].list[1] == skillData[j].SkillUpID)
				{
					skillData[j].SkillUpID = staticInfo.EffectList[i].list[2];
				}
			}
		}
	}
}
