/*
 * Tracks the avatar's learned skills and turns them, along with equipment, jewels, suits, wenshen
 * items, GodRoad entries, relice levels, high-level heroes, weapon effects and collections, into a
 * dictionary of tech attribute totals keyed by (int)eTechAttr. GetTechAttrDict walks each source
 * and passes skillup ids to InsertSkillTechAttr, which expands each one into tech rows through
 * InsertTechAttr and its flat/percent filter. GetAllUnactiveSkill walks most of the same sources
 * but only collects the skillup ids. Both rebuild the jewel lists behind JewelSkillUpList and
 * JewelList, so those lists hold the combos found by whichever of the two ran last. The class also
 * learns, forgets and replaces skills in the avatar's slots, runs a skill shop whose refresh timer
 * is polled from Update, and builds description text that scales with skill level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Other managers are reached through SingletonObject&lt;T&gt;.GetInst(), and the avatar's
/// SkillData list is read again on every call rather than cached here, so each method sees the
/// current skills.
/// </summary>
public class SkillManager : SingletonObject<SkillManager>
{
    /// <summary>
    /// Countdown to the next automatic shop refresh. RefreshShop(true) sets it to 600 seconds,
    /// SetLeftTime sets it to a restored value, and Update polls it.
    /// </summary>
    private Timer m_pTimer = new Timer();
    /// <summary>
    /// Set to 10 seconds in the constructor. In Update, its expiry copies the shop countdown into
    /// AvatarData.LeftSkillRefreshTime.
    /// </summary>
    private Timer m_pSaveTimer = new Timer();
    /// <summary>
    /// Skillup ids of the jewel combos found satisfied by the last GetTechAttrDict or
    /// GetAllUnactiveSkill call. Both clear it first, and it stays index-aligned with
    /// m_activeJewelList.
    /// </summary>
    private List<int> m_jewelSkillUpList = new List<int>();
    public List<int> JewelSkillUpList
    {
        get
        {
            // Returns the list itself, so a caller holding it sees the next rebuild and any change
            // it makes also changes the manager's state.
            return m_jewelSkillUpList;
        }
    }
    /// <summary>
    /// JewelContent keys of the same satisfied combos, added in step with m_jewelSkillUpList.
    /// </summary>
    private List<int> m_activeJewelList = new List<int>();
    public List<int> JewelList
    {
        get
        {
            return m_activeJewelList;
        }
    }

    public SkillManager()
    {
        // Only the save timer is set here. In the code shown, m_pTimer keeps its default until
        // SetLeftTime or RefreshShop(true) sets it.
        m_pSaveTimer.SetTimer(10.0f);
    }

    public bool IsFirstSkill(SkillContent Content)
    {
        // A skill counts as the first of its chain when its own key equals the FirstSkillID it
        // carries. IsContinuous below only checks that FirstSkillID is non-zero.
        return Content.Key == Content.FirstSkillID;
    }

    public bool IsNewSkill(uint id)
    {
        // Linear search by SkillUpID, and the first match decides. An id the avatar does not own
        // reads as false.
        List<SkillData> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].SkillUpID == id)
            {
                return list[i].IsNewSkill;
            }
        }

        return false;
    }

    public void SetNewSkill(int skillupID, bool isNew)
    {
        // Only the first owned skill with this SkillUpID is flagged. An id that is not owned
        // changes nothing and raises no error.
        List<SkillData> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].SkillUpID == skillupID)
            {
                list[i].IsNewSkill = isNew;
                break;
            }
        }
    }

    public bool ForgetSkill(int pos)
    {
        // Only slot-based skills can be forgotten. Entries with no static row, or with SkillType 1
        // or 2, are passed over, so the first remaining skill whose Pos equals pos is the one
        // removed.
        List<SkillData> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;

        SkillData d = null;
        for (int i = 0; i < list.Count; ++i)
        {
            SkillUpContent contet = HolderManager.m_SkillUpHolder.GetStaticInfo(list[i].SkillUpID);
            if (contet == null)
            {
                continue;
            }
            // Types 1 and 2 are never matched here, even when their Pos equals pos.
            if (contet.SkillType == 1 || contet.SkillType == 2)
            {
                continue;
            }
            if (list[i].Pos == pos)
            {
                d = list[i];
                break;
            }
        }

        if (d != null)
        {
            // The avatar card is rebuilt right after removal so the stats no longer include the
            // forgotten skill. The return value tells the caller whether the slot held anything.
            AvatarDataManager.GetInst().MyAvatarData.RemoveSkill(d);
            AvatarDataManager.GetInst().UpdateAvatarCard();
            return true;
        }
        return false;
    }

    public float GetAttrPromotion(uint ulevel)
    {
        // Adds five percent per level above 1: level 1 gives 0 and level 3 gives (3 - 1) * 0.05 =
        // 0.1. The subtraction is unsigned, and GetSkillDesArgs returns before reaching this call
        // when the level is 0.
        return (ulevel - 1) * 0.05f;
    }

    public uint GetRandomNextSkill(SkillContent Content)
    {
        uint value = 0;
        // The int overload of Range excludes its upper bound, so index falls in [0, Count). With
        // an empty NextSkill list, Range(0, 0) returns 0, the bounds guard fails and the method
        // returns 0.
        int index = UnityEngine.Random.Range(0, Content.NextSkill.Count);
        if (Content.NextSkill.Count > index)
        {
            value = (uint)Content.NextSkill[index];
        }
        return value;
    }

    public bool IsContinuous(SkillContent Content)
    {
        // Any non-zero FirstSkillID makes the skill part of a chain, including when the skill is
        // that first skill itself.
        if (Content.FirstSkillID == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds into the caller's dictionary and never clears it, so several calls can accumulate. Ids
    /// without a SkillUpContent row are skipped.
    /// </summary>
    public void CountTechByAttr(List<int> totalUnactiveList, ref Dictionary<int, double> result, double strengthValue, double agilityValue, double intelligenceValue)
    {
        SkillUpContent content = null;
        for (int i = 0; i < totalUnactiveList.Count; ++i)
        {
            content = HolderManager.m_SkillUpHolder.GetStaticInfo(totalUnactiveList[i]);
            if (content == null)
            {
                continue;
            }
            CountTechByAttrPerSkillUp(ref result, content, strengthValue, agilityValue, intelligenceValue);
        }
    }

    private void CountTechByAttrPerSkillUp(ref Dictionary<int, double> result, SkillUpContent skillupContent, double strengthValue, double agilityValue, double intelligenceValue)
    {
        int strengthTechID = 0;
        int agilityTechID = 0;
        int intelligenceTechID = 0;
        // The three PreAdd fields hold tech ids, not amounts. A value of 0 means the skillup has
        // no bonus tied to that attribute.
        strengthTechID = skillupContent.StrengthPreAdd;
        agilityTechID = skillupContent.AgilityPreAdd;
        intelligenceTechID = skillupContent.IntelligencePreAdd;
        // skillLevel is fixed at 1, so the multiplier is simply attribute / 100. For example,
        // strength 250 applies each matching tech row 2.5 times.
        int skillLevel = 1;
        if (strengthTechID != 0)
        {
            CountMainAttrTech(result, strengthTechID, strengthValue * skillLevel / 100);
        }
        if (agilityTechID != 0)
        {
            CountMainAttrTech(result, agilityTechID, agilityValue * skillLevel / 100);
        }
        if (intelligenceTechID != 0)
        {
            CountMainAttrTech(result, intelligenceTechID, intelligenceValue * skillLevel / 100);
        }
    }

    /// <summary>
    /// The skillLevel parameter here is the fractional multiplier from CountTechByAttrPerSkillUp,
    /// passed unchanged as nLevel. This method maps fewer tech fields than the public
    /// InsertTechAttr(int, int): it has no attack speed, strength/agility/intelligence, MAX_ cap,
    /// race damage or reduce rows.
    /// </summary>
    private void CountMainAttrTech(Dictionary<int, double> result, int techID, double skillLevel)
    {
        if (techID == 0)
        {
            return;
        }
        TechContent techContent = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (techContent != null)
        {
            // Each tech field is a [type, amount] list offered to both the _VALUE key and the
            // _PERCENT key. InsertTechAttr keeps it only under the key whose type matches (1 for
            // flat, 2 for percent), so one field never lands in both.
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE, techContent.Livevaluemax, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_PERCENT, techContent.Livevaluemax, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_VALUE, techContent.Jinlivaluemax, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_PERCENT, techContent.Jinlivaluemax, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_VALUE, techContent.Attackvaluemax, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_PERCENT, techContent.Attackvaluemax, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, techContent.FinalAttackvaluemax, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_VALUE, techContent.Fangyuvalue, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, techContent.Fangyuvalue, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, techContent.FinalFangyuvalue, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HITRATE_PERCENT, techContent.HitRatevalue, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DODGE_PERCENT, techContent.Shanbilvvalue, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_PERCENT, techContent.Baojilv, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, techContent.Movespeed, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE, techContent.Shengminghuifu, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, techContent.Shengminghuifu, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE, techContent.Jinlihuifu, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT, techContent.Jinlihuifu, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, techContent.Baojishanghai, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, techContent.FinalBaojishanghai, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, techContent.Shanghaijianmian, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, techContent.Shanghaizengjia, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, techContent.FinalShanghaizengjia, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, techContent.Xixue, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, techContent.Shanghaifantan, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, techContent.RegainTime, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE, techContent.Luck, skillLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_PERCENT, techContent.Luck, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GLOBAL_LUCK, techContent.GlobalLuck, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETEXP, techContent.GetExp, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETGOLD, techContent.GetGold, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ARMOR_THROUGH_PERCENT, techContent.ArmorThrough, skillLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ARMOR_THROUGH_VALUE, techContent.ArmorThrough, skillLevel, false);
        }
    }

    //统计技能科技属性
    public Dictionary<int, double> GetTechAttrDict()
    {
        // A new dictionary is built on every call. Every source below adds into it, so the order
        // of the sources does not change the totals.
        Dictionary<int, double> result = new Dictionary<int, double>();
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        SkillUpContent skillUpInfo = null;
        // Only slots 0 to beidongNum - 1 count. A type 0 skill stored at a higher Pos (for example
        // Pos 6 when the limit is 6) adds nothing.
        int beidongNum = GetMaxBeidongNum();
        foreach (SkillData skilldata in skills)
        {
            skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(skilldata.SkillUpID);
            if (skillUpInfo == null)
            {
                continue;
            }
            if (skillUpInfo.SkillType == 0 && skilldata.Pos >= beidongNum)
            {
                continue;
            }
            int actualLevel = skilldata.Level;
            // The tech level comes from GetExtraLevel on the stored level. SkillType 2 skills
            // always use 1, and any result of 0 or below is raised to 1, so every counted skill
            // contributes at least once.
            int techLevel = AvatarDataManager.GetInst().GetExtraLevel(actualLevel);
            if (skillUpInfo.SkillType == 2)
            {
                techLevel = 1;
            }
            if (techLevel <= 0)
            {
                techLevel = 1;
            }
            // SkillType 1 skills reach this call but add nothing, because InsertSkillTechAttr
            // returns early for that type.
            InsertSkillTechAttr(ref result, skilldata.SkillUpID, techLevel);
        }
        // Cleared before the equipment pass so that the jewel lists reflect only this call's
        // equipment.
        m_jewelSkillUpList.Clear();
        m_activeJewelList.Clear();
        //找到所有可能的被动技
        //查找装备中的所有宝石稀有属性
        List<int> jewelList = new List<int>();
        List<ItemData> equips = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equips2 = new List<int>();
        // Counts equipped items with Quality 7 or above. Suits with an EachRedEquipExtra effect
        // use this count as the tech level.
        int white2orange = 0;
        //装备进阶额外技能判断
        int SuitLevel = 0;
        // SuitLevel ends up as the number of equipped items whose ItemID appears in no suit's
        // EquipList. isEmpty turns true when any suit lists the item, and only items left false
        // are counted.
        var dictSuitData = HolderManager.m_SuitHolder.GetDict();
        foreach (var equip in equips)
        {
            var isEmpty = false;
            foreach (var item in dictSuitData)
            {
                if (item.Value.EquipList.Contains(equip.ItemID))
                {
                    isEmpty = true;
                }
            }
            if (!isEmpty)
            {
                SuitLevel++;
            }
        }
        // Limits the EachRedEquipExtra effect from ExtraSkill2 to the first equipped item that
        // carries it, however many items have one.
        bool bEachEquip = false;
        foreach (ItemData idata in equips)
        {
            // Jewel ids keep duplicates, because the all-same combo check below counts copies.
            int jewelID = idata.JewelID;
            if (jewelID != 0)
            {
                jewelList.Add(jewelID);
            }
            // SpecialType[i] and SpecialArgs[i] pair by index, and list[0] of the args is the
            // skillup id. ExtraSkillUp applies at level 1 and EachRedEquipExtra at level
            // SuitLevel.
            int extraSkill2 = idata.ExtraSkill2;
            if (extraSkill2 != 0)
            {
                EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
                if (specialContent != null)
                {
                    for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                    {
                        if (specialContent.SpecialType[i] == (int)eEquipSpecialType.ExtraSkillUp)
                        {
                            InsertSkillTechAttr(ref result, specialContent.SpecialArgs[i].list[0], 1);
                        }
                        else if (specialContent.SpecialType[i] == (int)eEquipSpecialType.EachRedEquipExtra
                            && !bEachEquip)
                        {
                            // If SuitLevel is 0, the skill's tech rows are multiplied by 0, yet
                            // bEachEquip is still set and later items cannot apply the effect.
                            InsertSkillTechAttr(ref result, specialContent.SpecialArgs[i].list[0], SuitLevel);

                            bEachEquip = true;
                        }
                    }
                }
            }
            // ExtraSkill3 only honours ExtraSkillUp. Any EachRedEquipExtra listed on it is
            // ignored.
            int extraSkill3 = idata.ExtraSkill3;
            if (extraSkill3 != 0)
            {
                EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill3);
                if (specialContent != null)
                {
                    for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                    {
                        if (specialContent.SpecialType[i] == (int)eEquipSpecialType.ExtraSkillUp)
                        {
                            InsertSkillTechAttr(ref result, specialContent.SpecialArgs[i].list[0], 1);
                        }
                    }
                }
            }
            // equips2 keeps the equipped ItemIDs for the suit match below.
            equips2.Add(idata.ItemID);
            if (idata.Quality >= 7)
            {
                white2orange++;
            }
        }

        // EquipSuitReduce lowers every suit's requirement, but never below 2. For example, NeedNum
        // 4 with a reduction of 3 gives 1, which is raised to 2.
        int equipSuitReduceNum = SingletonObject<ItemManager>.GetInst().EquipSuitReduce();
        Dictionary<int, SuitContent> suitDict = HolderManager.m_SuitHolder.GetDict();
        //装备套装相关属性
        foreach (KeyValuePair<int, SuitContent> suitpair in suitDict)
        {
            int checkCount = 0;
            for (int i = 0; i < suitpair.Value.EquipList.Count; ++i)
            {
                // Counting is per EquipList entry, so wearing two copies of one listed item counts
                // it only once.
                if (equips2.Contains(suitpair.Value.EquipList[i]))
                {
                    checkCount++;
                }
            }
            int needNum = suitpair.Value.NeedNum;
            needNum -= equipSuitReduceNum;
            if (needNum < 2)
            {
                needNum = 2;
            }
            if (checkCount >= needNum)
            {
                for (int j = 0; j < suitpair.Value.SuitSpecialList.Count; ++j)
                {
                    EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(suitpair.Value.SuitSpecialList[j]);
                    if (specialContent != null)
                    {
                        for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                        {
                            // In a completed suit, ExtraSkillUp adds its skillup at level 1, and
                            // EachRedEquipExtra adds its skillup at level white2orange (three
                            // Quality 7+ items give level 3). Other special types are ignored.
                            switch ((eEquipSpecialType)(specialContent.SpecialType[i]))
                            {
                                case eEquipSpecialType.ExtraSkillUp:
                                    InsertSkillTechAttr(ref result, specialContent.SpecialArgs[i].list[0], 1);
                                    break;
                                case eEquipSpecialType.EachRedEquipExtra:
                                    if (white2orange > 0)
                                    {
                                        InsertSkillTechAttr(ref result, specialContent.SpecialArgs[i].list[0], white2orange);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        //装备宝石相关属性
        Dictionary<int, JewelContent> jewelDict = HolderManager.m_JewelHolder.GetDict();
        // A combo is active when all three of its jewel ids are among the equipped jewels. Each
        // combo in the holder is tested on its own, so several combos can be active at once.
        foreach (KeyValuePair<int, JewelContent> jewelpair in jewelDict)
        {
            if (!jewelList.Contains(jewelpair.Value.jewel1))
            {
                continue;
            }
            if (!jewelList.Contains(jewelpair.Value.jewel2))
            {
                continue;
            }
            if (!jewelList.Contains(jewelpair.Value.jewel3))
            {
                continue;
            }
            // When all three ids are the same, at least three equipped copies are required.
            // Otherwise the presence of each id is enough, so a combo listing one id twice plus
            // another id is satisfied by a single copy of each.
            if (jewelpair.Value.jewel1 == jewelpair.Value.jewel2
                && jewelpair.Value.jewel2 == jewelpair.Value.jewel3)
            {
                int tmpIndex = 0;
                foreach (int jewel in jewelList)
                {
                    if (jewel == jewelpair.Value.jewel1)
                    {
                        tmpIndex++;
                    }
                }
                if (tmpIndex < 3)
                {
                    continue;
                }
            }
            // Records the active combo for the JewelSkillUpList and JewelList properties and
            // applies its skillup at level 1.
            m_jewelSkillUpList.Add(jewelpair.Value.SkillupId);
            m_activeJewelList.Add(jewelpair.Key);
            InsertSkillTechAttr(ref result, jewelpair.Value.SkillupId, 1);
        }
        //文绅相关属性
        List<ItemData> wenshenData = AvatarDataManager.GetInst().MyAvatarData.WenshenData;
        // Wenshen bonuses apply only when at least one wenshen item is held.
        if (wenshenData.Count > 0)
        {
            int wenshenLevel = AvatarDataManager.GetInst().MyAvatarData.WenshenLevel;
            Dictionary<int, WenshenExpContent> wenshenDict = HolderManager.m_WenshenExpHolder.GetDict();
            int wenshenArg = 0;
            // wenshenArg is the Attr of the first WenshenExpContent whose Level equals
            // WenshenLevel, and it stays 0 when none matches. It acts as a multiplier over 10000,
            // so 500 means +5%.
            foreach (KeyValuePair<int, WenshenExpContent> kv in wenshenDict)
            {
                if (kv.Value.Level == wenshenLevel)
                {
                    wenshenArg = kv.Value.Attr;
                    break;
                }
            }
            Dictionary<int, List<OtherWenshenAttr>> otherDict = new Dictionary<int, List<OtherWenshenAttr>>();
            // DOUBLE values cascade from item level 5 down. total5 sums the level-5 DOUBLE values,
            // and each lower total is scaled by one plus the total one level up. Example: a single
            // level-5 DOUBLE value 1000 with wenshenArg 500 gives total5 = 0.1 * 1.05 = 0.105, so
            // level-4 DOUBLE values are scaled by 1.105.
            double total5 = CountWenshenArg(ref otherDict, wenshenData, 5, wenshenArg, 0);
            double total4 = CountWenshenArg(ref otherDict, wenshenData, 4, wenshenArg, total5);
            double total3 = CountWenshenArg(ref otherDict, wenshenData, 3, wenshenArg, total4);
            double total2 = CountWenshenArg(ref otherDict, wenshenData, 2, wenshenArg, total3);
            // Each item is boosted by the total from one level above its own, from level 1 using
            // total2 up to level 4 using total5. Level-5 items, and items without a static row,
            // get no extra.
            foreach (ItemData idata in wenshenData)
            {
                double extraArg = 0;
                ItemContent iContent = HolderManager.m_ItemHolder.GetStaticInfo(idata.ItemID);
                if (iContent != null)
                {
                    if (iContent.Level == 1)
                    {
                        extraArg = total2;
                    }
                    else if (iContent.Level == 2)
                    {
                        extraArg = total3;
                    }
                    else if (iContent.Level == 3)
                    {
                        extraArg = total4;
                    }
                    else if (iContent.Level == 4)
                    {
                        extraArg = total5;
                    }
                }
                for (int i = 0; i < idata.ItemAttrCount; ++i)
                {
                    ItemAttr iAttr = idata.GetItemAttr(i);
                    // The stored value is multiplied by both factors. For example, Value 200 with
                    // extraArg 0.105 and wenshenArg 500 gives 200 * 1.105 * 1.05 = 232.05.
                    double resultValue = iAttr.Value * (1 + extraArg) * (1 + wenshenArg / 10000.0f);
                    #region 文绅属性
                    // Maps each wenshen attribute to a tech key. ARMOR_THROUGN and BOOK go to flat
                    // keys and the rest to percent or damage keys. The SUMMON attack/defence/hp,
                    // SUMMON_FIXDAMAGE and DOUBLE types add nothing here, since the DOUBLE values
                    // are already folded into the multipliers.
                    switch ((eWenshenAttrType)iAttr.Key)
                    {
                        case eWenshenAttrType.WENSHEN_ATTACK_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DEFENCE_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_HP_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_BINGODAMAGE_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_HPRATE_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DAMAGE_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_STRENGTH_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_AGILITY_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_INTELLIGENCE_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_EMO:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_EMO_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_SHENZU:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_SHENZU_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_RENZU:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_RENZU_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_SHOUZU:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_SHOUREN_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_WANGLING:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_WANGLING_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_BIANYI:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_BIANYI_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_JINGLING:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_JINGLING_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_AIREN:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_AIREN_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_CHONGZU:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_CHONGZU_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_KUILEI:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_KUILEI_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_LONGZU:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_LONGZU_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_FIXDAMAGE_REDUCE:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_EXP:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_GETEXP, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_ARMOR_THROUGN:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_ARMOR_THROUGH_VALUE, resultValue, false);
                            }
                            break;
                        // Shares its tech key with WENSHEN_FIXDAMAGE_REDUCE, so both add into one
                        // total.
                        case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE_REDUCE:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_SUMMON_ATTACK: break;
                        case eWenshenAttrType.WENSHEN_SUMMON_DEFENCE: break;
                        case eWenshenAttrType.WENSHEN_SUMMON_HP: break;
                        case eWenshenAttrType.WENSHEN_DOUBLE_1: break;
                        case eWenshenAttrType.WENSHEN_LUCK_PERCENT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_BOOK:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BOOK_NUM, resultValue, false);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_GROBAL_ATTACK:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_GROBAL_DEFENCE:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_GROBAL_BINGO:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DOUBLE_2: break;
                        case eWenshenAttrType.WENSHEN_MISS_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DAMAGE_REDUCE_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_ATTACKSPEED_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_SUCK_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DAMAGE_BACK_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_BINGO_LIMIT:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_BINGO_REDUCE:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_PERCENT, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_DOUBLE_3: break;
                        case eWenshenAttrType.WENSHEN_FIXDAMAGE:
                            {
                                InsertWenshenTechAttr(ref result, eTechAttr.TECH_ATTR_FIX_DAMAGE, resultValue, true);
                            }
                            break;
                        case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE: break;
                        case eWenshenAttrType.WENSHEN_DOUBLE_4: break;
                        default: break;
                    }
                    #endregion
                }
            }
        }
        //神道属性
        Dictionary<int, bool> dict = AvatarDataManager.GetInst().MyAvatarData.GetGodRoadData();
        // Only entries flagged true contribute. Each adds its GodRoadContent skillup at level 1,
        // and keys without a static row are skipped.
        foreach (KeyValuePair<int, bool> kv in dict)
        {
            if (kv.Value)
            {
                GodRoadContent grc = HolderManager.m_GodRoadHolder.GetStaticInfo(kv.Key);
                if (grc == null)
                {
                    continue;
                }
                InsertSkillTechAttr(ref result, grc.SkillUpID, 1);
            }
        }
        //器灵属性
        int reliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        // Relice bonuses need a ReliceContent for the id that GodRoadManager reports. The red,
        // green and yellow levels are each looked up as ReliceTech keys, and a level with no row
        // adds nothing.
        ReliceContent rc = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        if (rc != null)
        {
            int redLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceRedLevel;
            ReliceTechContent red = HolderManager.m_ReliceTechHolder.GetStaticInfo(redLevel);
            if (red != null)
            {
                InsertSkillTechAttr(ref result, red.nSkillupID, 1);
            }
            int greenLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenLevel;
            ReliceTechContent green = HolderManager.m_ReliceTechHolder.GetStaticInfo(greenLevel);
            if (green != null)
            {
                InsertSkillTechAttr(ref result, green.nSkillupID, 1);
            }
            int yellowLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowLevel;
            ReliceTechContent yellow = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellowLevel);
            if (yellow != null)
            {
                InsertSkillTechAttr(ref result, yellow.nSkillupID, 1);
            }
            // The skillup id from ReliceManager for eReliceFullType.SkillUpID is added only when
            // it is non-zero.
            int fullSkillup = ReliceManager.GetInst().GetExtraArg(eReliceFullType.SkillUpID);
            if (fullSkillup != 0)
            {
                InsertSkillTechAttr(ref result, fullSkillup, 1);
            }
        }
        //全局英雄200级属性
        List<UnLockheroData> unlockHeroList = SingletonObject<AvatarDataManager>.GetInst().ForverData.UnlockHeroList;
        for (int i = 0; i < unlockHeroList.Count; i++)
        {
            // Every unlocked hero at level 200 or above grants its PlayerContent GlobalSkillID at
            // level 1, so several such heroes stack.
            if (unlockHeroList[i].HeroLevel >= 200)
            {
                PlayerContent pContent = HolderManager.m_PlayerHolder.GetStaticInfo(unlockHeroList[i].PlayerID);
                if (pContent != null)
                {
                    InsertSkillTechAttr(ref result, pContent.GlobalSkillID, 1);
                }
            }
        }
        WeaponAttrContent wacontent = null;
        //神兵是否激活
        int attrID = SingletonObject<WeaponManager>.GetInst().GetCurrAttrID();
        wacontent = HolderManager.m_WeaponAttrHolder.GetStaticInfo(attrID);
        if (wacontent != null)
        {
            for (int i = 0; i < wacontent.EffectList.Count; i++)
            {
                // Weapon effects are [kind, arg] lists. Only kind 1 entries are skillups, with the
                // id in list[1].
                if (wacontent.EffectList[i].list[0] == 1)
                {
                    InsertSkillTechAttr(ref result, wacontent.EffectList[i].list[1], 1);
                }
            }
        }
        #region 直接插入属性
        // These keys take the avatar's stored extra attributes from GetExtraAttr, added on top of
        // whatever the sources above contributed, and each key is created even when that value is
        // 0.
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE);
        //根据收藏品的品质来加固定属性
        List<CollectData> cdlist = AvatarDataManager.GetInst().MyAvatarData.CollectData;
        for (int i = 0, icount = cdlist.Count; i < icount; i++)
        {
            // A collection adds one tech row chosen by its quality, at level 1. DarkGold uses
            // OrangeAttr, while Null, Cyan and unlisted qualities add nothing. Collections without
            // a static row are skipped.
            int quality = cdlist[i].Quality;
            CollectContent content = HolderManager.m_CollectHolder.GetStaticInfo(cdlist[i].CollectID);
            if (content == null)
            {
                continue;
            }
            switch ((eItemQuality)quality)
            {
                case eItemQuality.Null:
                    break;
                case eItemQuality.Normal:
                    InsertTechAttr(ref result, content.WhiteAttr, 1);
                    break;
                case eItemQuality.Green:
                    InsertTechAttr(ref result, content.GreenAttr, 1);
                    break;
                case eItemQuality.Blue:
                    InsertTechAttr(ref result, content.BlueAttr, 1);
                    break;
                case eItemQuality.Purple:
                    InsertTechAttr(ref result, content.PurpleAttr, 1);
                    break;
                case eItemQuality.Gold:
                    InsertTechAttr(ref result, content.GoldAttr, 1);
                    break;
                case eItemQuality.DarkGold:
                    InsertTechAttr(ref result, content.OrangeAttr, 1);
                    break;
                case eItemQuality.Cyan:
                    break;
                case eItemQuality.Red:
                    InsertTechAttr(ref result, content.RedAttr, 1);
                    break;
                default:
                    break;
            }
        }
        //插入临时技能属性
        List<int> tmpList = SingletonObject<AvatarDataManager>.GetInst().TmpUnactiveSkillList;
        // Temporary skillups are applied at level 1, with no slot check. InsertSkillTechAttr still
        // drops unknown ids and SkillType 1.
        foreach (int tmp in tmpList)
        {
            InsertSkillTechAttr(ref result, tmp, 1);
        }
        #endregion
        return result;
    }

    //获取主动技和被动技skillup列表
    public void GetAllUnactiveSkill(ref List<int> totalSkillList)
    {
        // Appends to the caller's list without clearing it and keeps duplicates, so a skillup from
        // two sources appears twice. The walk mirrors GetTechAttrDict but collects ids instead of
        // totals. It leaves out wenshen items, collections, stored extra attributes and the
        // temporary list.
        List<SkillData> skills = AvatarDataManager.GetInst().MyAvatarData.SkillData;
        SkillUpContent skillUpInfo = null;
        int beidongNum = GetMaxBeidongNum();
        foreach (SkillData skilldata in skills)
        {
            skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(skilldata.SkillUpID);
            if (skillUpInfo == null)
            {
                continue;
            }
            // SkillType 2 skills are always collected, and type 0 skills only in slots below
            // GetMaxBeidongNum. Type 1 and any other type are never collected.
            if (skillUpInfo.SkillType == 2)
            {
                totalSkillList.Add(skilldata.SkillUpID);
            }
            else if (skillUpInfo.SkillType == 0)
            {
                if (skilldata.Pos >= beidongNum)
                {
                    continue;
                }
                totalSkillList.Add(skilldata.SkillUpID);
            }
        }
        // Rebuilds the same jewel lists that GetTechAttrDict fills, so calling either method
        // overwrites what the other recorded.
        m_jewelSkillUpList.Clear();
        m_activeJewelList.Clear();
        //找到所有可能的被动技
        //查找装备中的所有宝石稀有属性
        List<int> jewelList = new List<int>();
        List<ItemData> equips = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equips2 = new List<int>();
        int white2orange = 0;
        foreach (ItemData idata in equips)
        {
            int jewelID = idata.JewelID;
            if (jewelID != 0)
            {
                jewelList.Add(jewelID);
            }
            // Unlike GetTechAttrDict, an item's ExtraSkill2 contributes only its ExtraSkillUp
            // entries here. EachRedEquipExtra on an item is not collected.
            int extraSkill2 = idata.ExtraSkill2;
            if (extraSkill2 != 0)
            {
                EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
                if (specialContent != null)
                {
                    for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                    {
                        if (specialContent.SpecialType[i] == (int)eEquipSpecialType.ExtraSkillUp)
                        {
                            totalSkillList.Add(specialContent.SpecialArgs[i].list[0]);
                        }
                    }
                }
            }
            int extraSkill3 = idata.ExtraSkill3;
            if (extraSkill3 != 0)
            {
                EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill3);
                if (specialContent != null)
                {
                    for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                    {
                        if (specialContent.SpecialType[i] == (int)eEquipSpecialType.ExtraSkillUp)
                        {
                            totalSkillList.Add(specialContent.SpecialArgs[i].list[0]);
                        }
                    }
                }
            }
            equips2.Add(idata.ItemID);
            if (idata.Quality >= 7)
            {
                white2orange++;
            }
        }

        // Uses the same suit rule as GetTechAttrDict: the requirement is lowered by
        // EquipSuitReduce and held at 2 or more.
        int equipSuitReduceNum = SingletonObject<ItemManager>.GetInst().EquipSuitReduce();
        Dictionary<int, SuitContent> suitDict = HolderManager.m_SuitHolder.GetDict();
        //装备套装相关属性
        foreach (KeyValuePair<int, SuitContent> suitpair in suitDict)
        {
            int checkCount = 0;
            for (int i = 0; i < suitpair.Value.EquipList.Count; ++i)
            {
                if (equips2.Contains(suitpair.Value.EquipList[i]))
                {
                    checkCount++;
                }
            }
            int needNum = suitpair.Value.NeedNum;
            needNum -= equipSuitReduceNum;
            if (needNum < 2)
            {
                needNum = 2;
            }
            if (checkCount >= needNum)
            {
                for (int j = 0; j < suitpair.Value.SuitSpecialList.Count; ++j)
                {
                    EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(suitpair.Value.SuitSpecialList[j]);
                    if (specialContent != null)
                    {
                        for (int i = 0; i < specialContent.SpecialType.Count; ++i)
                        {
                            switch ((eEquipSpecialType)(specialContent.SpecialType[i]))
                            {
                                case eEquipSpecialType.ExtraSkillUp:
                                    totalSkillList.Add(specialContent.SpecialArgs[i].list[0]);
                                    break;
                                case eEquipSpecialType.EachRedEquipExtra:
                                    // The id is added once per occurrence when any Quality 7+ item
                                    // is equipped. The count itself is not needed for an id list.
                                    if (white2orange > 0)
                                    {
                                        totalSkillList.Add(specialContent.SpecialArgs[i].list[0]);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        //装备宝石相关属性
        Dictionary<int, JewelContent> jewelDict = HolderManager.m_JewelHolder.GetDict();
        // The jewel combo test matches GetTechAttrDict's, including the three-copy requirement
        // when all three ids are equal.
        foreach (KeyValuePair<int, JewelContent> jewelpair in jewelDict)
        {
            if (!jewelList.Contains(jewelpair.Value.jewel1))
            {
                continue;
            }
            if (!jewelList.Contains(jewelpair.Value.jewel2))
            {
                continue;
            }
            if (!jewelList.Contains(jewelpair.Value.jewel3))
            {
                continue;
            }
            if (jewelpair.Value.jewel1 == jewelpair.Value.jewel2
                && jewelpair.Value.jewel2 == jewelpair.Value.jewel3)
            {
                int tmpIndex = 0;
                foreach (int jewel in jewelList)
                {
                    if (jewel == jewelpair.Value.jewel1)
                    {
                        tmpIndex++;
                    }
                }
                if (tmpIndex < 3)
                {
                    continue;
                }
            }
            m_jewelSkillUpList.Add(jewelpair.Value.SkillupId);
            m_activeJewelList.Add(jewelpair.Key);
            totalSkillList.Add(jewelpair.Value.SkillupId);
        }
        //神道属性
        Dictionary<int, bool> dict = AvatarDataManager.GetInst().MyAvatarData.GetGodRoadData();
        // The GodRoad, relice, hero and weapon sources below follow the same rules as in
        // GetTechAttrDict, collecting ids instead of applying them.
        foreach (KeyValuePair<int, bool> kv in dict)
        {
            if (kv.Value)
            {
                GodRoadContent grc = HolderManager.m_GodRoadHolder.GetStaticInfo(kv.Key);
                if (grc == null)
                {
                    continue;
                }
                totalSkillList.Add(grc.SkillUpID);
            }
        }
        //器灵属性
        int reliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        ReliceContent rc = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        if (rc != null)
        {
            int redLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceRedLevel;
            ReliceTechContent red = HolderManager.m_ReliceTechHolder.GetStaticInfo(redLevel);
            if (red != null)
            {
                totalSkillList.Add(red.nSkillupID);
            }
            int greenLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenLevel;
            ReliceTechContent green = HolderManager.m_ReliceTechHolder.GetStaticInfo(greenLevel);
            if (green != null)
            {
                totalSkillList.Add(green.nSkillupID);
            }
            int yellowLevel = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowLevel;
            ReliceTechContent yellow = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellowLevel);
            if (yellow != null)
            {
                totalSkillList.Add(yellow.nSkillupID);
            }
            int fullSkillup = ReliceManager.GetInst().GetExtraArg(eReliceFullType.SkillUpID);
            if (fullSkillup != 0)
            {
                totalSkillList.Add(fullSkillup);
            }
        }
        //全局英雄200级属性
        List<UnLockheroData> unlockHeroList = SingletonObject<AvatarDataManager>.GetInst().ForverData.UnlockHeroList;
        for (int i = 0; i < unlockHeroList.Count; i++)
        {
            if (unlockHeroList[i].HeroLevel >= 200)
            {
                PlayerContent pContent = HolderManager.m_PlayerHolder.GetStaticInfo(unlockHeroList[i].PlayerID);
                if (pContent != null)
                {
                    totalSkillList.Add(pContent.GlobalSkillID);
                }
            }
        }
        WeaponAttrContent wacontent = null;
        //神兵是否激活
        int attrID = SingletonObject<WeaponManager>.GetInst().GetCurrAttrID();
        wacontent = HolderManager.m_WeaponAttrHolder.GetStaticInfo(attrID);
        if (wacontent != null)
        {
            for (int i = 0; i < wacontent.EffectList.Count; i++)
            {
                if (wacontent.EffectList[i].list[0] == 1)
                {
                    totalSkillList.Add(wacontent.EffectList[i].list[1]);
                }
            }
        }
    }

    /// <summary>
    /// Adds the avatar's stored extra value for this attribute as an int. The key is created even
    /// when that value is 0.
    /// </summary>
    private void InsertTechAttr(ref Dictionary<int, double> result, eTechAttr techAttr)
    {
        int key = (int)techAttr;
        int value = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(techAttr);
        if (result.ContainsKey(key))
        {
            result[key] += value;
        }
        else
        {
            result.Add(key, value);
        }
    }

    /// <summary>
    /// Expands one skillup into the totals in four parts: each tech id in SkillId at resultLevel,
    /// then cost-scaled rows, then the wenshen soul row, then a per-player-level row. Unknown ids
    /// and SkillType 1 skillups add nothing.
    /// </summary>
    public void InsertSkillTechAttr(ref Dictionary<int, double> result, int skillupID, int resultLevel)
    {
        SkillUpContent skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
        if (skillUpInfo == null)
        {
            return;
        }
        if (skillUpInfo.SkillType == 1)
        {
            return;
        }
        for (int i = 0; i < skillUpInfo.SkillId.Count; ++i)
        {
            InsertTechAttr(ref result, skillUpInfo.SkillId[i], resultLevel);
        }
        // The cost-scaling block runs only when the first CostItemAddAttr entry has more than one
        // element. Each entry with at least four elements is read as [item id, cost per step, tech
        // id, steps per player level].
        if (skillUpInfo.CostItemAddAttr[0].list.Count > 1)
        {
            int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
            for (int i = 0; i < skillUpInfo.CostItemAddAttr.Count; ++i)
            {
                if (skillUpInfo.CostItemAddAttr[i].list.Count >= 4)
                {
                    ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(skillUpInfo.CostItemAddAttr[i].list[0]);
                    if (itemContent != null)
                    {
                        long ownCount = 0;
                        // Three specific item keys select the ForverData spending counters
                        // CostGold, CostDiamond and CostRedDiamond. Any other item leaves ownCount
                        // at 0 and adds nothing.
                        if (itemContent.Key == 41900101)
                        {
                            ownCount = Convert.ToInt64(AvatarDataManager.GetInst().ForverData.CostGold);
                        }
                        else if (itemContent.Key == 41900102)
                        {
                            ownCount = Convert.ToInt64(AvatarDataManager.GetInst().ForverData.CostDiamond);
                        }
                        else if (itemContent.Key == 41900107)
                        {
                            ownCount = Convert.ToInt64(AvatarDataManager.GetInst().ForverData.CostRedDiamond);
                        }
                        // Counts whole steps of the per-step cost, capped by player level.
                        // Example: 25000 spent at 1000 per step gives 25; with list[3] = 2 at
                        // level 10 the cap is 20, so 20 is used.
                        long resultLevel2 = ownCount / skillUpInfo.CostItemAddAttr[i].list[1];
                        if (resultLevel2 > skillUpInfo.CostItemAddAttr[i].list[3] * level)
                        {
                            resultLevel2 = skillUpInfo.CostItemAddAttr[i].list[3] * level;
                        }
                        // The level used here does not depend on resultLevel, so a skillup applied
                        // at level 0 still adds its cost-scaled rows.
                        if (resultLevel2 > 0)
                        {
                            InsertTechAttr(ref result, skillUpInfo.CostItemAddAttr[i].list[2], (int)resultLevel2);
                        }
                    }
                }
            }
        }
        //文绅灵魂加成
        if (skillUpInfo.SoulAddAttr != 0)
        {
            var wenshenLevel = AvatarDataManager.GetInst().MyAvatarData.WenshenSoul;
            // The soul row's level is resultLevel * WenshenSoul / 100 in integer arithmetic. Level
            // 1 with WenshenSoul 250 gives 2, and WenshenSoul below 100 gives 0.
            InsertTechAttr(ref result, skillUpInfo.SoulAddAttr, resultLevel * wenshenLevel / 100);
        }
        // AttrPerLevel is [tech id, level cap]. The row is applied at the player level, capped, so
        // level 80 with cap 50 uses 50. This part also ignores resultLevel.
        if (skillUpInfo.AttrPerLevel.Count >= 2)
        {
            int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
            if (level > skillUpInfo.AttrPerLevel[1])
            {
                level = skillUpInfo.AttrPerLevel[1];
            }
            InsertTechAttr(ref result, skillUpInfo.AttrPerLevel[0], level);
        }
    }

    /// <summary>
    /// Looks up one tech row and offers each field to its flat and percent keys, with resultLevel
    /// multiplying every amount. A tech id without a row adds nothing.
    /// </summary>
    public void InsertTechAttr(ref Dictionary<int, double> result, int techID, int resultLevel)
    {
        TechContent techContent = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (techContent != null)
        {
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE, techContent.Livevaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_PERCENT, techContent.Livevaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_VALUE, techContent.Jinlivaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_PERCENT, techContent.Jinlivaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_VALUE, techContent.Attackvaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_PERCENT, techContent.Attackvaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, techContent.FinalAttackvaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_VALUE, techContent.Fangyuvalue, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, techContent.Fangyuvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, techContent.FinalFangyuvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HITRATE_PERCENT, techContent.HitRatevalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DODGE_PERCENT, techContent.Shanbilvvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_PERCENT, techContent.Baojilv, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, techContent.Movespeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, techContent.AttackSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE, techContent.Shengminghuifu, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, techContent.Shengminghuifu, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE, techContent.Jinlihuifu, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT, techContent.Jinlihuifu, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, techContent.Baojishanghai, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, techContent.FinalBaojishanghai, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, techContent.Shanghaijianmian, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, techContent.Shanghaizengjia, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, techContent.FinalShanghaizengjia, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, techContent.Xixue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, techContent.Shanghaifantan, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, techContent.RegainTime, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_VALUE, techContent.Strength, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_PERCENT, techContent.Strength, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_VALUE, techContent.Agility, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_PERCENT, techContent.Agility, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, techContent.Intelligence, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT, techContent.Intelligence, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE, techContent.Luck, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_PERCENT, techContent.Luck, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GLOBAL_LUCK, techContent.GlobalLuck, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETEXP, techContent.GetExp, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETGOLD, techContent.GetGold, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT, techContent.MaxShanbi, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT, techContent.MaxBaoji, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT, techContent.MaxShanghaijianmian, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT, techContent.MaxXixue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT, techContent.MaxCD, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT, techContent.MaxMoveSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT, techContent.MaxShanghaifantan, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT, techContent.MaxAttackSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BOOK_NUM, techContent.MaxBookNum, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ARMOR_THROUGH_PERCENT, techContent.ArmorThrough, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ARMOR_THROUGH_VALUE, techContent.ArmorThrough, resultLevel, false);

            // PhypleDamage is one [race type, amount] list offered to each race damage key in
            // turn. InsertPhypleAttr returns early for each listed race type whose key does not
            // match.
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_RENZU_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_JINGLING_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_AIREN_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_SHOUREN_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_WANGLING_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_CHONGZU_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_EMO_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_JIXIE_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_LONGZU_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_TUTENG_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_BIANYI_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_KUILEI_DAMAGE, techContent.PhypleDamage, resultLevel);
            InsertPhypleAttr(ref result, eTechAttr.TECH_ATTR_SHENZU_DAMAGE, techContent.PhypleDamage, resultLevel);

            // These rows pass through the percent filter, so they count only when their list type
            // is 2.
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_PROJECTILE_DAMAGE_REDUCE, techContent.ProjectileDamageReduce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MELEE_DAMAGE_RESUCE, techContent.MeleeDamageResuce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_RECEIVE_DAMAGE, techContent.MaxDamage, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, techContent.FixDamageReduce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FIX_DAMAGE, techContent.FixDamage, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_IMMUNE_RATE, techContent.DamageImmuneRate, resultLevel, true);

            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GOLD_REDUCE, techContent.GoldReduce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DIAMOND_REDUCE, techContent.DiamondReduce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_RED_DIAMOND_REDUCE, techContent.RedDiamondReduce, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ITEM_REDUCE, techContent.ItemReduce, resultLevel, true);
        }
    }

    /// <summary>
    /// list[0] is read as an ePhyleType and list[1] as the amount, and a zero amount is skipped.
    /// This list has no flat/percent type, so the amount is added as list[1] * nLevel.
    /// </summary>
    private void InsertPhypleAttr(ref Dictionary<int, double> result, eTechAttr techAttr, List<int> list, double nLevel)
    {
        if (list[1] == 0)
        {
            return;
        }
        switch ((ePhyleType)(list[0]))
        {
            case ePhyleType.Renzu:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_RENZU_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Jingling:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_JINGLING_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Airen:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_AIREN_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Shouren:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_SHOUREN_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Wangling:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_WANGLING_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Chongzu:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_CHONGZU_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Emo:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_EMO_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Jixie:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_JIXIE_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Longzu:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_LONGZU_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Tuteng:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_TUTENG_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Bianyi:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_BIANYI_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            case ePhyleType.Kuilei:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_KUILEI_DAMAGE)
                    {
                        return;
                    }
                }
                break;
            // ePhyleType.God pairs with the SHENZU damage key.
            case ePhyleType.God:
                {
                    if (techAttr != eTechAttr.TECH_ATTR_SHENZU_DAMAGE)
                    {
                        return;
                    }
                }
                break;
        }
        // Reached only when the race check above did not return. The amount is then added,
        // creating the key if it is absent.
        int key = (int)techAttr;
        if (result.ContainsKey(key))
        {
            result[key] += list[1] * nLevel;
        }
        else
        {
            result.Add(key, list[1] * nLevel);
        }
    }

    /// <summary>
    /// Sums the DOUBLE-type attributes of held wenshen items whose static Level equals level. Items
    /// of other levels, and items without a row, are skipped.
    /// </summary>
    public double CountWenshenArg(ref Dictionary<int, List<OtherWenshenAttr>> otherDict, List<ItemData> wenshenData, int level, double totalArg, double extraArg)
    {
        double resultValue = 0;
        foreach (ItemData idata in wenshenData)
        {
            ItemContent iContent = HolderManager.m_ItemHolder.GetStaticInfo(idata.ItemID);
            if (iContent == null || iContent.Level != level)
            {
                continue;
            }
            for (int i = 0; i < idata.ItemAttrCount; ++i)
            {
                ItemAttr iAttr = idata.GetItemAttr(i);
                #region 文绅属性
                switch ((eWenshenAttrType)iAttr.Key)
                {
                    case eWenshenAttrType.WENSHEN_DOUBLE_1:
                    case eWenshenAttrType.WENSHEN_DOUBLE_2:
                    case eWenshenAttrType.WENSHEN_DOUBLE_3:
                    case eWenshenAttrType.WENSHEN_DOUBLE_4:
                        {
                            // For example, Value 1000 with totalArg 500 and extraArg 0.105 gives
                            // 0.1 * 1.05 * 1.105 ≈ 0.116.
                            var value = (iAttr.Value / 10000.0) * (1 + (totalArg / 10000.0)) * (1 + extraArg);
                            resultValue += value;
                            // otherDict gets at most one record per level, for the first DOUBLE
                            // attribute met at that level. Later ones still add to the sum.
                            if (!otherDict.ContainsKey(level))
                            {
                                var attr = new OtherWenshenAttr();
                                attr.data = idata;
                                attr.value = value;
                                List<OtherWenshenAttr> list2 = new List<OtherWenshenAttr>();
                                list2.Add(attr);
                                otherDict.Add(level, list2);
                            }
                        }
                        break;
                    default: break;
                }
                #endregion
            }
        }
        return resultValue;
    }

    /// <summary>
    /// Both bPercent branches add the value to the key in the same way, creating the key when it is
    /// absent. The caller's choice of eTechAttr key decides flat versus percent.
    /// </summary>
    public void InsertWenshenTechAttr(ref Dictionary<int, double> result, eTechAttr techAttr, double value, bool bPercent = true)
    {
        int key = (int)techAttr;
        if (!bPercent)
        {
            if (result.ContainsKey(key))
            {
                result[key] += value;
            }
            else
            {
                result.Add(key, value);
            }
        }
        else
        {
            if (result.ContainsKey(key))
            {
                result[key] += value;
            }
            else
            {
                result.Add(key, value);
            }
        }
    }

    /// <summary>
    /// list is [type, amount]. The flat call (bPercent false) keeps only type 1, and the percent
    /// call keeps only type 2. Example: {2, 150} at level 3 adds 450 under the percent key and
    /// nothing under the flat key. A zero amount returns before any key is created.
    /// </summary>
    public void InsertTechAttr(ref Dictionary<int, double> result, eTechAttr techAttr, List<int> list, double nLevel, bool bPercent)
    {
        int key = (int)techAttr;
        if (list[1] == 0)
        {
            return;
        }
        if (!bPercent)
        {
            if (list[0] == 1)
            {
                if (result.ContainsKey(key))
                {
                    result[key] += list[1] * nLevel;
                }
                else
                {
                    result.Add(key, list[1] * nLevel);
                }
            }
        }
        else
        {
            if (list[0] == 2)
            {
                if (result.ContainsKey(key))
                {
                    result[key] += list[1] * nLevel;
                }
                else
                {
                    result.Add(key, list[1] * nLevel);
                }
            }
        }
    }

    //科技值是直接加
    //计算科技属性
    public double AddtechAttr(double input, Dictionary<int, double> attrDict, eTechAttr attrType, bool percent = false, bool bPercentAdd = false)
    {
        // Returns only the bonus, not input plus bonus. Percent totals are stored scaled by 10000:
        // stored 500 with input 1000 gives 1000 * 500 / 10000 = 50, or 0.05 when bPercentAdd asks
        // for the bare ratio. A flat request returns the stored value, and a missing key gives 0.
        double attr = 0;
        if (attrDict.ContainsKey((int)attrType))
        {
            if (percent)
            {
                if (bPercentAdd)
                {
                    attr = attrDict[(int)attrType] / 10000;
                }
                else
                {
                    attr = input * attrDict[(int)attrType] / 10000;
                }
            }
            else
            {
                attr = attrDict[(int)attrType];
            }
        }
        return attr;
    }

    /// <summary>
    /// auto resets both the saved countdown and the live timer to 600 seconds, while a manual
    /// refresh keeps the current countdown. The previous shop entries are cleared either way.
    /// </summary>
    public void RefreshShop(bool auto)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        // Without avatar data the method returns before touching the timer or the shop.
        if (avatarData == null)
        {
            return;
        }
        if (auto == true)
        {
            avatarData.LeftSkillRefreshTime = 10 * 60;
            m_pTimer.SetTimer(10 * 60);
        }
        avatarData.ClearShopSkill();
        Dictionary<int, SkillUpContent> dict = HolderManager.m_SkillUpHolder.GetDict();
        List<int> skillUpList = new List<int>();
        foreach (KeyValuePair<int, SkillUpContent> skill in dict)
        {
            // Candidates are skillups whose key divided by 10000 in integer division is 90, i.e.
            // keys 900000 to 909999.
            if ((skill.Key / 10000) == 90)
            {
                skillUpList.Add(skill.Key);
            }
        }
        // Draws up to three distinct candidates, removing each one after use, and places them at
        // shop positions 0, 1 and 2. With fewer candidates the shop gets fewer entries.
        for (int i = 0; i < 3; ++i)
        {
            if (skillUpList.Count <= 0)
            {
                break;
            }
            int index = UnityEngine.Random.Range(0, skillUpList.Count);
            // GetSkill matches by SkillName, so if the avatar owns a skill of the same name, the
            // offer is that skill's level + 1. Otherwise the offer is level 1.
            SkillData oldData = GetSkill(skillUpList[index]);
            if (oldData == null)
            {
                SkillData data = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                data.SkillUpID = skillUpList[index];
                data.Pos = i;
                data.Level = 1;
                data.IsNewSkill = false;
                avatarData.AddShopSkill(data, true);
            }
            else
            {
                SkillData data = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                data.SkillUpID = skillUpList[index];
                data.Pos = i;
                data.Level = oldData.Level + 1;
                data.IsNewSkill = false;
                avatarData.AddShopSkill(data, true);
            }
            // Dictionary keys are distinct, so removing by value drops exactly the entry at index.
            skillUpList.Remove(skillUpList[index]);
        }
    }

    /// <summary>
    /// Counts owned type 0 skills whatever their Pos, including any stored beyond GetMaxBeidongNum.
    /// </summary>
    public int GetBeidongNum()
    {
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        int result = 0;
        foreach (SkillData sdata in skills)
        {
            SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(sdata.SkillUpID);
            if (content != null && content.SkillType == 0)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the lowest slot below GetMaxBeidongNum not held by a type 0 skill, or -1 when all
    /// slots are taken. Despite its name, isempty turns true when the slot is found occupied.
    /// </summary>
    public int GetEmptyPos()
    {
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        int maxBeidongNum = GetMaxBeidongNum();
        for (int i = 0; i < maxBeidongNum; ++i)
        {
            bool isempty = false;
            foreach (SkillData sdata in skills)
            {
                SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(sdata.SkillUpID);
                if (content != null && content.SkillType == 0
                    && sdata.Pos == i)
                {
                    isempty = true;
                    break;
                }
            }
            if (!isempty)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Looks up the requested skillup's SkillName and returns the first owned skill whose row has
    /// the same name, so any level or variant of a skill matches. Returns null for an unknown id or
    /// when none matches.
    /// </summary>
    public SkillData GetSkill(int skillUpID)
    {
        SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if (skillUp == null)
        {
            return null;
        }
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        foreach (SkillData sdata in skills)
        {
            SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(sdata.SkillUpID);
            if (content != null && content.SkillName == skillUp.SkillName)
            {
                return sdata;
            }
        }
        return null;
    }

    public bool LearnSkill(int skillUpID)
    {
        // A full slot bar only blocks skills not owned yet, since owned skills level up in place.
        // Example: with 6 slots all holding type 0 skills and no same-named skill owned, tip text
        // 2000209 is formatted with 6 and learning fails.
        int emptyPos = GetEmptyPos();
        SkillData olddata = GetSkill(skillUpID);
        if (emptyPos == -1 && olddata == null)
        {
            int gridNum = GetMaxBeidongNum();
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000209, gridNum), UnityEngine.Color.red);
            return false;
        }
        SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if (skillUp == null)
        {
            return false;
        }
        if (olddata == null)
        {
            // The earlier check guarantees emptyPos is not -1 here. The stored SkillUpID is
            // whatever EquipSpecialReplaceSkill returns for the requested id, which can differ
            // from skillUpID.
            olddata = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
            olddata.SkillUpID = SingletonObject<ItemManager>.GetInst().EquipSpecialReplaceSkill(skillUpID);
            olddata.Level = 1;
            olddata.Pos = emptyPos;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(olddata, true);
        }
        else
        {
            // The cap is SkillMostLevel from the requested skillup's row plus the avatar's
            // ExtraSkillLevel. With 5 + 2, a level-7 skill cannot rise, and text 2000079 is shown.
            if (olddata.Level >= skillUp.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000079), UnityEngine.Color.red);
                return false;
            }
            olddata.Level += 1;
        }
        // The success tip shows the new level against the same cap, and the avatar card is then
        // rebuilt so stats include the change.
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000207, olddata.Level, skillUp.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel), UnityEngine.Color.green);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        return true;
    }

    /// <summary>
    /// Only the first owned skill whose SkillUpID is before is changed, keeping its level and slot.
    /// </summary>
    public void ReplaceSkill(int before, int after)
    {
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        foreach (SkillData sdata in skills)
        {
            if (sdata.SkillUpID == before)
            {
                sdata.SkillUpID = after;
                // During Battle, the live Avatar also drops the old unactive skill by its Key and
                // gains the new one at the skill's current level.
                if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(before);
                    if (skillUp != null)
                    {
                        SingletonObject<Avatar>.GetInst().RemoveUnActiveSkill(skillUp.Key);
                    }
                    SkillUpContent skillUp2 = HolderManager.m_SkillUpHolder.GetStaticInfo(after);
                    if (skillUp2 != null)
                    {
                        SingletonObject<Avatar>.GetInst().AddUnActiveSkill(skillUp2, sdata.Level);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Finds the shop offer at this position. A missing position returns false without trying to
    /// learn.
    /// </summary>
    public bool LearnSkillFromShop(int pos)
    {
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillShopData;
        SkillData selected = null;
        foreach (SkillData sdata in skills)
        {
            if (sdata.Pos == pos)
            {
                selected = sdata;
                break;
            }
        }
        if (selected == null)
        {
            return false;
        }
        // The learned id is the offer's SkillUpID, and the offer's own Level is not used. The
        // offer is removed only when LearnSkill succeeds, so a blocked learn leaves it in the
        // shop.
        if (LearnSkill(selected.SkillUpID))
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveShopSkill(selected);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores a countdown, for example one read back from the saved LeftSkillRefreshTime. It does
    /// not change the saved value itself.
    /// </summary>
    public void SetLeftTime(float time)
    {
        m_pTimer.SetTimer(time);
    }

    /// <summary>
    /// Truncates the remaining seconds toward zero, so 12.9 reads as 12.
    /// </summary>
    public int GetSkillShopLeftTime()
    {
        if (m_pTimer != null)
        {
            return (int)(m_pTimer.GetLeftTime());
        }
        return 0;
    }

    /// <summary>
    /// The shop refresh takes priority. On a call where the refresh timer reports expiry,
    /// RefreshShop(true) rebuilds the shop and restarts the 600-second countdown, and an open
    /// SkillShopMediator reloads its data.
    /// </summary>
    public void Update()
    {
        if (m_pTimer.IsExpired(true))
        {
            RefreshShop(true);
            if (SingletonObject<SkillShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<SkillShopMediator>.GetInst().InitData();
            }
        }
        else
        {
            // Only when no refresh happened does an expired save timer copy the remaining seconds
            // into the avatar data.
            if (m_pSaveTimer.IsExpired(true))
            {
                AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
                if (avatarData != null)
                {
                    avatarData.LeftSkillRefreshTime = (int)(m_pTimer.GetLeftTime());
                }
            }
        }
    }

    //获取技能描述参数
    public string GetSkillDesArgs(SkillUpContent skillupContent, int skilllevel)
    {
        // Level 0 yields an empty string instead of formatted text.
        if (skilllevel == 0)
        {
            return string.Empty;
        }
        string[] tmpStr = new string[skillupContent.DesArg.Count];
        for (int i = 0; i < tmpStr.Length; ++i)
        {
            tmpStr[i] = skillupContent.DesArg[i];
            // Only arguments marked with *lv scale with level. Other arguments pass through to
            // Common.GetTextS unchanged.
            if (tmpStr[i].Contains("*lv"))
            {
                tmpStr[i] = tmpStr[i].Replace("*lv", string.Empty);
                if (tmpStr[i].Contains("%"))
                {
                    // The last character, expected to be the %, is cut before parsing and added
                    // back after. Type 1 scales by 1 + GetAttrPromotion and other types multiply
                    // by the level. Example: '5%*lv' at level 4 gives 5.75% for type 1 and 20%
                    // otherwise.
                    try
                    {
                        float num = MyConvert_Convert.ToSingle(tmpStr[i].Substring(0, tmpStr[i].Length - 1));
                        if (skillupContent.SkillType == 1)
                        {
                            num = num * (1 + SingletonObject<SkillManager>.GetInst().GetAttrPromotion((uint)skilllevel));
                        }
                        else
                        {
                            num = num * skilllevel;
                        }
                        // The 0.## format prints at most two decimals and drops trailing zeros, so
                        // 20.0 prints as 20 and 5.75 as 5.75.
                        tmpStr[i] = string.Format("{0:0.##}", num) + "%";
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // If parsing fails, the empty catch leaves the argument as its text with *lv
                    // already removed. Example: '12*lv' at level 3 becomes 36 for non-type-1
                    // skills, or 12 * 1.1 = 13.2 for type 1.
                    try
                    {
                        float num = MyConvert_Convert.ToSingle(tmpStr[i]);
                        if (skillupContent.SkillType == 1)
                        {
                            num = num * (1 + SingletonObject<SkillManager>.GetInst().GetAttrPromotion((uint)skilllevel));
                        }
                        else
                        {
                            num = num * skilllevel;
                        }
                        tmpStr[i] = string.Format("{0:0.##}", num);
                    }
                    catch
                    {
                    }
                }
            }
        }
        return Common.GetTextS((uint)skillupContent.Des, tmpStr);
    }

    #region 技能相关单位
    /// <summary>
    /// CostType 1 compares mana and CostType 3 compares health against the cost, and an equal
    /// amount is enough. Any other cost type returns false.
    /// </summary>
    public static bool IsMpEnough(CSkillupInfo skillInfo, CBaseNpc pNpc)
    {
        if (skillInfo.skilluploader.CostType == 1)
        {
            if (pNpc.GetMp() >= skillInfo.GetCostValue())
            {
                return true;
            }
        }
        else if (skillInfo.skilluploader.CostType == 3)
        {
            if (pNpc.GetHp() >= skillInfo.GetCostValue())
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Runs in list order and writes through SetAttr, so a later skill reads values that earlier
    /// conversions set. Unknown ids and SkillType 1 are skipped.
    /// </summary>
    public void ConvertAttr(ref stCharacterCard card, List<int> skillList)
    {
        SkillUpContent skillupinfo = null;
        foreach (var skillid in skillList)
        {
            skillupinfo = HolderManager.m_SkillUpHolder.GetStaticInfo(skillid);
            if (skillupinfo != null && skillupinfo.SkillType != 1)
            {
                if (skillupinfo.ConvertAttr.Count >= 3)
                {
                    var sourceValue = card.GetAttr((EnumAttr)skillupinfo.ConvertAttr[1]);
                    // ConvertAttr is [target, source, ratio over 10000]: source 2000 with ratio
                    // 5000 sets the target to 1000. A skill with this rule does not reach the
                    // AllSameAttr branch.
                    card.SetAttr((EnumAttr)skillupinfo.ConvertAttr[0], sourceValue * skillupinfo.ConvertAttr[2] / 10000.0);
                }
                else if (skillupinfo.AllSameAttr)
                {
                    //find max attr
                    var attr1 = card.GetAttr(EnumAttr.ATTR_STRENGTH);
                    // Strength, agility and intelligence are all set to the largest of the three.
                    // For example, 100, 300 and 200 all become 300.
                    var attr2 = card.GetAttr(EnumAttr.ATTR_AGILITY);
                    var attr3 = card.GetAttr(EnumAttr.ATTR_INTELLIGENCE);
                    var finMax = attr1 > attr2 ? attr1 : attr2;
                    finMax = finMax > attr3 ? finMax : attr3;
                    card.SetAttr(EnumAttr.ATTR_STRENGTH, finMax);
                    card.SetAttr(EnumAttr.ATTR_AGILITY, finMax);
                    card.SetAttr(EnumAttr.ATTR_INTELLIGENCE, finMax);
                }
            }
        }
    }

    /// <summary>
    /// Applies the same ConvertAttr rule to live unactive skills, reading each skill's row through
    /// GetSkillUpInfo. The AllSameAttr branch is not part of this overload.
    /// </summary>
    public void ConvertAttr(ref stCharacterCard card, List<CUnActiveSkill> skillList)
    {
        SkillUpContent skillupinfo = null;
        foreach (var skill in skillList)
        {
            skillupinfo = skill.GetSkillUpInfo().skilluploader;
            if (skillupinfo != null && skillupinfo.SkillType != 1)
            {
                if (skillupinfo.ConvertAttr.Count >= 3)
                {
                    var sourceValue = card.GetAttr((EnumAttr)skillupinfo.ConvertAttr[1]);
                    card.SetAttr((EnumAttr)skillupinfo.ConvertAttr[0], sourceValue * skillupinfo.ConvertAttr[2] / 10000.0);
                }
            }
        }
    }

    /// <summary>
    /// Six base slots plus the NewUnactiveGrid effect value from FuwenManager. Every slot limit in
    /// this class comes from this value.
    /// </summary>
    public int GetMaxBeidongNum()
    {
        int extra = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.NewUnactiveGrid);
        return 6 + extra;
    }
}
