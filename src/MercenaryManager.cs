/*
 * Manages the player's mercenaries. It prices shop refreshes, hires, evolutions and fate changes,
 * and rolls three shop offers. It creates mercenaries from static content with randomised stats,
 * applies experience, and builds a combat stat card. Every operation looks up the static
 * MercenaryContent by MercenaryID in HolderManager.m_MercenaryHolder and changes MercenaryData or
 * AvatarData owned by AvatarDataManager, checking gold or items before they are spent. Level is
 * one running counter split into circles of MaxLevel levels, so GetMaxExp, GetShowLevel,
 * EvolveMercenary, FireMercenary and IsCanFate all divide Level by MaxLevel. Methods that change
 * level call UpdateBattleMercenary so a running battle shows the new level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Reached through SingletonObject&lt;MercenaryManager&gt;.GetInst(); it declares no fields, so all
/// mercenary state it reads or writes lives in AvatarDataManager, ItemManager and the static
/// holders.
/// </summary>
public class MercenaryManager : SingletonObject<MercenaryManager>
{
    public MercenaryManager()
    {

    }

    /// <summary>
    /// Price of a paid shop refresh: a base that grows with the number of paid refreshes since the
    /// last automatic one, then two tarot adjustments, then a floor at 0.
    /// </summary>
    public int GetRefreshGold()
    {
        int Num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RefreshMercenaryNum;
        // RefreshMercenaryNum is reset to 0 by an automatic refresh and raised by 1 by each paid
        // one, so the base runs 1000, 2000, 3000… (for example Num = 2 gives 3000).
        int iGold = (Num + 1) * 1000;
        //塔罗牌影响
        double rmdRatio = SingletonObject<TarotManager>.GetInst().GetTarotAttr(iGold, eTarotEffectType.RefreshPrice, true);
        iGold += (int)rmdRatio;
        // The second tarot call is given the gold already changed by the first, so swapping the
        // two calls can change the final price.
        int intRef = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(iGold,eTarotEffectType.RefreshPrice,false);
        iGold += intRef;
        // Guarantees callers never get a negative price, whatever the two tarot adjustments
        // return; RefreshMercenary compares this value with the player's gold and deducts it.
        if (iGold < 0)
        {
            iGold = 0;
        }
        return iGold;
    }
    //最大星级利用符文影响
    public int GetMaxStar()
    {
        // The base cap of 12 plus any rune bonus; EvolveMercenary refuses to evolve once the
        // zero-based circle index reaches this value.
        int star = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MercenaryMaxStar);
       
        return 12 + star;
    }

    //雇佣花费 [副将属性和品阶]
    public int GetEmployPrice(MercenaryData data)
    {
        // Null data or an unknown MercenaryID is priced at 0.
        if (data == null)
        {
            return 0;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return 0;
        }
        // Each ratio compares the instance's growth rate (index 1 of the content arrays) with the
        // content's base rate; CreateMercenary draws rates at 0.8–1.2 times the base, so each
        // ratio and their average normally fall in that band.
        double hpRatio = data.HpRate / content.Hp[1];
        double attackRatio = data.AttackRate / content.Attack[1];
        double deffenceRatio = data.DefenceRate / content.Defence[1];
        double ratio = (hpRatio + attackRatio + deffenceRatio) / 3;
        // Below-average rolls all share the minimum factor 1, while an average of 1 or more is
        // raised to (ratio + 0.1)^10: 1.0 gives about 2.59 and 1.2 gives 1.3^10 ≈ 13.79, so
        // well-rolled mercenaries cost far more.
        if (ratio < 1)
        {
            ratio = 1;
        }
        else
        {
            ratio = Mathf.Pow((float)ratio + 0.1f, 10);
        }
        int gold = 0;
        // Base price by quality tier; a quality with no case here (for example 0 or 8) leaves gold
        // at 0, so the price is 0 before the tarot adjustments.
        switch (content.Quality)
        {
            case 1:
                {
                    gold = 500;
                    break;
                }
            case 2:
                {
                    gold = 2000;
                    break;
                }
            case 3:
                {
                    gold = 5000;
                    break;
                }
            case 4:
                {
                    gold = 10000;
                    break;
                }
            case 5:
                {
                    gold = 20000;
                    break;
                }
            case 6:
                {
                    gold = 300000;
                    break;
                }
			case 7:
			{
				gold = 5000000;
				break;
			}
        }
        // Worked example: quality 3 (5000) with average ratio 1.0 gives 5000 × (1 + 2.594) ≈
        // 17968; any average below 1 gives 5000 × 2 = 10000.
        gold = (int)((double)gold * (1 + ratio));
        //塔罗牌影响
        double rmdRatio = SingletonObject<TarotManager>.GetInst().GetTarotAttr(gold, eTarotEffectType.SoldierPrice, true);
        gold += (int)rmdRatio;
        int intRef = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(gold, eTarotEffectType.SoldierPrice, false);
        gold += intRef;
        if (gold < 0)
        {
            gold = 0;
        }
        return gold;
    }
	
	//进阶花费[等级]
	public int GetEvolvePrice(MercenaryData data, int maxLevel)
	{
		// Num is the zero-based circle the mercenary is in, so maxLevel must be nonzero; the cost
		// is (Num + 1)^2 × 100000, e.g. MaxLevel 10 and Level 20 give Num 1 and 400000.
		// EvolveMercenary checks this amount against gold and deducts it as gold.
		int Num = (data.Level - 1) / maxLevel;
		int gem = (int)(Mathf.Pow((float)(Num + 1), 2) * 100000);
		
		return gem;
	}
    

    //刷新雇佣兵
    public bool RefreshMercenary(bool bAuto)
    {
        // Rebuilds the three shop offers. An automatic refresh is free and resets the paid-refresh
        // counter; a manual one returns false without changing anything when gold is short,
        // otherwise it charges GetRefreshGold and raises the counter so the next refresh costs
        // 1000 more.
        AvatarData kAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        
        if (bAuto)
        {
            kAvatarData.RefreshMercenaryNum = 0;
        }
        else
        {
            int iGold = GetRefreshGold();
            if (iGold > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                return false;
            }
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-iGold, false, false);
            int Num = kAvatarData.RefreshMercenaryNum;
            Num++;
            kAvatarData.RefreshMercenaryNum = Num;
        }

        // The legend rune enables the quality-7 tier in the roll and admits content with ShopType
        // 2 into the candidate lists.
        bool isLegend = (SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MercenaryShopLegend) != 0);

		// Old offers are dropped before any new ones are rolled; if every slot is later skipped,
		// the shop ends up empty.
		kAvatarData.ClearMercenaryShop();

        List<int> idList = new List<int>();
        Dictionary<int, MercenaryContent> dict = HolderManager.m_MercenaryHolder.GetDict();

        // Luck divides each roll, pushing it toward the rarer low thresholds; it is cast to float
        // first so Luck 250 gives 0.25 rather than 0. With Luck 1000 the divisor is 2, so a raw
        // roll of 3000 becomes 1500 and lands in quality 3 instead of 2.
        int Luck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
        float extraRatio = (float)Luck / 1000;

        // Exactly three slots are rolled, and the slot index i becomes the offer's Pos, so shop
        // offers sit at positions 0–2.
        for (int i = 0; i < 3; ++ i)
        {
            float value = UnityEngine.Random.Range(0, 10000) / (1 + extraRatio);

            byte qualityType = 0;
            // Raw rolls are integers 0–9999. With no luck, quality 7 needs a roll of 0 and the
            // rune, quality 6 takes 0–10 (11 rolls, 10 when the rune claims 0), 5 takes 11–100, 4
            // takes 101–500, 3 takes 501–2000, 2 takes 2001–4000 and 1 takes the remaining 5999.
            if (isLegend && value < 1)
            {
                //传奇
                qualityType = 7;
            }
            else if (value <= 10)
            {
                //史诗
                qualityType = 6;
            }
            else if (value <= 100)
            {
                //神话
                qualityType = 5;
            }
            else if (value <= 500)
            {
                //OC
                qualityType = 4;
            }
            else if (value <= 2000)
            {
                //蓝
                qualityType = 3;
            }
            else if (value <= 4000)
            {
                //绿
                qualityType = 2;
            }
            else
            {
                //白
                qualityType = 1;
            }

            // The list is reused for each slot, so it must be cleared before collecting that
            // slot's candidates of the rolled quality.
            idList.Clear();
            foreach (KeyValuePair<int, MercenaryContent> data in dict)
            {
                if (data.Value.Quality == qualityType)
                {
                    if (data.Value.ShopType == 0 || (isLegend && data.Value.ShopType == 2))
                    {
                        idList.Add(data.Key);
                    }
                }
            }
            
            // When no content matches the rolled tier, that slot is skipped, so the shop can hold
            // fewer than three offers.
            if (idList.Count <= 0)
            {
                continue;
            }
            // Uniform pick among the candidates; the integer Random.Range excludes its upper
            // bound, so every index is valid.
            int ran = UnityEngine.Random.Range(0, idList.Count);
            int mercenaryID = idList[ran];

            // special is left false here, so every shop offer gets independently randomised stats
            // and skills.
            MercenaryData kData = CreateMercenary(mercenaryID, i);

            // Offers are added inside the loop and the shop is saved once after all three slots
            // are rolled.
            kAvatarData.AddMercenaryShop(kData, false);
        }

        kAvatarData.SaveMercenaryShop();

        // Only an automatic refresh restarts the shop timer, passing 10800; a paid refresh leaves
        // the timer running.
        if (bAuto)
        {
            SingletonObject<CTimerManager>.GetInst().SetMercenaryShopLeftTime(10800);
        }

        return true;
    }

    //获取属性对应图片
    public string GetRateSprite(double value, double maxValue)
    {
        // Grades value/maxValue: at least 1.18 is "ss", above 1.10 is "s", at least 1 is "a", at
        // least 0.90 is "b", otherwise "c". A ratio of exactly 1.10 falls to "a", and 1.15 gives
        // "s".
        if (value / maxValue >= 1.18f)
        {
            return "ss";
        }
        else if (value / maxValue > 1.10f)
        {
            return "s";
        }
        else if (value / maxValue >= 1f)
        {
            return "a";
        }
        else if (value / maxValue >= 0.90f)
        {
            return "b";
        }
        else
        {
            return "c";
        }
    }


    //召唤特殊的副将
    public void SpecialMercenary(int mercenaryID, List<int> skillList)
    {
        // Grants a mercenary outside the shop with every stat and rate fixed at 1.2 times the
        // content value, the top of CreateMercenary's random range, and skills chosen by the
        // caller, then adds it straight to the roster without charging anything.
        MercenaryData kData = new MercenaryData(AvatarDataManager.GetGameDataString(
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Mercenary));

        kData.Level = 1;
        List<MercenaryData> old = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        List<byte> posList = new List<byte>();

        foreach (MercenaryData data in old)
        {
            posList.Add(data.Pos);
        }
        // Takes the lowest index from 0 to 9 that no owned mercenary already uses.
        for (byte i = 0; i < 10; ++i)
        {
            if (!posList.Contains(i))
            {
                kData.Pos = i;
                break;
            }
        }
        kData.MercenaryID = mercenaryID;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
        if (content != null)
        {
            float hpRandom = 1.2f;
            kData.MaxHp = (int)(content.Hp[0] * hpRandom);
            float attackRandom = 1.2f;
            kData.Attack = (int)(content.Attack[0] * attackRandom);
            float defenceRandom = 1.2f;
            kData.Defence = (int)(content.Defence[0] * defenceRandom);
            float hpRate = 1.2f;
            kData.HpRate = content.Hp[1] * hpRate;
            float attackRate = 1.2f;
            kData.AttackRate = content.Attack[1] * attackRate;
            float defenceRate = 1.2f;
            kData.DefenceRate = content.Defence[1] * defenceRate;


            // Copies skills in order up to the smaller of SkillNum and skillList.Count; extra
            // entries in skillList are ignored.
            for (int i = 0, count = content.SkillNum; i < count; ++i )
            {
                if (i >= skillList.Count)
                {
                    break;
                }
                kData.AddUnActiveSkill(skillList[i], false);
            }
            // The skill save is tied to SkillNum, so it also runs when skillList is empty and
            // nothing was added.
            if (content.SkillNum > 0)
            {
                kData.SaveUnActiveSkill();
            }
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddMercenary(kData);
    }

    //创建副将
    public MercenaryData CreateMercenary(int mercenaryID, int pos, bool special = false)
    {
        // Builds a level-1 mercenary without adding it anywhere; callers place it in the shop or
        // roster. Index 0 of each content array is the starting value and index 1 is the per-level
        // growth rate used later by AddMercenaryExp.
        MercenaryData kData = new MercenaryData(AvatarDataManager.GetGameDataString(
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Mercenary));

        kData.Level = 1;
        kData.Pos = (byte)pos;
        kData.MercenaryID = mercenaryID;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
        if (content != null)
        {
            // Each of the six values gets its own draw in 0.8–1.2 (special forces 1). Starting
            // stats are truncated to int while rates keep the fraction: Hp {100, 10} with draws
            // 0.93 and 1.05 gives MaxHp 93 and HpRate 10.5.
            float hpRandom = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.MaxHp = (int)(content.Hp[0] * hpRandom);
            float attackRandom = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.Attack = (int)(content.Attack[0] * attackRandom);
            float defenceRandom = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.Defence = (int)(content.Defence[0] * defenceRandom);
            float hpRate = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.HpRate = content.Hp[1] * hpRate;
            float attackRate = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.AttackRate = content.Attack[1] * attackRate;
            float defenceRate = (special) ? 1f : UnityEngine.Random.Range(0.8f, 1.2f);
            kData.DefenceRate = content.Defence[1] * defenceRate;


            for (int i = 0, count = content.SkillNum; i < count; ++i )
            {
                // Skills are drawn with replacement, so duplicates are possible; UnActiveSkillList
                // must be non-empty whenever SkillNum is above 0, otherwise the indexing throws.
                int ran = UnityEngine.Random.Range(0, content.UnActiveSkillList.Count);
                kData.AddUnActiveSkill(content.UnActiveSkillList[ran], false);
            }
            if (content.SkillNum > 0)
            {
                kData.SaveUnActiveSkill();
            }
        }

        return kData;
    }

    //雇佣副将
    public bool EmployMercenary(MercenaryData data, bool fromShop = true)
    {
        // Hires a shop offer, or with fromShop false adds a mercenary for free without touching
        // the shop. It returns false on null data, a full roster of 10, or too little gold, and
        // makes no change in those cases.
        if (data == null)
        {
            return false;
        }
        //检查有没有位置加
        List<MercenaryData> old = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        if (old.Count >= 10)
        {
            return false;
        }

        int gold = 0;
        // The price is only computed and compared here; the deduction happens below, after a
        // position has been assigned.
        if (fromShop)
        {
            gold = GetEmployPrice(data);
            if (gold > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                return false;
            }
        }


        //随机一个空位置 给副将
        List<byte> posList = new List<byte>();
        // Despite the comment above, this takes the lowest index from 0 to 9 not used by an owned
        // mercenary, not a random one, and overwrites the offer's shop slot position.
        foreach (MercenaryData kData in old)
        {
            posList.Add(kData.Pos);
        }
        for (byte i = 0; i < 10; ++i)
        {
            if (!posList.Contains(i))
            {
                data.Pos = i;
                break;
            }
        }


        // Gold is deducted and the offer removed from the shop only for shop hires; both happen
        // before the mercenary joins the roster.
        if (fromShop)
        {
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-gold, true, false);          
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveMercenaryShop(data);
        }
        
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddMercenary(data);

        return true;
    }

    //计算升级经验
    public int GetMaxExp(int level, int maxLevel)
    {
        // Splits Level into a one-based circle and a one-based level inside it. Exp needed is
        // level² × 50 × circle², computed in long and capped at 2,000,000,000 so the int cast
        // cannot overflow. With maxLevel 10, level 15 is circle 2, inner level 5, giving 25 × 50 ×
        // 4 = 5000.
        int circle = (level - 1) / maxLevel + 1;//转数>=1
        int circleEx = circle * circle;

        int _level = (level - 1) % maxLevel + 1; //1-maxLevel
        long m_level = (long)_level * _level * 50 * circleEx;

        if (m_level >= 2000000000L)
        {
            m_level = 2000000000L;
        }

        return (int)m_level;        
    }

    //增加经验
    public void AddMercenaryExp(MercenaryData data, int exp)
    {
        // Adds exp, levels up as far as it reaches, and grows stats once per level gained. It
        // stops at the last level of the current circle, leaving further progress to
        // EvolveMercenary.
        int CurrGoalLevel = data.Level;//副将当前转数
        int oldLevel = CurrGoalLevel;//副将当前转数保存本地变量
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return;
        }
        // At the circle's last level with a full bar, all exp is discarded until the mercenary is
        // evolved.
        if (CurrGoalLevel % content.MaxLevel == 0 && IsExpMax(data, content.MaxLevel))
        {
            return;
        }

        // Held as long so a large gain added to the stored exp cannot overflow before the level
        // loop uses it up.
        long CurrGotExp = data.Exp;//副将当前经验获得值
        CurrGotExp += exp;
        int StageExp = GetMaxExp(CurrGoalLevel, content.MaxLevel);//副将当前转数要达到下一转数所需要经验
        //=============升级
        while (CurrGotExp >= StageExp)
        {
            CurrGotExp -= StageExp;//获得经验-当前转数所需经验
            CurrGoalLevel++;//达到当前转数，目标+1
            StageExp = GetMaxExp(CurrGoalLevel, content.MaxLevel);//获取下一转
        }
        //=============升转
        //判断升级,一下升多级
        if ((CurrGoalLevel / content.MaxLevel) != (oldLevel / content.MaxLevel))
        {
            //直接升满级   
            CurrGoalLevel = (oldLevel / content.MaxLevel + 1) * content.MaxLevel;
            CurrGotExp = GetMaxExp(CurrGoalLevel, content.MaxLevel);
        }

        double hpRate = data.HpRate;
        double attackRate = data.AttackRate;
        double defenceRate = data.DefenceRate;

        double hp = 0;
        double attack = 0;
        double defence = 0;

        //增加属性
        for (int i = 0, count = CurrGoalLevel - oldLevel; i < count; ++i)
        {
            float hpRandom = UnityEngine.Random.Range(0.8f, 1.2f);
            hp += hpRate * hpRandom;
            float attackRandom = UnityEngine.Random.Range(0.8f, 1.2f);
            attack += attackRate * attackRandom;
            float defenceRandom = UnityEngine.Random.Range(0.8f, 1.2f);
            defence += defenceRate * defenceRandom;
        }
        // All three stats are written together, guarded by hp; with no level gained the sums stay
        // 0 and nothing is written.
        if (hp > 0)
        {
            data.MaxHp = (int)(data.MaxHp + hp);
            data.Attack = (int)(data.Attack + attack);
            data.Defence = (int)(data.Defence + defence);
        }
        bool bShowLevelUP = false;
        if (CurrGoalLevel != oldLevel)
        {
            bShowLevelUP = true;
        }
        data.Level = CurrGoalLevel;
        // The leftover exp is below the next threshold, which is capped at 2,000,000,000, so the
        // int cast keeps it.
        data.Exp = (int)CurrGotExp;

        // The battle display is refreshed only when the level actually changed.
        if (bShowLevelUP)
        {
            UpdateBattleMercenary();
        }
    }

    //显示等级
    public int GetShowLevel(MercenaryData data)
    {
        if (data == null)
        {
            return 0;
        }
        int level = data.Level;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return 0;
        }
        if (content.MaxLevel == 0)
        {
            return 0;
        }
        // Converts the running Level to the level inside its circle, 1..MaxLevel: with MaxLevel
        // 10, Level 20 gives 0 which is shown as 10, and Level 21 shows as 1. The MaxLevel 0 check
        // above prevents a division by zero.
        level %= content.MaxLevel;
        if (level <= 0)
        {
            level = content.MaxLevel;
        }
        return level;
    }

    //检查经验是否满级
    public bool IsExpMax(MercenaryData data, int maxLevel)
    {
        // True when the stored exp has reached the threshold of the current level. AddMercenaryExp
        // levels up as soon as a threshold is met, so this normally becomes true only after its
        // clamp at a circle's last level.
        int goal = GetMaxExp(data.Level, maxLevel);
        if (data.Exp >= goal)
        {
            return true;
        }

        return false;
    }

    //进阶副将
    public int EvolveMercenary(MercenaryData data)
    {
        // Return codes: 0 success, -1 null data or content, -2 not at the circle's last level with
        // a full bar, -5 star cap reached, -4 not enough gold, -3 not enough items. Gold is
        // checked before items, and nothing is spent unless every check passes.
        if (data == null)
        {
            return -1;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -1;
        }

		if (data.Level % content.MaxLevel != 0 || !IsExpMax(data, content.MaxLevel))
		{
			//没满
			return -2;
		}
        // The zero-based circle index is compared with GetMaxStar: with MaxLevel 10 and no rune,
        // Level 130 gives 129/10 = 12 ≥ 12, so it returns -5, while Level 120 gives 11 and may
        // evolve.
        if ((data.Level - 1) / content.MaxLevel >= GetMaxStar())
        {
            return -5;
        }
		
		int num = GetEvolvePrice(data, content.MaxLevel);
		
		if (num > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
		{
			return -4;
		}

        // Cost[0] is the item ID and Cost[1] the count per evolution; FireMercenary refunds the
        // same count for each completed circle.
        int itemID = content.Cost[0];
        int itemNum = content.Cost[1];
		
		int currItemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(itemID);
		if (currItemNum < itemNum)
		{
			return -3;
		}

        SingletonObject<ItemManager>.GetInst().CostItem(itemID, itemNum, true);
		SingletonObject<AvatarDataManager>.GetInst().AddGold(-num, true, false);

		// Level moves onto the first level of the next circle, which GetShowLevel shows as 1, and
		// exp restarts at 0.
		data.Level += 1;
		data.Exp = 0;

        // The battle refresh runs before the 1.2× stat increase below is written.
        UpdateBattleMercenary();
        
        //改变雇佣兵属性
        data.MaxHp = (int)(data.MaxHp * 1.2f);
        data.Attack = (int)(data.Attack * 1.2f);
        data.Defence = (int)(data.Defence * 1.2f);

        return 0;
    }

    //更新战斗中的雇佣兵
    private void UpdateBattleMercenary()
    {
        // Acts only while the game is in the Battle state and the battle scene has a mercenary,
        // refreshing its level and the level shown in the battle UI.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Mercenary m = SingletonObject<BattleScene>.GetInst().GetMercenary();
            if (m != null)
            {
                //刷新雇佣兵
                m.UpdateLevel();

                //刷新战斗界面雇佣兵等级显示
                int nLevel = GetShowLevel(m.MyMercenaryData);
                SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryLevel(nLevel);
            }
        }
    }

    //裁定副将
    public bool FireMercenary(MercenaryData data)
    {
        // Removes a mercenary and refunds evolution items; it returns false without change for
        // null data or unknown content.
        if (data == null)
        {
            return false;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return false;
        }

        int t = 0;
        int itemNum = 0;
        int itemID = content.Cost[0];
        int per = content.Cost[1];

        int Num = data.Level;
        t = Num;

        // Refunds Cost[1] items for each completed circle, counted as (Level - 1) / MaxLevel: with
        // MaxLevel 10, Level 25 and Cost[1] 5 this gives 2 × 5 = 10 items. A mercenary still in
        // its first circle gets nothing, and no gold is refunded.
        if (t > content.MaxLevel)
        {
            int extraNum = ((t - 1) / content.MaxLevel) * per;
            itemNum += extraNum;
            SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemNum);
        }

        //检查上阵情况
        if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = 255;
        }

        //开除副将
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveMercenary(data);

        return true;
    }
    

    //刷新经脉
    public int RefreshSkill(MercenaryData data)
    {
        // Return codes: 0 success, -1 no reroll item, -2 null data or unknown content. Because the
        // item is checked before the content lookup, content missing with no item returns -1.
        if (data == null)
        {
            return -2;
        }
        if (SingletonObject<ItemManager>.GetInst().GetItemNum(49000018) <= 0)
        {
            return -1;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -2;
        }

        // All current skills are replaced by SkillNum fresh draws with replacement, the same way
        // CreateMercenary draws them, and one item is consumed only after the new list is saved.
        data.ClearUnActiveSkill();

        for (int i = 0, count = content.SkillNum; i < count; ++i )
        {
            int ran = UnityEngine.Random.Range(0, content.UnActiveSkillList.Count);
            data.AddUnActiveSkill(content.UnActiveSkillList[ran], false);
        }

        data.SaveUnActiveSkill();

        SingletonObject<ItemManager>.GetInst().CostItem(49000018, 1, true);

        return 0;
    }

    //获取副将卡牌属性
    public stCharacterCard GetCard(MercenaryData data, byte viewType)
    {
        // Builds the mercenary's combat stats: base stats from the data plus bonuses collected in
        // TechDict. Null data or unknown content returns a card with no attributes set.
        stCharacterCard card = new stCharacterCard();
        if (data == null)
        {
            return card;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return card;
        }

        double oHp = data.MaxHp;
        double oAttack = data.Attack;
        double oDefence = data.Defence;

        List<int> skillList = data.UnActiveSkill();
        SkillManager skMgr = SingletonObject<SkillManager>.GetInst();

        Dictionary<int, double> TechDict = new Dictionary<int, double>();

        // TechDict gathers tech attributes from every bonus source; the racial skill counts at
        // multiplier 1.
        skMgr.InsertSkillTechAttr(ref TechDict, content.PhyleSkill, 1);

        Dictionary<int, int> upDic = data.UnActiveUpDict;
        for (int i = 0, count = skillList.Count; i < count; ++i )
        {
            // An upgraded skill counts 2^upgrades times, so 3 upgrades give 8 and the maximum of 7
            // gives 128.
            if (upDic.ContainsKey(skillList[i]))
            {
                skMgr.InsertSkillTechAttr(ref TechDict, skillList[i], (int)Mathf.Pow(2, (float)upDic[skillList[i]]));
            }
            else
            {
                skMgr.InsertSkillTechAttr(ref TechDict, skillList[i], 1);
            }
        }


        // viewType 0 uses only the mercenary's own skills; any other value also adds bonuses from
        // the owning player's jewels, equipment, suits, tattoos, skills and relics.
        if (viewType != 0)
        {
            //玉髓宝石技能           
            List<int> jewelSkillList = skMgr.JewelSkillUpList;
            foreach (int id in jewelSkillList)
            {
                SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(id);
                if (upContent != null && upContent.SummonSkillID != 0)
                {
                    skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID, 1);
                }
            }

            //自身装备的特技装备()
            List<int> equipSkillList = SingletonObject<ItemManager>.GetInst().EquipSpecialSkillList();
            for (int i = 0; i < equipSkillList.Count; ++i)
            {
                skMgr.InsertSkillTechAttr(ref TechDict, equipSkillList[i], 1);
            }

            //CD 套装
            List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
            List<int> equipIDList = new List<int>();
            foreach (ItemData equipData in equipDataList)
            {
                int id = equipData.ItemID;
                equipIDList.Add(id);
            }
            // Matches equipped item IDs against each suit's list; equipment present more than once
            // is counted once per suit entry, not per copy.
            int Num = SingletonObject<ItemManager>.GetInst().EquipSuitReduce();
            Dictionary<int, SuitContent> suitDict = HolderManager.m_SuitHolder.GetDict();
            foreach (KeyValuePair<int, SuitContent> pair in suitDict)
            {
                int stSuit = 0;
                for (int i = 0, count = pair.Value.EquipList.Count; i < count; ++i )
                {
                    if (equipIDList.Contains(pair.Value.EquipList[i]))
                    {
                        stSuit++;
                    }
                }

                // The suit threshold is lowered by EquipSuitReduce but never below 2: NeedNum 4
                // with a reduction of 1 needs 3 pieces, and with a reduction of 5 it needs 2.
                int suitNeedCount = pair.Value.NeedNum;
                suitNeedCount -= Num;
                if (suitNeedCount < 2)
                {
                    suitNeedCount = 2;
                }
                
                if (stSuit >= suitNeedCount)
                {
                    for (int i = 0, count = pair.Value.SuitSpecialList.Count; i < count; ++i)
                    {
                        EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(
                            pair.Value.SuitSpecialList[i]);
                        if (specialContent != null)
                        {
                            for (int j = 0; j < specialContent.SpecialType.Count; ++j )
                            {
                                // Of a suit's special effects, only Skillup entries that point to
                                // a summon skill add to the mercenary; the first argument is the
                                // SkillUp ID.
                                if (specialContent.SpecialType[j] == (int)eEquipSpecialType.Skillup)
                                {                                
                                    SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(specialContent.SpecialArgs[j].list[0]);
                            
                                    if (upContent != null && upContent.SummonSkillID != 0)
                                    {
                                        //召唤技能，加上技能等级
                                        skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID, 1);
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            //AP 文身
            List<ItemData> WenshenDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData;
            if (WenshenDataList.Count > 0)
            {
                int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
                Dictionary<int, WenshenExpContent> wenshenDict = HolderManager.m_WenshenExpHolder.GetDict();
                int curTimes = 0;
                double lev2 = 0;
                double lev3 = 0;
                double lev4 = 0;
                double lev5 = 0;
                // curTimes is the Attr of the WenshenExp entry matching the player's tattoo level,
                // or 0 when none matches.
                foreach (KeyValuePair<int, WenshenExpContent> pair in wenshenDict)
                {
                    if (pair.Value.Level == level)
                    {
                        curTimes = pair.Value.Attr;
                        break;
                    }
                }
                Dictionary<int, List<OtherWenshenAttr>> needAddDict = new Dictionary<int, List<OtherWenshenAttr>>();
                // The arguments are computed from tier 5 down to 2, each call getting the previous
                // result, so this order must be kept.
                lev5 = skMgr.CountWenshenArg(ref needAddDict, WenshenDataList, 5, curTimes, 0);
                lev4 = skMgr.CountWenshenArg(ref needAddDict, WenshenDataList, 4, curTimes, lev5);
                lev3 = skMgr.CountWenshenArg(ref needAddDict, WenshenDataList, 3, curTimes, lev4);
                lev2 = skMgr.CountWenshenArg(ref needAddDict, WenshenDataList, 2, curTimes, lev3);

                foreach (ItemData itemData in WenshenDataList)
                {
                    double parm = 0;
                    ItemContent conetent = HolderManager.m_ItemHolder.GetStaticInfo(itemData.ItemID);

                    if (conetent != null)
                    {
                        // An item of Level n uses the argument computed for tier n + 1; levels
                        // outside 1–4 get no boost.
                        if (conetent.Level == 1)
                        {
                            parm = lev2;
                        }
                        else if (conetent.Level == 2)
                        {
                            parm = lev3;
                        }
                        else if (conetent.Level == 3)
                        {
                            parm = lev4;
                        }
                        else if (conetent.Level == 4)
                        {
                            parm = lev5;
                        }
                    }

                    for (int i = 0; i < itemData.ItemAttrCount; ++i )
                    {
                        ItemAttr attr = itemData.GetItemAttr(i);

                        // Each tattoo attribute is boosted twice: Value 100 with parm 0.5 and
                        // curTimes 2000 gives 100 × 1.5 × 1.2 = 180.
                        double value = (attr.Value * (1 + parm)) * (1f + curTimes / 10000f);
                        switch ((eWenshenAttrType)attr.Key)
                        {
                            case eWenshenAttrType.WENSHEN_SUMMON_ATTACK:
                                {
                                    skMgr.InsertWenshenTechAttr(ref TechDict, eTechAttr.TECH_ATTR_ATTACK_PERCENT, value);
                                    break;
                                }
                            case eWenshenAttrType.WENSHEN_SUMMON_DEFENCE:
                                {
                                    skMgr.InsertWenshenTechAttr(ref TechDict, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, value);
                                    break;
                                }
                            case eWenshenAttrType.WENSHEN_SUMMON_HP:
                                {
                                    skMgr.InsertWenshenTechAttr(ref TechDict, eTechAttr.TECH_ATTR_MAXHP_PERCENT, value);
                                    break;
                                }
                            case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE:
                                {
                                    skMgr.InsertWenshenTechAttr(ref TechDict, eTechAttr.TECH_ATTR_FIX_DAMAGE, value);
                                    break;
                                }
                            case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE_REDUCE:
                                {
                                    skMgr.InsertWenshenTechAttr(ref TechDict, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, value);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }
            //主堂技能
            List<SkillData> myskills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
            for (int i = 0, count = myskills.Count; i < count; ++i)
            {
                SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(myskills[i].SkillUpID);
                if (upContent != null && upContent.SummonSkillID != 0)
                {
                    //召唤技能，加上技能等级
                    skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID,
                        SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel(myskills[i].Level));
                }
            }

            //神器祝福
            int reliceExtra = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
            // Relic bonuses apply only when the God Road Relice argument is nonzero; each of the
            // three colour levels is looked up on its own and skipped if it has no entry.
            if (reliceExtra != 0)
            {
                int red = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
                int green = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
                int yellow = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;

                ReliceTechContent redrc = HolderManager.m_ReliceTechHolder.GetStaticInfo(red);

                if (redrc != null)
                {
                    SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(
                        redrc.nSkillupID);

                    if (upContent != null && upContent.SummonSkillID != 0)
                    {
                        //召唤技能，加上技能等级
                        skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID, 1);
                    }
                }
                
                ReliceTechContent greenrc = HolderManager.m_ReliceTechHolder.GetStaticInfo(green);

                if (greenrc != null)
                {
                    SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(
                        greenrc.nSkillupID);

                    if (upContent != null && upContent.SummonSkillID != 0)
                    {
                        //召唤技能，加上技能等级
                        skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID, 1);
                    }
                }
                
                ReliceTechContent yellowrc = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellow);
                if (yellowrc != null)
                {
                    SkillUpContent upContent = HolderManager.m_SkillUpHolder.GetStaticInfo(
                        yellowrc.nSkillupID);

                    if (upContent != null && upContent.SummonSkillID != 0)
                    {
                        //召唤技能，加上技能等级
                        skMgr.InsertSkillTechAttr(ref TechDict, upContent.SummonSkillID, 1);
                    }
                }
            }
        }


        //设置默认最大值
        card.SetAttr(EnumAttr.ATTR_MAX_DODGE, 1);//最大闪避几率
        card.SetAttr(EnumAttr.ATTR_MAX_BINGO, 1);//最大暴击几率
        card.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE, 1);//最大减伤
        card.SetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD, 10);//最大吸血  10
        card.SetAttr(EnumAttr.ATTR_MAX_CD_REDUCE, 1);//最大技能CD降低比  
        card.SetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED, 10);//最大移速    10
        card.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK, 10);

        card.SetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED, 10);

        
        //加上神器 召唤属性
        int Extra = SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.ExtraSummonAttr);

        stCharacterCard mycard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;

        double extraAttack = 0;
        double extraDefence = 0;
        double extraMaxHp = 0;
        // The relic summon bonus passes a share of the player's own stats in units of 1/10000:
        // Extra 1000 with player attack 5000 adds 500 attack.
        if (Extra != 0)
        {
            double val = mycard.GetAttr(EnumAttr.ATTR_ATTACK);
            extraAttack = (val * Extra) / 10000f;
            double val2 = mycard.GetAttr(EnumAttr.ATTR_DEFENSE);
            extraDefence = (val2 * Extra) / 10000f;
            double val3 = mycard.GetAttr(EnumAttr.ATTR_MAXHP);
            extraMaxHp = (val3 * Extra) / 10000f;

        }

        
        // Attack is built in stages: flat bonus, then the relic share, then a percent bonus
        // computed on that sum, then a final-percent multiplier on the total. Defence follows the
        // same steps; HP has no final-percent step.
        oAttack += skMgr.AddtechAttr(oAttack, TechDict,  eTechAttr.TECH_ATTR_ATTACK_VALUE);
        oAttack += extraAttack;
        double oAttackPer = skMgr.AddtechAttr(oAttack, TechDict, eTechAttr.TECH_ATTR_ATTACK_PERCENT, true);
        double endAttack = oAttack + oAttackPer;
        endAttack *= 1f + skMgr.AddtechAttr(endAttack, TechDict, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, true, true);
        card.SetAttr(EnumAttr.ATTR_ATTACK, endAttack);

        oDefence += skMgr.AddtechAttr(oDefence, TechDict, eTechAttr.TECH_ATTR_DEFENCE_VALUE);
        oDefence += extraDefence;
        double oDefencePer = skMgr.AddtechAttr(oDefence, TechDict, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, true);
        double endDefence = oDefence + oDefencePer;
        endDefence *= (1f + skMgr.AddtechAttr(endDefence, TechDict, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, true, true));
        card.SetAttr(EnumAttr.ATTR_DEFENSE, endDefence);
        
        oHp += skMgr.AddtechAttr(oHp, TechDict, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        oHp +=extraMaxHp;
        double oHpPer = skMgr.AddtechAttr(oHp, TechDict, eTechAttr.TECH_ATTR_MAXHP_PERCENT, true);
        card.SetAttr(EnumAttr.ATTR_MAXHP, oHp + oHpPer);
        
        
        
        // Crit starts at 5% chance and 50% extra damage before skill bonuses are added.
        double critRate = 0.05;
        double critHurt = 0.5;
        double dodgeRate = 0;
        double hitRate = 0;

       // 系统设定的影响比例
        critRate += skMgr.AddtechAttr(critRate, TechDict, eTechAttr.TECH_ATTR_BINGO_PERCENT, true, true);
        critHurt += skMgr.AddtechAttr(critHurt, TechDict, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, true, true);
        dodgeRate += skMgr.AddtechAttr(dodgeRate, TechDict, eTechAttr.TECH_ATTR_DODGE_PERCENT, true, true);
        hitRate += skMgr.AddtechAttr(hitRate, TechDict, eTechAttr.TECH_ATTR_HITRATE_PERCENT, true, true);
        
        card.SetAttr(EnumAttr.ATTR_CRITRATE, critRate);
        card.SetAttr(EnumAttr.ATTR_CRITHURT, critHurt);
        // Dodge is capped at 90% here, unlike the other rates, which are stored uncapped.
        if (dodgeRate > 0.9f)
        {
            dodgeRate = 0.9f;
        }

        card.SetAttr(EnumAttr.ATTR_DODGERATE, dodgeRate);

        double speed = 1;
        double attack = 1;
        //加成技能
        speed += skMgr.AddtechAttr(speed, TechDict, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, true, true);
        attack += skMgr.AddtechAttr(attack, TechDict, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, true, true);

        card.SetAttr(EnumAttr.ATTR_SPEED, speed);
        card.SetAttr(EnumAttr.ATTR_ATTACKSPEED, attack);

        double hpSecondValue = 0;
        hpSecondValue += skMgr.AddtechAttr(hpSecondValue, TechDict, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        // HP regeneration combines a flat value and a percentage of HP after flat and relic
        // bonuses but before the HP percent bonus.
        hpSecondValue += skMgr.AddtechAttr(oHp, TechDict, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, true);
        card.SetAttr(EnumAttr.ATTR_HPRECOVER_VALUE, hpSecondValue);

        double HurtReduce = 0;
        double HurtAdd = 0;
        double damageBack = 0;
        HurtReduce += skMgr.AddtechAttr(HurtReduce, TechDict, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, true, true);
        HurtAdd += skMgr.AddtechAttr(HurtAdd, TechDict, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, true, true);
        damageBack += skMgr.AddtechAttr(damageBack, TechDict, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, true, true);

        // Damage bonus is scaled by its final multiplier, so with no base damage bonus the final
        // multiplier has no effect.
        double endHurtAdd = HurtAdd * (1f + skMgr.AddtechAttr(HurtAdd, TechDict, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, true, true));


        card.SetAttr(EnumAttr.ATTR_HURTREDUCE, HurtReduce);
        card.SetAttr(EnumAttr.ATTR_HURTADD, endHurtAdd);
        card.SetAttr(EnumAttr.ATTR_DAMAGERETURN, damageBack);


        double SuckBlood = 0;
        SuckBlood += skMgr.AddtechAttr(SuckBlood, TechDict, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, true, true);
        card.SetAttr(EnumAttr.ATTR_SUCKBLOOD, SuckBlood);


        double GetExp = 0;
        GetExp += skMgr.AddtechAttr(GetExp, TechDict, eTechAttr.TECH_ATTR_GETEXP, true, true);
        card.SetAttr(EnumAttr.ATTR_GETEXP, GetExp);


        double armorT = 0;
        armorT += skMgr.AddtechAttr(armorT, TechDict, eTechAttr.TECH_ATTR_ARMOR_THROUGH_PERCENT, true, true);
        card.SetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT, armorT);
        //固定数值伤害
        double fixDamage = 0;
        fixDamage += skMgr.AddtechAttr(GetExp, TechDict, eTechAttr.TECH_ATTR_FIX_DAMAGE, true, true);
        card.SetAttr(EnumAttr.ATTR_FIX_DAMAGE, fixDamage);
        //固定数值减免
        double fixDamageR = 0;
        fixDamageR += skMgr.AddtechAttr(GetExp, TechDict, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, true, true);
        card.SetAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE, fixDamageR);


        return card;
    }

    //获取战斗中的副将
    public MercenaryData GetCurrFightMercenary()
    {
        // Finds the roster mercenary whose Pos equals the fight slot; returns null when none
        // matches, for example after FireMercenary sets the slot to 255.
        List<MercenaryData> mycards = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        int battlePos = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos;

        foreach (MercenaryData data in mycards)
        {
            if (data.Pos == battlePos)
            {
                return data;
            }
        }

        return null;
    }

    //检查是否可以登神
    public bool IsCanFate(MercenaryData data)
    {
        // data must be non-null. Fate needs content with a FateID, a zero-based circle of at least
        // 20 and a full bar: with MaxLevel 10, Level 210 gives 209/10 = 20, and AddMercenaryExp
        // fills the bar there.
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return false;
        }

        if (content.FateID == 0)
        {
            return false;
        }

        int circle = (data.Level - 1) / content.MaxLevel;
        if (circle < 20)
        {
            return false;
        }

        if (!IsExpMax(data, content.MaxLevel))
        {
            return false;
        }

        return true;
    }

    //登神副将
    public int FateMercenary(MercenaryData data)
    {
        // Return codes: 0 success, -10 null data or content, -3 not eligible, -1 fewer than 10
        // items, -2 failed roll. The 10 items are consumed before the roll, so a failed attempt
        // still costs them.
        if (data == null)
        {
            return -10;
        }

        if (!IsCanFate(data))
        {
            return -3;
        }

        MercenaryContent cnt = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (cnt == null)
        {
            return -10;
        }

        int itemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(43000023);
        if (itemNum < 10)
        {
            return -1;
        }

        SingletonObject<ItemManager>.GetInst().CostItem(43000023, 10);

        // Random.Range(0, 100) yields 0–99 and only 0 succeeds, a 1-in-100 chance.
        int ran = UnityEngine.Random.Range(0, 100);
        if (ran >= 1)
        {
            return -2;
        }

        // On success the mercenary becomes its fate form and restarts at level 1 with 0 exp.
        data.MercenaryID = cnt.FateID;
        data.Level = 1;
        data.Exp = 0;

        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(cnt.FateID);
        if (content != null)
        {

            // Each value is rescaled by how the old growth rate compared with the old base rate,
            // keeping the roll quality: old HpRate 12 over base 10 is 1.2, so new content Hp {200,
            // 20} gives MaxHp 240 and HpRate 24. If the new content is missing, the ID still
            // changes but stats stay as they were.
            data.MaxHp = (int)(data.HpRate / cnt.Hp[1] * content.Hp[0]);
            data.Attack = (int)(data.AttackRate / cnt.Attack[1] * content.Attack[0]);
            data.Defence = (int)(data.DefenceRate / cnt.Defence[1] * content.Defence[0]);
            data.HpRate = (int)(data.HpRate / cnt.Hp[1] * content.Hp[1]);
            data.AttackRate = (int)(data.AttackRate / cnt.Attack[1] * content.Attack[1]);
            data.DefenceRate = (int)(data.DefenceRate / cnt.Defence[1] * content.Defence[1]);

        }

        return 0;
    }

    //升级技能 强化
    public int UpUnactiveSkillSuccessRate(MercenaryData data, int skillID)
    {

        //检检查当前技能上限
        Dictionary<int, int> upDic = data.UnActiveUpDict;
        int currNum = 0;
        if (upDic.ContainsKey(skillID))
        {
            currNum = upDic[skillID];
        }
        if (currNum >= 7)
        {
            return 0;
        }

        int successRate = (int)(10000f / Mathf.Pow(2, currNum));
        return successRate;
    }

    //升级技能 强化
    public int UpUnactiveSkill(MercenaryData data, int skillID)
    {
        // Return codes: 0 success, -10 unknown content or quality other than 8, -2 fewer than 100
        // items, -1 failed roll. The 100 items are spent before the roll whether it succeeds or
        // not.
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -10;
        }

		//默认传奇级才能链接
		if(content.Quality != 8)
		{
			return -10;
		}

        //成功需要天命碎片[hard]
        int packageNum = SingletonObject<ItemManager>.GetInst().GetItemNum(49000114);
        if (packageNum < 100)
        {
            return -2;
        }

        SingletonObject<ItemManager>.GetInst().CostItem(49000114, 100, true);


        Dictionary<int, int> upDic = data.UnActiveUpDict;
        int currNum = 0;
        if (upDic.ContainsKey(skillID))
        {
            currNum = upDic[skillID];
        }
        // Same odds as UpUnactiveSkillSuccessRate: a roll of 0–9999 must be below 10000 / 2^n, so
        // with 2 upgrades it must be below 2500, a 25% chance.
        int ran = UnityEngine.Random.Range(0, 10000);
        if (ran >= 10000 / Mathf.Pow(2, currNum))
        {
            return -1;
        }

        data.UpUnactiveSkill(skillID);

        return 0;
    }
}
