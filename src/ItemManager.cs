/*
 * ItemManager is the player's inventory singleton: it adds, stacks, consumes, uses, sells and
 * stores items and equipment, and generates equipment with random attributes. All inventory state
 * lives in AvatarDataManager's MyAvatarData and ForverData; the class itself holds only
 * ExtraBagNum, so every method reads and writes those shared lists directly. An item's type comes
 * from its ID's leading digit (ID / 10000000): 3 is equipment and 4 is stackable items. UseItem
 * dispatches on the item table's ScriptID and ends with CostItem to spend the used count.
 * Equipment creation runs from CreateEquipExtra or the chest and shop helpers through
 * CreateEquip(int, eItemQuality, ...) into CreateEquip(byte, int, ...), which builds attributes
 * with GetRandomAttr or GetSpecifiedAttr, then GetAttrRange and GetQualityArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//物品系统管理
public class ItemManager : SingletonObject<ItemManager>
{
    /// <summary>
    /// Extra bag capacity added on top of the base and rune bonus in GetMaxBagNum; within this
    /// class nothing but GetMaxBagNum reads it.
    /// </summary>
    public int ExtraBagNum = 0;

    public ItemManager() {
    }

    //取得最大背包数量
    public int GetMaxBagNum()
    {
        // Capacity is 100 plus the rune MaxBagNum effect plus ExtraBagNum; with an effect of 20
        // and ExtraBagNum 10 the result is 130.
        int num = 0;
        num += 100 + FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.MaxBagNum);
        num += ExtraBagNum;
        return num;
    }

    //加入物品
    public ItemData AddItem(ItemData data)
    {
        // Sends an existing ItemData to the right store: equipment goes in as its own entry, Sort
        // 10 and 12 items are kept as separate instances, Sort 16 items are used at once, and
        // everything else is re-added by ID so it can merge into an existing stack.
        ItemData result = data;
        int itemID = data.ItemID;
        int num = data.Num;
        // Integer division by 10000000 keeps the leading digit of an eight-digit ID, so 30001234
        // gives 3 and 41900101 gives 4.
        if (itemID / 10000000 == 3)//装备类
        {
            AddEquip(data);
        }
        else
        {
            // The static entry is read without a null check here, so the ID must exist in the item
            // table when this overload is called.
            ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            // Sort 10 and 12 items carry per-instance attributes rolled by RandomMap and
            // RandomWenshen, so they are added as their own entries instead of being merged into a
            // stack.
            if (staticInfo.Sort == 10 || staticInfo.Sort == 12)
            {
                AvatarDataManager.GetInst().MyAvatarData.AddItem(result);
            }
            else if (staticInfo.Sort == 16)
            {
                // Sort 16 items are consumed on pickup with their full count, and the record's key
                // is deleted because the item is never stored; the returned value is still this
                // ItemData.
                UseItem(data, num);
                data.deleteKey();
            }
            else
            {
                // gameDataStr is read before deleteKey so the numeric overload can still compare
                // it against existing stacks.
                string gameDataStr = data.gameDataStr;
                data.deleteKey();
                // The result becomes the stack that absorbed the count, a new stack, or null for
                // currency IDs and for the duplicate case in the numeric overload.
                result = AddItem(itemID, num, gameDataStr, false);
            }
        }

        // Callers get data itself for equipment and Sort 10, 12 and 16, and the stack or null
        // otherwise, so a null return is possible and must be handled.
        return result;
    }

    //根据ItemID僵数量的物品加入到物品栏中
    //先判断同ID物品加上新加数量是否超过最大堆叠数
    //再新建物品加入到物品栏中
    public ItemData AddItem(int itemID, int num, string gameDataStr = "", bool isMax = false)
    {
        // Adds num of an item by ID: currency-like IDs are credited to the avatar and return null,
        // other IDs merge into the first same-ID stack with room or start a new stack with rolled
        // map or wenshen attributes.
        if (itemID == 41900106L) //空白点物品
        {
            return null;
        }

        // Each currency branch returns null, so callers such as the DropItem branch of UseItem
        // fall back to a default quality when nothing is stored.
        if (itemID == 41900101L) //金币
        {
            AvatarDataManager.GetInst().AddGold(num, false, false);
            return null;
        }
        if (itemID == 41900102L) //钻石
        {
            AvatarDataManager.GetInst().AddDiamond(num);
            return null;
        }

        // This ID credits red diamonds instead of creating an inventory entry.
        if (itemID == 41900107)
        {
            AvatarDataManager.GetInst().AddRedDiamond(num);
            return null;
        }
        if (itemID == 41900104L) //角色经验
        {
            AvatarDataManager.GetInst().AddExp(num);
            return null;
        }
        if (itemID == 41900105L)
        {
            // This ID adds straight to the persistent LotteryMoney counter.
            AvatarDataManager.GetInst().ForverData.LotteryMoney += num;
            return null;
        }
        ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        // An ID missing from the item table is silently dropped and null returned.
        if (staticInfo == null)
        {
            return null;
        }
        ItemData result = null;
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        bool flag = false;
        foreach (ItemData current in itemData)
        {
            int currentID = current.ItemID;
            // Only IDs with leading digit 4 can stack; equipment entries in the same list are
            // skipped.
            if (currentID / 10000000 == 4)
            {
                if (currentID == itemID)
                {
                    // A non-empty gameDataStr equal to an existing stack's record means this
                    // record is already held, so the method returns null without adding any count.
                    if (!string.IsNullOrEmpty(gameDataStr) && current.gameDataStr == gameDataStr)
                    {
                        return null;
                    }
                    // The whole count must fit into one stack: with MaxPileNum 99, a stack of 95
                    // and num 10, 105 exceeds 99, so the loop moves on and, finding no other
                    // stack, creates a new stack of 10.
                    if (staticInfo.MaxPileNum >= current.Num + num)
                    {
                        // The existing stack is updated in place and returned, so callers show the
                        // total count of that stack.
                        current.Num += num;
                        result = current;
                        flag = true;
                        break;
                    }
                }
            }
        }
        // No stack had room, so a new instance is created with a key derived from the avatar's
        // record.
        if (!flag)
        {
            result = new ItemData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item))
            {
                ItemID = itemID,
                Num = num,
                IsNew = true
            };
            // RandomMap acts only on Sort 10 items and RandomWenshen only on Sort 12 items; each
            // returns straight away for any other item, so calling both covers either kind.
            RandomMap(result, true);
            // isMax forces the highest wenshen roll.
            RandomWenshen(result, isMax);
            // The new instance joins the inventory only after its attributes are rolled.
            AvatarDataManager.GetInst().MyAvatarData.AddItem(result);
        }
        else if (itemID == 48000007 || itemID == 48000008)
        {
            // When these two IDs merge into an existing stack the battle use-item panel is
            // refreshed, but only if it is open.
            if (BattleInfoMediator.GetInst().IsOpen)
            {
                BattleInfoMediator.GetInst().UpdateUseItem();
            }
        }
        return result;
    }

    //加入装备
    public bool AddEquip(ItemData itemData)
    {
        // Pos 0 marks a bag entry; DoEquip later sets a slot number from 1 to 9, and UnEquip comes
        // back through here to reset it.
        itemData.Pos = 0;
        AvatarDataManager.GetInst().MyAvatarData.AddItem(itemData);
        // The return value is always true.
        return true;
    }

    //消耗道具，按引用销毁
    public bool CostItem(int itemID, int num, bool bSave = true){
        // Removes num of an item by ID across its stacks after applying the character's
        // item-reduce attribute, returning true once the reduced amount is covered and false if
        // the stacks run out first.
        int remaining = num;
        stCharacterCard currCharacterCard = AvatarDataManager.GetInst().CurrCharacterCard;
        double reduceRate = currCharacterCard.GetAttr(EnumAttr.ATTR_ITEM_REDUCE);
        // The cost is scaled down and rounded up: num 5 with a reduce rate of 0.3 gives ceil(3.5)
        // = 4.
        remaining = Mathf.CeilToInt((float)((double)remaining * (1.0 - reduceRate)));
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        // Emptied stacks are collected here and removed only after the loop, because removing them
        // from ItemData while the foreach walks it would invalidate the enumerator.
        List<ItemData> list = new List<ItemData>();
        foreach (ItemData current in itemData)
        {
            int currentID = current.ItemID;
            int currentNum = current.Num;
            // Only leading-digit-4 entries are searched, so equipment IDs can never be consumed
            // through this overload.
            if (currentID / 10000000 == 4)
            {
                if (currentID == itemID)
                {
                    // A stack larger than the remaining cost just shrinks; otherwise it is zeroed
                    // and queued for removal and the shortfall carries to the next same-ID stack.
                    if (currentNum > remaining)
                    {
                        currentNum -= remaining;
                        current.Num = currentNum;
                        remaining = 0;
                    }
                    else
                    {
                        current.Num = 0;
                        list.Add(current);
                        remaining -= currentNum;
                    }
                    // Removal of the queued stacks happens only on success; callers such as
                    // ChongzhuItem, FumoEquip and TilianEquip check GetItemNum before calling,
                    // because stacks touched on the way stay changed when false is returned.
                    if (remaining <= 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            RemoveItem(list[i], bSave);
                        }
                        return true;
                    }
                }
            }
        }

        // Also reached when no stack of itemID exists at all, even if the reduced cost is 0.
        return false;
    }
    //删除物品
    public void RemoveItem(ItemData itemData, bool bSave = true, bool deleteKey = true)
    {
        // deleteKey false is used when the same ItemData moves on into the equip list or the depot
        // instead of being destroyed.
        AvatarDataManager.GetInst().MyAvatarData.RemoveItem(itemData, bSave, deleteKey);
    }

    //查找物品
    public ItemData FindItem(int nItemID)
    {
        // Returns the first entry with this ID in inventory order, or null.
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        foreach (ItemData current in itemData)
        {
            if (current.ItemID == nItemID)
            {
                return current;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search but skipping entries already in exceptList, which lets a caller pick distinct
    /// instances of one ID one after another.
    /// </summary>
    public ItemData FindItem(int nItemID, List<ItemData> exceptList)
    {
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        foreach (ItemData current in itemData)
        {
            if (current.ItemID == nItemID && !exceptList.Contains(current))
            {
                return current;
            }
        }
        return null;
    }

    //取得物品数量
    public int GetItemNum(int nItemID)
    {
        // Sums counts across every entry with this ID, equipment included; 0 if none. Unlike
        // CostItem it ignores the item-reduce attribute.
        int num = 0;
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        foreach (ItemData current in itemData)
        {
            if (current.ItemID == nItemID)
            {
                num += current.Num;
            }
        }
        return num;
    }

    //使用物品
    public bool UseItem(ItemData itemData, int num)
    {
        // Applies an item's effect chosen by its table ScriptID and then spends num of this
        // instance. Returns false with nothing spent on any rejection; the PhypleMap branch also
        // returns false but may spend the item later from its confirm popup.
        if (itemData == null)
        {
            return false;
        }
        ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemData.ItemID);
        if (staticInfo == null)
        {
            return false;
        }
        // ScriptID 0 means the item has no use action.
        if (staticInfo.ScriptID == 0)
        {
            return false;
        }
        int level = AvatarDataManager.GetInst().MyAvatarData.Level;
        // The avatar level here is also reused by the LevelUp, chest and AddExp branches below.
        if (level < staticInfo.Level)
        {
            HUDTextMediator.GetInst().ShowTextTip(Common.GetText(2000072), Color.red);
            return false;
        }
        // num cannot exceed this instance's own count; other stacks of the same ID are not drawn
        // on.
        if (itemData.Num < num)
        {
            HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000077)), Color.red);
            return false;
        }

        switch ((eItemUseType)staticInfo.ScriptID)
        {
            case eItemUseType.AddHP:
                {
                    // HP potions are refused in the home state, when dead, in Tower battles and
                    // while on cooldown.
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000037)), Color.red);
                        return false;
                    }

                    if (Avatar.GetInst().IsDead())
                    {
                        return false;
                    }

                    if (BattleScene.GetInst().BattleType == eBattleType.Tower)//不能在天空塔中使用
                    {
                        HUDTextMediator.GetInst().ShowTextTip(Common.GetText(1400016), Color.red);
                        return false;
                    }

                    if (itemData.CD > 0)//CD
                    {
                        return false;
                    }
                    // ScriptArg is a rate per 10000 of max HP; with max HP 5000 and rate 2000 each
                    // item heals (5000 / 10000 * 2000) = 1000, then multiplied by num.
                    int hpRate = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    long maxHp = (long)Avatar.GetInst().GetMaxHp();
                    // The per-item heal is truncated to a whole number before the multiply by num.
                    long addHp = (long)(maxHp / 10000f * hpRate) * num;
                    Avatar.GetInst().AddHp(addHp, false, null, false);
                    PlayerInfoMediator.GetInst().SetHPValue(Avatar.GetInst().GetHp(), maxHp);
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(2000074) + "+" + addHp);

                    // The cooldown is stored on this instance, so the CD check above refuses
                    // further use until CD is back to 0.
                    itemData.CD = 30;
                }
                break;
            case eItemUseType.AddPower:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000037)), Color.red);
                        return false;
                    }

                    if (Avatar.GetInst().IsDead())
                    {
                        return false;
                    }

                    if (BattleScene.GetInst().BattleType == eBattleType.Tower)//不能在天空塔中使用
                    {
                        HUDTextMediator.GetInst().ShowTextTip(Common.GetText(1400016), Color.red);
                        return false;
                    }

                    if (itemData.CD > 0)//CD
                    {
                        return false;
                    }
                    int mpRate = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    long maxMp = (long)Avatar.GetInst().GetMaxMp();
                    // The long product maxMp * mpRate is divided as float and truncated per item;
                    // max MP 800 at rate 500 gives 400000 / 10000 = 40 per item.
                    int addMp = (int)(maxMp * mpRate / 10000f) * num;
                    Avatar.GetInst().AddMp((long)addMp);
                    PlayerInfoMediator.GetInst().SetEnergyValue(Avatar.GetInst().GetMp(), maxMp);
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(2000075) + "+" + addMp);

                    // Same per-instance cooldown as the HP branch.
                    itemData.CD = 30;
                }
                break;
            case eItemUseType.AddExp:
                {
                    // Most branches from here only refuse use when the avatar is dead during a
                    // battle, so dead-at-home use is allowed.
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }

                    int maxLevel = AvatarDataManager.GetInst().GetMaxLevel();
                    // At or above the max level no experience can be added and the item is kept.
                    if (level >= maxLevel)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000004)), Color.red);
                        return false;
                    }
                    int expPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is experience per item, multiplied by num.
                    int addExp = expPerItem * num;
                    AvatarDataManager.GetInst().AddExp(addExp, true);
                    if (PlayerInfoMediator.GetInst().IsOpen)
                    {
                        PlayerInfoMediator.GetInst().UpdateExp();
                        PlayerInfoMediator.GetInst().UpdateHpAndMp();
                    }
                }
                break;
            case eItemUseType.LevelUp:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    // A hard ceiling of 500 applies in addition to GetMaxLevel.
                    if (level >= 500)//且不能大于500级
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000098)), Color.red);
                        return false;
                    }
                    int maxLevel = AvatarDataManager.GetInst().GetMaxLevel();
                    if (level >= maxLevel)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000004)), Color.red);
                        return false;
                    }
                    int levelsPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    int addLevel = levelsPerItem * num;
                    // LevelUp receives the target level, not the increment: level 40 with 2 levels
                    // per item and num 3 asks for level 46.
                    AvatarDataManager.GetInst().LevelUp(level + addLevel);
                    if (PlayerInfoMediator.GetInst().IsOpen)
                    {
                        PlayerInfoMediator.GetInst().UpdateExp();
                        PlayerInfoMediator.GetInst().UpdateHpAndMp();
                    }
                }
                break;
            case eItemUseType.DropItem:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }

                    int itemID = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is a drop table ID; each ProtectDrop entry is rolled on its own,
                    // so several or none can hit.
                    DropItemContent dropInfo = HolderManager.m_DropItemHolder.GetStaticInfo(itemID);
                    if (dropInfo != null)
                    {
                        for (int i = 0; i < dropInfo.ProtectDrop.Count; i++)
                        {
                            // The roll covers 0 to 999999, so odds are per million: odds 250000
                            // hit about a quarter of the time.
                            int roll = UnityEngine.Random.Range(0, 1000000);
                            int dropID = dropInfo.ProtectDrop[i].list[0];
                            int dropOdds = dropInfo.ProtectDrop[i].list[1];
                            int dropNum = 0;
                            // A two-value entry gives count 1; a three-value entry takes its third
                            // value; any other length leaves 0.
                            if (dropInfo.ProtectDrop[i].list.Count == 2)
                            {
                                dropNum = 1;
                            }
                            else if (dropInfo.ProtectDrop[i].list.Count == 3)
                            {
                                dropNum = (int)dropInfo.ProtectDrop[i].list[2];
                            }
                            // The test is odds >= roll, so an entry with odds 0 still hits when
                            // the roll is exactly 0.
                            if (dropOdds >= roll)
                            {
                                if (dropID / 10000000 == 3)
                                {
                                    // For equipment the third value goes to MapDropEquip as the
                                    // quality byte, not as a count, so a two-value equipment entry
                                    // gets quality 1 and one piece.
                                    ItemData dropEquip = ItemManager.GetInst().MapDropEquip(dropID, (byte)dropNum);
                                    ItemManager.GetInst().AddEquip(dropEquip);
                                    HUDAwardMediator.GetInst().ShowAward(dropID, dropEquip.Quality, 1L);
                                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(dropEquip);
                                }
                                else
                                {
                                    // AddItem returns null for currency IDs, so quality falls back
                                    // to 1 for the award popup.
                                    ItemData dropItem = ItemManager.GetInst().AddItem(dropID, dropNum);
                                    byte quality = 1;
                                    if (dropItem != null)
                                    {
                                        quality = dropItem.Quality;
                                    }
                                    HUDAwardMediator.GetInst().ShowAward(dropID, quality, (long)dropNum);
                                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(dropItem);
                                }
                            }
                        }
                    }
                }
                break;
            case eItemUseType.AddStrength:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    double strengthBookNum = AvatarDataManager.GetInst().MyAvatarData.StrengthBookNum;
                    stCharacterCard currCharacterCard = AvatarDataManager.GetInst().CurrCharacterCard;
                    // The limit compares how many strength books were used with the character's
                    // max-book attribute; the count is passed on to AddStrength with num.
                    if (strengthBookNum >= currCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000020)), Color.red);
                        return false;
                    }
                    int strengthPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is the stat gain per item, multiplied by num.
                    int addStrength = strengthPerItem * num;
                    AvatarDataManager.GetInst().AddStrength(addStrength, num);
                    PlayerInfoMediator.GetInst().UpdateHpAndMp();
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(2000048) + "+" + addStrength);
                }
                break;
            case eItemUseType.AddAgility:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    double agilityBookNum = AvatarDataManager.GetInst().MyAvatarData.AgilityBookNum;
                    stCharacterCard currCharacterCard = AvatarDataManager.GetInst().CurrCharacterCard;
                    // Same book-count limit as strength, against the agility counter.
                    if (agilityBookNum >= currCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000020)), Color.red);
                        return false;
                    }
                    int agilityPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    int addAgility = agilityPerItem * num;
                    AvatarDataManager.GetInst().AddAgility(addAgility, num);
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(2000049) + "+" + addAgility);
                }
                break;
            case eItemUseType.AddIntelligence:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    double intelligenceBookNum = AvatarDataManager.GetInst().MyAvatarData.IntelligenceBookNum;
                    stCharacterCard currCharacterCard = AvatarDataManager.GetInst().CurrCharacterCard;
                    // Same book-count limit, against the intelligence counter.
                    if (intelligenceBookNum >= currCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000020)), Color.red);
                        return false;
                    }
                    int intelligencePerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    int addIntelligence = intelligencePerItem * num;
                    AvatarDataManager.GetInst().AddIntelligence(addIntelligence, num);
                    PlayerInfoMediator.GetInst().UpdateHpAndMp();
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(2000050) + "+" + addIntelligence);
                }
                break;
            case eItemUseType.ForgetSkill:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    int slotNumber = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is a 1-based slot number, converted to the 0-based slot
                    // ForgetSkill expects.
                    int slot = slotNumber - 1;
                    // A false result from ForgetSkill keeps the item and shows a tip.
                    if (!SingletonObject<SkillManager>.GetInst().ForgetSkill(slot))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(1400015)), Color.red);
                        return false;
                    }
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(1400209)), Color.green);
                    AvatarDataManager.GetInst().UpdateAvatarCard();
                }
                break;
            case eItemUseType.MaxLevel:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    int extraLevel = AvatarDataManager.GetInst().MyAvatarData.ExtraLevel;
                    // ExtraLevel has a ceiling of 100; using the item at the ceiling is refused.
                    if (extraLevel >= 100)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000018)), Color.red);
                        return false;
                    }
                    int levelsPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    int addLevel = levelsPerItem * num;
                    extraLevel += addLevel;
                    // The sum is clamped: ExtraLevel 95 plus 10 stores 100, while the tip still
                    // shows the full +10.
                    if (extraLevel > 100)
                    {
                        extraLevel = 100;
                    }
                    AvatarDataManager.GetInst().MyAvatarData.ExtraLevel = extraLevel;
                    AvatarDataManager.GetInst().UpdateAvatarCard();
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(1500027) + "+" + addLevel);
                }
                break;
            case eItemUseType.MaxSkillLevel:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    int extraSkillLevel = AvatarDataManager.GetInst().MyAvatarData.ExtraSkillLevel;
                    // ExtraSkillLevel has a ceiling of 50, with the same refuse-then-clamp pattern
                    // as MaxLevel.
                    if (extraSkillLevel >= 50)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000019)), Color.red);
                        return false;
                    }
                    int skillLevelsPerItem = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    int addSkillLevel = skillLevelsPerItem * num;
                    extraSkillLevel += addSkillLevel;
                    if (extraSkillLevel >= 50)
                    {
                        extraSkillLevel = 50;
                    }
                    AvatarDataManager.GetInst().MyAvatarData.ExtraSkillLevel = extraSkillLevel;
                    AvatarDataManager.GetInst().UpdateAvatarCard();
                    HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[]
					{
						Common.GetText(staticInfo.Name)
					}) + Common.GetText(1500028) + "+" + addSkillLevel);
                }
                break;
            case eItemUseType.SliverChest:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    // IsBagFull(0) takes the ID-0 path, which is full once the visible bag count
                    // reaches GetMaxBagNum.
                    if (IsBagFull(0))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    // The integer Random.Range excludes its upper bound, giving 2 to 5; the value
                    // goes to CreateEquip's equipment-type parameter, with quality fixed at Gold.
                    int quality = UnityEngine.Random.Range(2, 6);
                    eItemQuality byQuality = eItemQuality.Gold;
                    ItemData chestEquip = ItemManager.GetInst().CreateEquip(quality, byQuality, level, eDropBattleType.Shop);
                    // The award is shown before AddEquip, using the generated ID and quality.
                    HUDAwardMediator.GetInst().ShowAward(chestEquip.ItemID, chestEquip.Quality, 1L);
                    AddEquip(chestEquip);
                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(chestEquip);
                }
                break;
            case eItemUseType.GoldChest:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    if (IsBagFull(0))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    // Equipment type 2 to 5 as in the silver chest, with quality fixed at
                    // DarkGold.
                    int equipType = UnityEngine.Random.Range(2, 6);
                    eItemQuality byQuality = eItemQuality.DarkGold;
                    ItemData chestEquip = ItemManager.GetInst().CreateEquip(equipType, byQuality, level, eDropBattleType.Shop);
                    HUDAwardMediator.GetInst().ShowAward(chestEquip.ItemID, chestEquip.Quality, 1L);
                    AddEquip(chestEquip);
                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(chestEquip);
                }
                break;
            case eItemUseType.MysteryChest:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    if (IsBagFull(0))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    eItemQuality byQuality = eItemQuality.Gold;
                    // Rolls 0 to 5 out of 0 to 99 upgrade to DarkGold, a 6% chance; type 6
                    // equipment is always created.
                    int roll = UnityEngine.Random.Range(0, 100);
                    if (roll <= 5)
                    {
                        byQuality = eItemQuality.DarkGold;
                    }
                    ItemData chestEquip = ItemManager.GetInst().CreateEquip(6, byQuality, level, eDropBattleType.Shop);
                    HUDAwardMediator.GetInst().ShowAward(chestEquip.ItemID, chestEquip.Quality, 1L);
                    AddEquip(chestEquip);
                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(chestEquip);
                }
                break;
            case eItemUseType.FateBook:
                {
                    // This and the other non-battle branches refuse use only during battle, and
                    // the bag must have space.
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }

                    if (IsBagFull(0))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    // A weighted pick over the random-event table: each entry owns the roll band
                    // [oddsSum, oddsSum + odds) out of 0 to 9999, e.g. odds 3000 and 5000 give a
                    // roll of 6500 to the second entry.
                    int randomNum = UnityEngine.Random.Range(0, 10000);
                    int oddsSum = 0;
                    Dictionary<int, RandomEventContent> dict = HolderManager.m_RandomEventHolder.GetDict();
                    foreach (KeyValuePair<int, RandomEventContent> current in dict)
                    {
                        // If the odds add up to less than 10000 a high roll matches nothing, no
                        // event fires, and the item is still spent. Band order follows the
                        // dictionary's enumeration order.
                        if (randomNum >= oddsSum && randomNum < oddsSum + current.Value.odds)
                        {
                            this.RandomEvent(current.Value);
                            break;
                        }
                        oddsSum += current.Value.odds;
                    }
                }
                break;
            case eItemUseType.CallScriptBattleRandom:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000037)), Color.red);
                        return false;
                    }
                    if (Avatar.GetInst().IsDead())
                    {
                        return false;
                    }
                    // ScriptArg is a '$'-separated list of script IDs, and exactly one is chosen
                    // uniformly.
                    string[] array = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    int scriptIndex = UnityEngine.Random.Range(0, array.Length);
                    int scriptID = MyConvert_Convert.ToInt32(array[scriptIndex]);
                    ScriptManager.RequestScript((uint)scriptID, Avatar.GetInst(), null, 0, 0u, 0f, Avatar.GetInst(), new object[0]);
                    Color qualityColor = Common.GetQualityColor(staticInfo.Quality);
                    // The name is wrapped in a [RRGGBB]...[-] color tag from the quality color; a
                    // color of (1, 0.5, 0) becomes "FF7F00" because 0.5 * 255 truncates to 127.
                    string text = string.Concat(new string[]
					{
						"[",
						((int)(qualityColor.r * 255f)).ToString("X2"),
						((int)(qualityColor.g * 255f)).ToString("X2"),
						((int)(qualityColor.b * 255f)).ToString("X2"),
						"]",
						Common.GetText(staticInfo.Name),
						"[-]"
					});

                    PopFrameMediator.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(9000032, new object[]
						{
							(text)
						}), null, true);
                }
                break;
            case eItemUseType.CallScriptBattleAll:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000037)), Color.red);
                        return false;
                    }

                    if (Avatar.GetInst().IsDead())
                    {
                        return false;
                    }

                    string[] scriptIDs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // Every listed script is requested in list order.
                    for (int i = 0; i < scriptIDs.Length; i++)
                    {
                        int scriptID = MyConvert_Convert.ToInt32(scriptIDs[i]);
                        ScriptManager.RequestScript((uint)scriptID, Avatar.GetInst(), null, 0, 0u, 0f, Avatar.GetInst(), new object[0]);
                    }
                }
                break;
            case eItemUseType.LearnSkill:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }
                    int skillID = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // A false result from LearnSkill keeps the item with no tip.
                    if (!SkillManager.GetInst().LearnSkill(skillID))
                    {
                        return false;
                    }
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(1400210)), Color.green);
                }
                break;
            case eItemUseType.ResetPubNum:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }

                    // The branch needs feature 1003 to be open in OpenManager.
                    if (!SingletonObject<OpenManager>.GetInst().IsOpen(1003))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(1400212)), Color.red);
                        return false;
                    }
                    // Setting the counter to 0 resets the mercenary refresh count.
                    AvatarDataManager.GetInst().MyAvatarData.RefreshMercenaryNum = 0;
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000016)), Color.green);
                }
                break;
            case eItemUseType.PhypleMap:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }
                    // ScriptArg is a challenge ID; the item is spent only if the player confirms
                    // the popup.
                    int challengeID = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    ChallengeContent challengeInfo = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeID);
                    if (challengeInfo != null)
                    {
                        Color qualityColor = Common.GetQualityColor(staticInfo.Quality);
                        string name = "[" + Common.GetColorString(qualityColor) + "]" + Common.GetText(challengeInfo.Name) + "[-]";
                        PopFrameMediator.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(9000022, new object[]
						{
							(name)
						}), delegate(PopFrameMediator.ClickType clickType)
						{
							if (clickType == PopFrameMediator.ClickType.clickOk)
							{
								// The home position is recorded before the Home-to-Battle
								// transition, and the scene loads the challenge's map inside the
								// loading callback.
								HomeScene.GetInst().RecordPlayerPosition();
								CLoadingManager.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate
								{
									CBattleSceneLoading.GetInst().EnterScene((uint)challengeInfo.MapID, true);
								}, true, "0");
								AvatarDataManager.GetInst().CurrChallengeID = challengeInfo.Key;
								// The map attributes come from this item instance, and CostItem
								// runs inside the callback, so the item is spent only on
								// confirmation.
								AvatarDataManager.GetInst().SetCurrMapAttr(itemData);
								CostItem(itemData, num);
							}
						}, true);
                    }
                    // Returns false at once so the shared CostItem at the end of the switch does
                    // not spend the item before the player answers.
                    return false;
                }
            case eItemUseType.GetAllItem:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    // ScriptArg holds '$'-separated "id~quality~count" awards, with fields split
                    // on '~'.
                    string[] awardArgs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // Space is checked once against the number of award entries, not multiplied by
                    // num or by each entry's count.
                    if (ItemManager.GetInst().GetShowItemList(eBagSort.All).Count + awardArgs.Length > ItemManager.GetInst().GetMaxBagNum())
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    // The whole award list is granted once per item used.
                    for (int j = 0; j < num; j++)
                    {
                        int i = 0;
                        int awardCount = awardArgs.Length;
                        while (i < awardCount)
                        {
                            string[] awardArg = awardArgs[i].Split(new char[]
							{
								'~'
							});
                            int awardID = MyConvert_Convert.ToInt32(awardArg[0]);
                            byte awardQuality = MyConvert_Convert.ToByte(awardArg[1]);
                            int awardNum = MyConvert_Convert.ToInt32(awardArg[2]);
                            // Equipment awards make count separate pieces, each with the listed
                            // quality and the template's EquipLevel; unknown templates are
                            // skipped.
                            if (awardID / 10000000L == 3L)
                            {
                                for (int k = 0; k < awardNum; k++)
                                {
                                    EquipContent equipInfo = HolderManager.m_EquipHolder.GetStaticInfo(awardID);
                                    if (equipInfo != null)
                                    {
                                        ItemData newEquip = ItemManager.GetInst().CreateEquip(awardQuality, awardID, equipInfo.EquipLevel);
                                        HUDAwardMediator.GetInst().ShowAward(awardID, awardQuality, 1L);
                                        AddEquip(newEquip);
                                        PlayerInfoMediator.GetInst().MyBagPanel.SetItem(newEquip);
                                    }
                                }
                            }
                            else if (awardID / 10000000L == 4L)
                            {
                                ItemContent itemInfo = HolderManager.m_ItemHolder.GetStaticInfo(awardID);
                                if (itemInfo != null)
                                {
                                    ItemData newItem = AddItem(awardID, awardNum);
                                    HUDAwardMediator.GetInst().ShowAward(awardID, itemInfo.Quality, (long)awardNum);
                                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(newItem);
                                }
                            }
                            i++;
                        }
                    }
                }
                break;
            case eItemUseType.RandomAttr:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    string[] attrArgs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // One '$'-separated "attr~value" pair is chosen uniformly and split on '~'.
                    int attrIndex = UnityEngine.Random.Range(0, attrArgs.Length);
                    attrArgs = attrArgs[attrIndex].Split(new char[]
					{
						'~'
					});
                    // A pair with fewer than two fields applies nothing, but the item is still
                    // spent at the end.
                    if (attrArgs.Length >= 2)
                    {
                        eTechAttr eTechAttr = (eTechAttr)MyConvert_Convert.ToByte(attrArgs[0]);
                        switch (eTechAttr)
                        {
                            case eTechAttr.TECH_ATTR_STRENGTH_VALUE:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
                                    // Each stat gain has its own ceiling on the stored extra
                                    // attribute: 10000 for the three main stats, 100000 for max
                                    // HP, 5000 for luck. Attributes with no case here have no
                                    // ceiling.
                                    if (extraAttr >= 10000)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000063)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                            case eTechAttr.TECH_ATTR_AGILITY_VALUE:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
                                    if (extraAttr >= 10000)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000064)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                            case eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
                                    if (extraAttr >= 10000)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000065)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                            case eTechAttr.TECH_ATTR_MAXHP_VALUE:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
                                    if (extraAttr >= 100000)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000066)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                            case eTechAttr.TECH_ATTR_LUCK_VALUE:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
                                    if (extraAttr >= 5000)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000067)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                            case eTechAttr.TECH_ATTR_MAX_BOOK_NUM:
                                {
                                    int extraAttr = AvatarDataManager.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
                                    // The max-book bonus can be gained only once: any existing
                                    // value refuses the item.
                                    if (extraAttr > 0)
                                    {
                                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000068)), Color.red);
                                        return false;
                                    }
                                    break;
                                }
                        }
                        int attrValue = MyConvert_Convert.ToInt32(attrArgs[1]);
                        AvatarDataManager.GetInst().MyAvatarData.AddExtraAttr(eTechAttr, attrValue);
                        AvatarDataManager.GetInst().UpdateAvatarCard();
                        // The tip text is built per attribute; an attribute with no case below
                        // leaves it empty.
                        string empty = string.Empty;
                        switch (eTechAttr)
                        {
                            case eTechAttr.TECH_ATTR_STRENGTH_VALUE:
                                empty = Common.GetText(2000048) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_AGILITY_VALUE:
                                empty = Common.GetText(2000049) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE:
                                empty = Common.GetText(2000050) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_MAXHP_VALUE:
                                empty = Common.GetText(2000051) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_MAX_BOOK_NUM:
                                empty = Common.GetText(9000025) + "," + Common.GetText(9000024) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_LUCK_VALUE:
                                empty = Common.GetText(9000037) + "," + Common.GetText(2000067) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_ATTACK_VALUE:
                                empty = Common.GetText(2000053) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_DEFENCE_VALUE:
                                empty = Common.GetText(2000054) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE:
                                empty = Common.GetText(2000060) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                            case eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE:
                                empty = Common.GetText(2000061) + Common.GetText(2500007) + attrValue.ToString();
                                break;
                        }
                        HUDTextMediator.GetInst().ShowTextTip(empty, Color.green);
                        if (PlayerInfoMediator.GetInst().IsOpen)
                        {
                            PlayerInfoMediator.GetInst().UpdateHpAndMp();
                        }
                    }
                }
                break;
            case eItemUseType.RamdomInItemDict:
                {
                    // This branch has no dead-or-state check, only the bag check.
                    if (IsBagFull(0))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2920004)), Color.red);
                        return false;
                    }
                    string[] itemIDs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // One ID is picked uniformly from the '$'-separated list and a single-count
                    // instance is built with a key from ForverData's record.
                    int itemIndex = UnityEngine.Random.Range(0, itemIDs.Length);
                    int itemID = MyConvert_Convert.ToInt32(itemIDs[itemIndex]);
                    ItemData newItem = new ItemData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().ForverData.gameDataStr, eGameDataType.Item))
                    {
                        ItemID = itemID,
                        Num = 1,
                        IsNew = true
                    };
                    // Map attributes are rolled on this instance before AddItem routes it, so a
                    // Sort 10 pick keeps its rolled buffs as its own entry.
                    RandomMap(newItem);
                    HUDAwardMediator.GetInst().ShowAward(newItem.ItemID, newItem.Quality, 1L);
                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(newItem);
                    AddItem(newItem);
                }
                break;
            case eItemUseType.RandomMercenary:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }
                    List<MercenaryData> myMercenaryData = AvatarDataManager.GetInst().MyAvatarData.MyMercenaryData;
                    // At most 10 hired mercenaries; at 10 the item is refused.
                    if (myMercenaryData.Count >= 10)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000031)), Color.red);
                        return false;
                    }
                    string[] mercenaryArgs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // Cumulative odds out of 0 to 9999: the first entry whose running sum reaches
                    // the roll is hired, so odds 6000 and 4000 with roll 6000 pick the first. If
                    // the sums never reach the roll, nobody is hired and the item is still spent.
                    int roll = UnityEngine.Random.Range(0, 10000);
                    int oddsSum = 0;
                    for (int i = 0; i < mercenaryArgs.Length; i++)
                    {
                        string[] mercenaryArg = mercenaryArgs[i].Split(new char[]
						{
							'~'
						});
                        if (mercenaryArg.Length >= 2)
                        {
                            int mercenaryID = MyConvert_Convert.ToInt32(mercenaryArg[0]);
                            int odds = MyConvert_Convert.ToInt32(mercenaryArg[1]);
                            oddsSum += odds;
                            if (oddsSum >= roll)
                            {
                                MercenaryData mercenaryData = SingletonObject<MercenaryManager>.GetInst().CreateMercenary(mercenaryID, 0, false);
                                SingletonObject<MercenaryManager>.GetInst().EmployMercenary(mercenaryData, false);
                                MercenaryContent mercenaryInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
                                if (mercenaryInfo != null)
                                {
                                    Color qualityColor = Common.GetQualityColor(mercenaryInfo.Quality);
                                    string name = "[" + Common.GetColorString(qualityColor) + "]" + Common.GetText(mercenaryInfo.Name) + "[-]";
                                    string strContent = Common.GetTextS(9000023, new object[]
									{
										(name)
									});
                                    PopFrameMediator.GetInst().SetPopFrameText(PopFrameType.singleOkButton, strContent, null, true);
                                }
                                break;
                            }
                        }
                    }
                }
                break;
            case eItemUseType.CallAllScript:
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000037)), Color.red);
                        return false;
                    }

                    if (Avatar.GetInst().IsDead())
                    {
                        return false;
                    }

                    string[] scriptIDs = staticInfo.ScriptArg.Split(new char[]
					{
						'$'
					});
                    // Same as CallScriptBattleAll: every listed script runs, with the same home
                    // and dead checks.
                    for (int i = 0; i < scriptIDs.Length; i++)
                    {
                        int scriptID = MyConvert_Convert.ToInt32(scriptIDs[i]);
                        ScriptManager.RequestScript((uint)scriptID, Avatar.GetInst(), null, 0, 0u, 0f, Avatar.GetInst(), new object[0]);
                    }
                }
                break;
            case eItemUseType.WeaponExp:
                {
                    if (Avatar.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000003)), Color.red);
                        return false;
                    }
                    int exp = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is the weapon experience; a false result from AddWeaponExp refuses
                    // the item with a tip.
                    if (!SingletonObject<WeaponManager>.GetInst().AddWeaponExp(exp))
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000047)), Color.red);
                        return false;
                    }
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetTextS(9000030u, new object[]
					{
						(exp)
					})));
                }
                break;
            case eItemUseType.ExtraDrop:
                {
                    // The bonus accumulates in persistent data with no state check and no upper
                    // bound here.
                    int extraDropRate = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    AvatarDataManager.GetInst().ForverData.ExtraDropRate += extraDropRate;
                }
                break;
            case eItemUseType.UnlockHero:
                {
                    int playerID = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // The new hero record takes its key from ForverData's record and starts at
                    // level 1 and flagged as new.
                    UnLockheroData unLockheroData = new UnLockheroData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                    unLockheroData.HeroLevel = 1;
                    unLockheroData.PlayerID = playerID;
                    unLockheroData.IsNewPlayer = 1;
                    AvatarDataManager.GetInst().ForverData.AddUnlockHero(unLockheroData);
                    PlayerContent playerInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
                    if (playerInfo != null)
                    {
                        HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(9000060, new object[]
						{
							Common.GetText(playerInfo.NpcName)
						}), Color.green);
                    }
                }
                break;
            case eItemUseType.SummonCityMaster:
                {
                    // The city master can be summoned only from the home state.
                    if (ClientMain.GetInst().GetCurrentState() != eGameState.Home)
                    {
                        HUDTextMediator.GetInst().ShowTextTip((Common.GetText(9000002)), Color.red);
                        return false;
                    }

                    // The flag is set before the NPC check, so a rebuild of the home NPCs runs
                    // with it already set.
                    AvatarDataManager.GetInst().ForverData.IsExistCityMaster = 1;
                    int chirldID = MyConvert_Convert.ToInt32(staticInfo.ScriptArg);
                    // ScriptArg is an NPC ID; if that NPC is missing, all home NPCs are released
                    // and recreated, then renamed.
                    if (CHomeNpc.GetInst().GetNpcTrans((uint)chirldID) == null)
                    {
                        CHomeNpc.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
                        CHomeNpc.GetInst().CreateHomeNpc();
                        CHomeNpc.GetInst().InitNpcName();
                    }

                    PopFrameMediator.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(9000136), null, true);
                }
                break;
        }
        // Every branch that breaks instead of returning reaches this point, including any ScriptID
        // that has no case in the switch.
        CostItem(itemData, num);
        return true;
    }

    //用掉物品
    void CostItem(ItemData itemData, int num){
        // Spends num from this instance only, with no item-reduce scaling, and removes it once the
        // count reaches 0 or below.
        itemData.Num -= num;
        if (BattleInfoMediator.GetInst().IsOpen)
        {
            BattleInfoMediator.GetInst().UpdateUseItem();
        }
        if (itemData.Num <= 0)
        {
            RemoveItem(itemData);
        }
    }

    //随机时间处理
    void RandomEvent(RandomEventContent content)
    {
        // Runs one random-event entry picked by the FateBook branch; EventArgs is an array of int
        // lists whose meaning depends on EventType.
        switch ((eRandomEventType)content.EventType)
        {
            case eRandomEventType.GetGold:
                {
                    // The integer Random.Range excludes its upper bound, so + 1 makes the range
                    // inclusive: [100, 200] yields 100 to 200.
                    int num = UnityEngine.Random.Range(content.EventArgs[0].list[0], content.EventArgs[0].list[1] + 1);
                    AvatarDataManager.GetInst().AddGold(num, true, false);
                    Common.ShowTip(Common.GetTextS(1400098u, new object[]
					{
						num
					}), Color.white);
                }
                break;
            case eRandomEventType.RandomItem:
                {
                    // EventArgs[0] lists candidate item IDs, EventArgs[1][0] and EventArgs[2][0]
                    // are the inclusive min and max count.
                    int minNum = content.EventArgs[1].list[0];
                    int maxNum = content.EventArgs[2].list[0];
                    int itemNum = UnityEngine.Random.Range(minNum, maxNum + 1);
                    int index = UnityEngine.Random.Range(0, content.EventArgs[0].list.Count);
                    int itemID = content.EventArgs[0].list[index];
                    // The count is added through AddItem's stacking path with an empty record
                    // string, so no duplicate check applies.
                    ItemData itemData = AddItem(itemID, itemNum, string.Empty);
                    HUDAwardMediator.GetInst().ShowAward(itemID, itemData.Quality, (long)itemNum);
                    PlayerInfoMediator.GetInst().MyBagPanel.SetItem(itemData);
                    ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                    if (staticInfo != null)
                    {
                        Common.ShowTip(Common.GetTextS(1400099u, new object[]
						{
							itemNum,
							Common.GetText(staticInfo.Name)
						}), Color.white);
                    }
                }
                break;
            case eRandomEventType.CallBusinessman:
                {
                    // If NPC 1009 is already present, rune refresh count plus 1 is added to the
                    // existing secret-shop refresh count; otherwise the count is set to that value
                    // and the home NPCs are rebuilt.
                    if (CHomeNpc.GetInst().GetNpcTrans(1009u) != null)
                    {
                        AvatarDataManager.GetInst().MyAvatarData.SecretRefreshNum += FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.SecretShopRefreshNum) + 1;
                        // RefreshSecretShop(true) already resets the timer, so the ResetSecretTime
                        // call that follows sets the same 3600 again.
                        RefreshSecretShop(true);
                        ResetSecretTime();
                    }
                    else
                    {
                        AvatarDataManager.GetInst().MyAvatarData.SecretRefreshNum = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.SecretShopRefreshNum) + 1;
                        RefreshSecretShop(true);
                        CHomeNpc.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
                        CHomeNpc.GetInst().CreateHomeNpc();
                        CHomeNpc.GetInst().InitNpcName();
                    }
                    Common.ShowTip(Common.GetTextS(1400105u, new object[0]), Color.white);
                }
                break;
            case eRandomEventType.GetEquip:
                {
                    // The equipment type is 2 to 6 and the quality comes from EventArgs[0][0], at
                    // the avatar's level.
                    int equipType = UnityEngine.Random.Range(2, 7);
                    ItemData newEquip = this.CreateEquip(equipType, (eItemQuality)content.EventArgs[0].list[0], AvatarDataManager.GetInst().MyAvatarData.Level, eDropBattleType.Shop);
                    AddEquip(newEquip);
                    EquipContent equipInfo = HolderManager.m_EquipHolder.GetStaticInfo(newEquip.ItemID);
                    if (equipInfo != null)
                    {
                        Color qualityColor = Common.GetQualityColor(newEquip.Quality);
                        string name = "[" + Common.GetColorString(qualityColor) + "]" + Common.GetText(equipInfo.Name) + "[-]";
                        Common.ShowTip(Common.GetTextS(1400100u, new object[]
						{
							name
						}), Color.white);
                    }
                    // The equipment is in the bag before AutoDealEquip, so an auto-sell or split
                    // removes it again; only when it is kept does the bag and award UI show it.
                    if (!this.AutoDealEquip(newEquip, true))
                    {
                        PlayerInfoMediator.GetInst().MyBagPanel.SetItem(newEquip);
                        HUDAwardMediator.GetInst().ShowAward(newEquip.ItemID, newEquip.Quality, 1L);
                    }
                }
                break;
            case eRandomEventType.ProtectHpUp:
                break;
            case eRandomEventType.ProtectDefenceUp:
                break;
            case eRandomEventType.ProtectHpRateUp:
                break;
            case eRandomEventType.GetDiamond:
                {
                    // Inclusive diamond range, as in GetGold.
                    int diamond = UnityEngine.Random.Range(content.EventArgs[0].list[0], content.EventArgs[0].list[1] + 1);
                    AvatarDataManager.GetInst().AddDiamond(diamond, true);
                    Common.ShowTip(Common.GetTextS(1400104u, new object[]
					{
						diamond
					}), Color.white);
                }
                break;
            case eRandomEventType.Tanxian:
                {
                    // EventArgs[0][0] is the record ID passed to TanxianManager, which also
                    // supplies the name for the tip.
                    TanxianManager.GetInst().AddTanxianData(content.EventArgs[0].list[0]);
                    string tanxianName = TanxianManager.GetInst().GetTanxianName(content.EventArgs[0].list[0]);
                    Common.ShowTip(Common.GetTextS(1400106, new object[]
					{
						tanxianName
					}), Color.white);
                }
                break;

        }
    }

    //自动分解
    public bool AutoDealEquip(ItemData newData, bool isOpenBook)
    {
        // Returns true when the player's auto-sell settings sold or split newData. Special items
        // of quality 7 or higher are never auto-handled unless isOpenBook is true.
        if (newData.IsSpecial != 0 && !isOpenBook && newData.Quality >= 7)
        {
            return false;
        }
        byte autoSell = SingletonObject<CGameConfig>.GetInst().AutoSell;
        int autoSellQuality = SingletonObject<CGameConfig>.GetInst().AutoSellQuality;
        eBattleSettingQuality eBattleSettingQuality = eBattleSettingQuality.Normal;
        byte quality = newData.Quality;
        eBattleSettingQuality = this.GetBattleSettingQuality((eItemQuality)quality);
        bool result = false;
        // AutoSell 1 sells for gold and 2 splits into materials; any other value keeps the item.
        if (autoSell == 1)
        {

            // AutoSellQuality is a bit mask; the item's mapped quality flag must be fully set in
            // it, so a mask holding the Green and Blue flags handles Blue items and keeps Purple
            // ones.
            if ((autoSellQuality & (int)eBattleSettingQuality) == (int)eBattleSettingQuality)
            {
                // SellItem removes the item from the bag and returns the gold, which is then
                // credited; the record key is deleted last.
                long num = SingletonObject<ItemManager>.GetInst().SellItem(newData, newData.Num, true);
                AvatarDataManager.GetInst().AddGold(num, true, true);
                newData.deleteKey();
                result = true;
            }
        }
        else if (autoSell == 2)
        {

            if ((autoSellQuality & (int)eBattleSettingQuality) == (int)eBattleSettingQuality)
            {
                SingletonObject<ItemManager>.GetInst().SplitEquip(newData, true);
                newData.deleteKey();
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Auto-sells a wenshen by its IsSpecial grade: setting 1 sells only grade 0, setting 2 sells
    /// grades up to 2, setting 3 sells up to 3; other settings keep everything.
    /// </summary>
    public bool AutoDealWenshen(ItemData newData)
    {
        byte autoSellWenshen = SingletonObject<CGameConfig>.GetInst().AutoSellWenshen;
        bool flag = false;
        if (autoSellWenshen == 1)
        {

            if (newData.IsSpecial == 0)
            {
                flag = true;
            }
        }
        else if (autoSellWenshen == 2)
        {
            if (newData.IsSpecial <= 2)
            {
                flag = true;
            }
        }
        else if (autoSellWenshen == 3 && newData.IsSpecial <= 3)
        {
            flag = true;
        }
        if (flag)
        {
            // The gold goes through AddGold, and the record key is deleted after the sale.
            long num = SingletonObject<ItemManager>.GetInst().SellItem(newData, newData.Num, true);
            AvatarDataManager.GetInst().AddGold(num, false, true);
            newData.deleteKey();
        }
        return flag;
    }

    //取得品质等级
    eBattleSettingQuality GetBattleSettingQuality(eItemQuality byQuality)
    {
        // Maps an item quality onto the matching auto-sell setting flag; a quality with no case
        // maps to Normal.
        var result = eBattleSettingQuality.Normal;

        switch (byQuality)
        {
            case eItemQuality.Normal:
                result = eBattleSettingQuality.Normal;
                break;
            case eItemQuality.Green:
                result = eBattleSettingQuality.Green;
                break;
            case eItemQuality.Blue:
                result = eBattleSettingQuality.Blue;
                break;
            case eItemQuality.Purple:
                result = eBattleSettingQuality.Purple;
                break;
            case eItemQuality.Gold:
                result = eBattleSettingQuality.Gold;
                break;
            case eItemQuality.DarkGold:
                result = eBattleSettingQuality.DarkGold;
                break;
            case eItemQuality.Red:
                result = eBattleSettingQuality.Red;
                break;
            case eItemQuality.Cyan:
                result = eBattleSettingQuality.Cyan;
                break;
        }
        return result;
    }

    //取得当前装备
    public ItemData GetEquip(byte byPos)
    {
        // Returns the first equipped item in slot byPos, or null if the slot is empty.
        List<ItemData> equipData = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        foreach (ItemData current in equipData)
        {
            if (current.Pos == byPos)
            {
                return current;
            }
        }
        return null;
    }

    //取得已装备的装备加成属性值
    public Dictionary<int, double> GetEquipAttrValue()
    {
        // Builds the total bonus per attribute key over all equipped items, scaling each value by
        // a suit or non-suit percentage from EquipSuitAttrIncrease.
        var dictionary = new Dictionary<int, double>();
        var equipData = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        int num;
        double attrValue;
        // Both increases are per 10000: a value of 100 with suitIncrease 1500 becomes 100 * 1.15 =
        // 115.
        int suitIncrease = EquipSuitAttrIncrease(true);
        int nonSuitIncrease = EquipSuitAttrIncrease(false);

        List<int> equipIDList = new List<int>();
        var suitDict = HolderManager.m_SuitHolder.GetDict();
        // Any equipment ID that appears in any suit list gets the suit increase, whether or not
        // the rest of its suit is worn.
        foreach (var current in suitDict)
        {
            for (int i = 0; i < current.Value.EquipList.Count; i++)
            {
                if (!equipIDList.Contains(current.Value.EquipList[i]))
                {
                    equipIDList.Add(current.Value.EquipList[i]);
                }
            }
        }
        bool bIncrease = false;
        for (int i = 0; i < equipData.Count; i++)
        {
            // Equipment failing IsUnusualEquip contributes nothing; that check can also set the
            // account-lock flag as a side effect of this sum.
            if (IsUnusualEquip(equipData[i]))
            {
                continue;
            }
            bIncrease = equipIDList.Contains(equipData[i].ItemID);
            for (int j = 0; j < equipData[i].ItemAttrCount; j++)
            {
                ItemAttr itemAttr = equipData[i].GetItemAttr(j);
                if (itemAttr == null)
                {
                    continue;
                }
                num = itemAttr.Key;
                if (bIncrease)
                {
                    attrValue = itemAttr.Value * (1f + suitIncrease / 10000f);
                }
                else
                {
                    attrValue = itemAttr.Value * (1f + nonSuitIncrease / 10000f);
                }
                // Keys repeated across items add up in the dictionary.
                if (dictionary.ContainsKey(num))
                {
                    dictionary[num] += attrValue;
                }
                else
                {
                    dictionary.Add(num, attrValue);
                }
            }
        }
        return dictionary;
    }

    //判定是否异常装备
    public bool IsUnusualEquip(ItemData data)
    {
        // Returns true for equipment whose attribute count, keys or values fall outside what the
        // generators in this class produce; count violations also set ForverData.IsAccountLocked
        // to 7.
        if (data == null)
        {
            return false;
        }
        // Twelve or more attributes fails any item before other checks.
        if (data.ItemAttrCount >= 12)
        {
            AvatarDataManager.GetInst().ForverData.IsAccountLocked = 7;
            return true;
        }

        // IsSpecial 1 is set on grow-attribute equipment in CreateEquip, so those items skip the
        // checks below.
        if (data.IsSpecial == 1)
        {
            return false;
        }
        int itemID = data.ItemID;
        if (itemID / 10000000 == 4)
        {
            return false;
        }
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
        if (staticInfo == null)
        {
            return false;
        }
        // A level above the template's MaxLevel fails.
        if (data.EquipLevel > staticInfo.MaxLevel)
        {
            return true;
        }
        int equipType = staticInfo.EquipType;
        // Count limits apply only to non-grow templates: types 0 to 2 may hold at most 9
        // attributes and types 3 and 5 at most 8.
        if (staticInfo.GrowAttrs[0] == 0)
        {
            switch (equipType)
            {
                case 0:
                case 1:
                case 2:
                    if (data.ItemAttrCount >= 10)
                    {
                        AvatarDataManager.GetInst().ForverData.IsAccountLocked = 7;
                        return true;
                    }
                    break;
                case 3:
                case 5:
                    if (data.ItemAttrCount >= 9)
                    {
                        AvatarDataManager.GetInst().ForverData.IsAccountLocked = 7;
                        return true;
                    }
                    break;
            }
        }
        float num = 0f;
        float num2 = 0f;
        for (int i = 0; i < data.ItemAttrCount; i++)
        {
            ItemAttr itemAttr = data.GetItemAttr(i);
            if (itemAttr == null)
            {
                continue;
            }
            int key = itemAttr.Key;
            double value = itemAttr.Value;
            // Keys are checked per equipment type: types 0 and 1 need 1 to 23, type 2 needs 24 to
            // 40 or one of 4, 5, 6 and 53, type 3 needs below 41, type 5 at least 41, type 9 at
            // least 54; other types skip this check.
            switch (equipType)
            {
                case 0:
                    {
                        if (key < 1 || key >= 24)
                        {
                            return true;
                        }
                    }
                    break;
                case 1:
                    {
                        if (key < 1 || key >= 24)
                        {
                            return true;
                        }
                    }
                    break;
                case 2:
                    {
                        if (key < 24 || key >= 41)
                        {
                            if (key != 4 && key != 5 && key != 6 && key != 53)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case 3:
                    {
                        if (key >= 41)
                        {
                            return true;
                        }
                    }
                    break;
                case 5:
                    {
                        if (key < 41)
                        {
                            return true;
                        }
                    }
                    break;
                case 9:
                    {
                        if (key < 54)
                        {
                            return true;
                        }
                    }
                    break;
            }
            num = 0f;
            num2 = 0f;
            // The generation bounds are recomputed without the max-roll flag or rune bonus, and
            // num and num2 receive the quality's min and max factors.
            double attrRange = this.GetAttrRange(ref num, ref num2, data.Quality, (eEquipAttr)key, data.EquipLevel, false, 0);
            // The upper bound is 1.5 times the max roll, then raised by 1.05 ten times (about
            // 1.629) to cover FumoEquip's up to ten 1.05 multipliers; type 5 gets no such raise,
            // matching GetFumoMaterial returning 0 for it.
            double num3 = (double)num2 * attrRange * 1.5;
            if (equipType != 5)
            {
                for (int j = 0; j < 10; j++)
                {
                    num3 *= 1.049999952316284;
                }
            }
            // The lower bound is 0.9 times the min roll.
            double num4 = (double)num * attrRange * 0.8999999761581421;
            switch ((eEquipAttr)key)
            {
                case eEquipAttr.ATTR_MAXHP:
                case eEquipAttr.ATTR_MAXMP:
                case eEquipAttr.ATTR_DEFENSE:
                case eEquipAttr.ATTR_STRENGTH:
                case eEquipAttr.ATTR_AGILITY:
                case eEquipAttr.ATTR_INTELLIGENCE:
                case eEquipAttr.ATTR_MPRECOVER:
                case eEquipAttr.ATTR_HPRECOVER:
                case eEquipAttr.ATTR_LUCK:
                case eEquipAttr.ATTR_ATTACK:
                case eEquipAttr.ATTR_SKILLLEVEL:
                    // Whole-number attributes are floored at 1 by the generators, so the lower
                    // bound is raised to 1 and a smaller upper bound becomes 2.
                    if (num4 < 1.0)
                    {
                        num4 = 1.0;
                        if (num3 < num4)
                        {
                            num3 = 2.0;
                        }
                    }
                    break;
            }
            // The final test allows a further half below and half above: MAXHP at level 50 and
            // quality 5 has base 350 and factors 1.3 to 1.7, giving accepted values from about 205
            // to about 2181.
            if (value < num4 * 0.5 || value > num3 * 1.5)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads one attribute from a GetEquipAttrValue dictionary: the flat value, or input times the
    /// value when percent is true (input 1000 and 0.05 give 50); a missing key gives 0.
    /// </summary>
    public double AddEquipAttr(double input, Dictionary<int, double> dict, eEquipAttr attrType, bool percent = false)
    {
        double result = 0.0;
        if (dict.ContainsKey((int)attrType))
        {
            if (percent)
            {
                result = input * dict[(int)attrType];
            }
            else
            {
                result = dict[(int)attrType];
            }
        }
        return result;
    }

    //随机生成指定等级限定的物品
    public ItemData RandomCreateItem(int level){
        // Picks a random shop-level item; candidates have 8 as the second digit of the ID
        // (48000005 % 10000000 / 1000000 = 8), a table Level at or below level, and are not
        // 48000001 to 48000003.
        var sundriesDict = HolderManager.m_ItemHolder.GetDict();
        var selectedDictList = new List<ItemContent>();
        foreach (var current in sundriesDict)
        {
            if (current.Key % 10000000 / 1000000 == 8 && current.Value.Level <= level && current.Key != 48000001 && current.Key != 48000002 && current.Key != 48000003)
            {
                selectedDictList.Add(current.Value);
            }
        }
        // Returns null when nothing qualifies; the new instance is not added to the inventory
        // here.
        if (selectedDictList.Count <= 0)
        {
            return null;
        }
        int index = UnityEngine.Random.Range(0, selectedDictList.Count);
        return new ItemData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item))
        {
            ItemID = selectedDictList[index].Key,
            Num = 1,
            IsNew = true
        };
    }

    /// <summary>
    /// Core equipment generator: works out the level, quality and attribute count, rolls a primary
    /// attribute by AttrType, extra skills, and either grow attributes or random extra attributes.
    /// forceMax forces the top count and top values; save false creates an unkeyed item whose
    /// attributes are not saved, except on the grow path.
    /// </summary>
    public ItemData CreateEquip(byte quality, int equipID, int nLevel, bool forceMax = false, int extraSkill = 0, byte[] attrTypes = null, bool save = true)
    {
        // Quality above 8 is clamped to 8.
        if (quality > 8)
        {
            quality = 8;
        }
        ItemData itemData = null;
        if (save)
        {
            itemData = new ItemData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
        }
        else
        {
            itemData = new ItemData(string.Empty);
        }
        itemData.Num = 1;
        itemData.IsNew = true;
        itemData.ItemID = equipID;
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(equipID);
        if (staticInfo == null)
        {
            // An unknown template returns a bare item carrying only ID, count and the new flag,
            // with no quality or attributes.
            return itemData;
        }
        int num = 0;
        int equipType = staticInfo.EquipType;
        switch (equipType)
        {
            case 0:
            case 1:
            case 3:
            case 2:
            case 7:
            case 9:
                // Growing templates take the avatar's level capped at MaxLevel; others use their
                // fixed EquipLevel. nLevel is read only for type 5.
                if (staticInfo.IsGrowUp)
                {
                    num = AvatarDataManager.GetInst().MyAvatarData.Level;
                    if (num > staticInfo.MaxLevel)
                    {
                        num = staticInfo.MaxLevel;
                    }
                }
                else
                {
                    num = staticInfo.EquipLevel;
                }
                break;
            case 5:
                {
                    // Type 5 uses the requested level capped at MaxLevel, so the 10000 passed by
                    // MapDropEquip yields MaxLevel. Types not listed keep level 0.
                    num = nLevel;
                    if (num > staticInfo.MaxLevel)
                    {
                        num = staticInfo.MaxLevel;
                    }
                }
                break;
        }
        int attrCount = 0;
        int timeGiftArg = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.Quality);
        int extraPerfectArg = TitleManager.GetInst().GetExtraPerfectArg();

        // Type 8 is forced to quality 8 with no extra attributes, and type 7 gets quality 8 with
        // the count left at 0.
        if (staticInfo.EquipType == 8)
        {
            itemData.Quality = 8;
            attrCount = 0;
        }
        else if (staticInfo.EquipType != 7)
        {
            itemData.Quality = quality;
            // The rune EquipAttrNum effect adds to every quality's attribute count.
            int fuwenAttrNum = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrNum);
            switch ((eItemQuality)quality)
            {
                case eItemQuality.Cyan:
                    {
                        if (forceMax)
                        {
                            attrCount = 8 + fuwenAttrNum;
                        }
                        else if(UnityEngine.Random.Range(0f, 10f) < 1 * (1f + timeGiftArg / 10000f) * (1f + extraPerfectArg / 10000f))
                        {
                            attrCount = 7 + fuwenAttrNum;
                        }
                        else
                        {
                            attrCount = UnityEngine.Random.Range(3, 7) + fuwenAttrNum;
                        }
                    }
                    break;
                case eItemQuality.Red:
                    {
                        attrCount = 6 + fuwenAttrNum;
                    }
                    break;
                case eItemQuality.DarkGold:
                    {
                        if (forceMax)
                        {
                            attrCount = 6 + fuwenAttrNum;
                        }
                        else if(UnityEngine.Random.Range(0f, 2f) < 1 * (1f + fuwenAttrNum / 10000f))
                        {
                            attrCount = 5 + fuwenAttrNum;
                        }
                        else
                        {
                            attrCount = 4 + fuwenAttrNum;
                        }
                    }
                    break;
                case eItemQuality.Gold:
                    {
                        if (forceMax)
                        {
                            attrCount = 5 + fuwenAttrNum;
                        }
                        else if (UnityEngine.Random.Range(0f, 2f) < 1 * (1f + fuwenAttrNum / 10000f))
                        {
                            attrCount = 4 + fuwenAttrNum;
                        }
                        else
                        {
                            attrCount = 3 + fuwenAttrNum;
                        }
                    }
                    break;
                case eItemQuality.Purple:
                    {
                        attrCount = 3 + fuwenAttrNum;
                    }
                    break;
                case eItemQuality.Blue:
                    {
                        attrCount = 2 + fuwenAttrNum;
                    }
                    break;
                case eItemQuality.Green:
                    {
                        attrCount = 2 + fuwenAttrNum;
                    }
                    break;
                case eItemQuality.Normal:
                    {
                        attrCount = 1 + fuwenAttrNum;
                    }
                    break;
            }
        }else {
            itemData.Quality = 8;
        }

        //生成装备属性
        //先生成特殊属性，再生成基础属性

        //随机属性百分比
        float min = 0f;
        float max = 0f;

        // The max-value roll compares 0 to 9999 with the rune EquipMaxAttr odds scaled by the time
        // gift; a hit or forceMax marks IsSpecial 2 and makes every later range collapse to its
        // max.
        int fuwenMaxAttrOdds = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.EquipMaxAttr);
        bool flag = (UnityEngine.Random.Range(0, 10000) < fuwenMaxAttrOdds * (1f + timeGiftArg / 10000f));
        if (forceMax)
        {
            flag = true;
        }
        if (flag)
        {
            itemData.IsSpecial = 2;
        }

        int fuwenAttrAdd = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);
        ItemAttr itemAttr = null;
        // AttrType picks one primary attribute: 1 uses key 3 with the DEFENSE range, 2 key 24 with
        // ATTACK, 3 key 13 with SPEED, 6 to 8 keys 54 to 56 with the base-growth ranges.
        if (staticInfo.AttrType == 1)
        {

            // Attribute keys derive from the item's record string when it has one, otherwise they
            // are left unkeyed.
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }

            itemAttr.Key = 3;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_DEFENSE, num, flag, fuwenAttrAdd);
            // The value is uniform between the min and max factors times the base range from
            // GetAttrRange.
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }
        else if (staticInfo.AttrType == 2)
        {
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }

            itemAttr.Key = 24;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_ATTACK, num, flag, fuwenAttrAdd);
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }
        else if (staticInfo.AttrType == 3)
        {
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }
            itemAttr.Key = 13;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_SPEED, num, flag, fuwenAttrAdd);
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }
        else if (staticInfo.AttrType == 4 && itemData.Quality >= 6)
        {

            if (extraSkill != 0)
            {
                itemData.ExtraSkill = extraSkill;
            }
            else
            {
                int index = UnityEngine.Random.Range(0, staticInfo.ExtraSkillList.Count);
                itemData.ExtraSkill = staticInfo.ExtraSkillList[index];
            }
        }
        else if (staticInfo.AttrType == 6)
        {
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }

            itemAttr.Key = 54;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_BASE_STRENGTH_GROW, num, flag, fuwenAttrAdd);
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }
        else if (staticInfo.AttrType == 7)
        {
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }
            itemAttr.Key = 55;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_BASE_AGILITY_GROW, num, flag, fuwenAttrAdd);
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }
        else if (staticInfo.AttrType == 8)
        {
            if (!string.IsNullOrEmpty(itemData.gameDataStr))
            {
                itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
            }
            else
            {
                itemAttr = new ItemAttr(string.Empty);
            }
            itemAttr.Key = 56;
            double attrRange = this.GetAttrRange(ref min, ref max, itemData.Quality, eEquipAttr.ATTR_BASE_INTELLIGENCE_GROW, num, flag, fuwenAttrAdd);
            itemAttr.Value = UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
            itemData.AddItemAttr(itemAttr, false);
        }

        //生成特技
        if (itemData.Quality >= 6 && staticInfo.EquipType != 6 && staticInfo.EquipType != 8)
        {
            if (extraSkill != 0)
            {
                itemData.ExtraSkill = extraSkill;
            }
            else
            {
                itemData.ExtraSkill = RandomEquipSpecial(staticInfo.EquipSpecialID);
            }
        }
        // ExtraSkill2 is rolled for every template; an empty list gives 0.
        itemData.ExtraSkill2 = RandomEquipSpecial(staticInfo.EquipSpecialID2);
        //生成基础属性
        if (staticInfo.GrowAttrs[0] != 0)
        {
            itemData.ClearItemAttr();
            for (int i = 0; i < staticInfo.GrowAttrs.Count; i++)
            {
                if (!string.IsNullOrEmpty(itemData.gameDataStr))
                {
                    itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
                }
                else
                {
                    itemAttr = new ItemAttr(string.Empty);
                }
                itemAttr.Key = staticInfo.GrowAttrs[i];
                min = 0f;
                max = 0f;
                double attrRange = this.GetAttrRange(ref min, ref max, staticInfo.GrowQuality, (eEquipAttr)itemAttr.Key, num, staticInfo.IsForverMaxAttr, fuwenAttrAdd);
                itemAttr.Value = (double)UnityEngine.Random.Range((float)((double)min * attrRange), (float)((double)max * attrRange));
                itemData.AddItemAttr(itemAttr, false);
            }
            // The grow path saves attributes whatever save is, then overrides quality with
            // GrowQuality and sets IsSpecial 1, replacing any 2 set above.
            itemData.SaveItemAttr();
            itemData.Quality = staticInfo.GrowQuality;
            itemData.IsSpecial = 1;
        }
        else
        {
            // allowPhyle lets GetRandomAttr offer its _REDUCE and _ADD race entries; it goes false
            // after the first key in 14 to 23 or 31 to 40.
            bool allowPhyle = true;
            for (int i = 0; i < attrCount; i++)
            {
                float qualityPercent = 0f;
                if (!string.IsNullOrEmpty(itemData.gameDataStr))
                {
                    itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(itemData.gameDataStr, eGameDataType.ItemAttr));
                }
                else
                {
                    itemAttr = new ItemAttr(string.Empty);
                }
                // When attrTypes is given, slot i uses attrTypes[i] through GetSpecifiedAttr, and
                // only slots within the array's length get a rolled key and value.
                if (attrTypes != null)
                {
                    if (i < attrTypes.Length)
                    {
                        GetSpecifiedAttr(ref itemAttr, num, itemData.Quality, (eEquipAttr)attrTypes[i],  ref qualityPercent, allowPhyle, flag, fuwenAttrAdd);
                    }
                }
                else
                {
                    GetRandomAttr(ref itemAttr, num, itemData.Quality, staticInfo.EquipType,  ref qualityPercent, allowPhyle, flag, fuwenAttrAdd);
                }
                if (allowPhyle)
                {
                    if (itemAttr.Key >= 14 && itemAttr.Key <= 23)
                    {
                        allowPhyle = false;
                    }
                    if (itemAttr.Key >= 31 && itemAttr.Key <= 40)
                    {
                        allowPhyle = false;
                    }
                }
                itemData.AddItemAttr(itemAttr, false);
            }

            // Saving happens only when save is true, so unsaved items such as preview equipment
            // leave no stored attributes.
            if (save)
            {
                itemData.SaveItemAttr();
            }
        }
        // EquipLevel is written last, after every attribute was rolled from the same level.
        itemData.EquipLevel = num;

        return itemData;
    }

    /// <summary>
    /// Two or more entries are an inclusive [min, max] range (10 and 20 can yield 20), one entry is
    /// a fixed value, and an empty list gives 0.
    /// </summary>
    public int RandomEquipSpecial(List<int> equipSpecialList)
    {
        int num = 0;
        if (equipSpecialList.Count > 1)
        {
            num = UnityEngine.Random.Range(equipSpecialList[0], equipSpecialList[1] + 1);
        }
        else if (equipSpecialList.Count == 1)
        {
            num = equipSpecialList[0];
        }
        return num;
    }

    //装备套属性加强
    public int EquipSuitAttrIncrease(bool bSuit)
    {
        // Returns a suit bonus per 10000 from ExtraSkill2 of equipped type-7 items: SpecialType 13
        // when bSuit, else 16.
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equipIDs = new List<int>();
        int result = 0;
        foreach (ItemData data in list)
        {
            int itemID = data.ItemID;
            equipIDs.Add(itemID);
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (content == null)
            {
                continue;
            }
            if (content.EquipType == 7)
            {
                int extraSkill2 = data.ExtraSkill2;
                if (extraSkill2 == 0)
                {
                    continue;
                }
                EquipSpecialContent extraSpecial2 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
                if (extraSpecial2 == null)
                {
                    continue;
                }
                for (int i = 0; i < extraSpecial2.SpecialType.Count; i++)
                {
                    if (bSuit)
                    {
                        if (extraSpecial2.SpecialType[i] == 13)
                        {
                            // Each match overwrites result, so the last matching special wins
                            // instead of values being summed.
                            result = extraSpecial2.SpecialArgs[i].list[0];
                        }
                    }
                    else if (extraSpecial2.SpecialType[i] == 16)
                    {
                        result = extraSpecial2.SpecialArgs[i].list[0];
                    }
                }
            }
        }
        return result;
    }

    //装备套减耐久
    public int EquipSuitReduce()
    {
        // Returns 1 if any equipped type-7 item's ExtraSkill2 has SpecialType 12, else 0;
        // EquipSpecialAddLevel subtracts it from suit requirements.
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equipIDs = new List<int>();
        foreach (ItemData data in list)
        {
            int itemID = data.ItemID;
            equipIDs.Add(itemID);
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (content == null)
            {
                continue;
            }
            if (content.EquipType == 7)
            {
                int extraSkill2 = data.ExtraSkill2;
                if (extraSkill2 == 0)
                {
                    continue;
                }
                EquipSpecialContent extraSpecial2 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
                if (extraSpecial2 == null)
                {
                    continue;
                }
                for (int i = 0; i < extraSpecial2.SpecialType.Count; i++)
                {
                    if (extraSpecial2.SpecialType[i] == 12)
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    //装备附加等级特技加成值
    public int EquipSpecialAddLevel(bool percent = false)
    {
        // Sums SpecialType 1 values, or 14 when percent is true, over the three skill slots of
        // equipped items of types other than 6, 7 and 8, plus matching specials of completed
        // suits.
        int result = 0;
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equipIDs = new List<int>();
        foreach (ItemData data in list)
        {
            int itemID = data.ItemID;
            // The ID is recorded before the type filter, so every equipped item counts toward
            // suits, types 6 to 8 included.
            equipIDs.Add(itemID);
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (content == null)
            {
                continue;
            }
            if (content.EquipType == 6 || content.EquipType == 7 || content.EquipType == 8)
            {
                continue;
            }
            int extraSkill = data.ExtraSkill;
            EquipSpecialContent extraSpecial = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill);
            if (extraSpecial != null)
            {
                for (int i = 0; i < extraSpecial.SpecialType.Count; i++)
                {
                    if (percent)
                    {
                        if (extraSpecial.SpecialType[i] == 14)
                        {
                            result += extraSpecial.SpecialArgs[i].list[0];
                        }
                    }
                    else if (extraSpecial.SpecialType[i] == 1)
                    {
                        result += extraSpecial.SpecialArgs[i].list[0];
                    }
                }
            }
            int extraSkill2 = data.ExtraSkill2;
            EquipSpecialContent extraSpecial2 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
            if (extraSpecial2 != null)
            {
                for (int j = 0; j < extraSpecial2.SpecialType.Count; j++)
                {
                    if (percent)
                    {
                        if (extraSpecial2.SpecialType[j] == 14)
                        {
                            result += extraSpecial2.SpecialArgs[j].list[0];
                        }
                    }
                    else if (extraSpecial2.SpecialType[j] == 1)
                    {
                        result += extraSpecial2.SpecialArgs[j].list[0];
                    }
                }
            }
            int extraSkill3 = data.ExtraSkill3;
            EquipSpecialContent extraSpecial3 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill3);
            if (extraSpecial3 != null)
            {
                for (int k = 0; k < extraSpecial3.SpecialType.Count; k++)
                {
                    if (percent)
                    {
                        if (extraSpecial3.SpecialType[k] == 14)
                        {
                            result += extraSpecial3.SpecialArgs[k].list[0];
                        }
                    }
                    else if (extraSpecial3.SpecialType[k] == 1)
                    {
                        result += extraSpecial3.SpecialArgs[k].list[0];
                    }
                }
            }
        }
        int suitReduce = this.EquipSuitReduce();
        var suitDict = HolderManager.m_SuitHolder.GetDict();
        foreach (var current in suitDict)
        {
            int wornCount = 0;
            for (int i = 0; i < current.Value.EquipList.Count; i++)
            {
                if (equipIDs.Contains(current.Value.EquipList[i]))
                {
                    wornCount++;
                }
            }
            // The pieces needed drop by EquipSuitReduce but never below 2: NeedNum 4 with a reduce
            // of 1 needs 3 worn pieces.
            int needNum = current.Value.NeedNum;
            needNum -= suitReduce;
            if (needNum < 2)
            {
                needNum = 2;
            }
            if (wornCount >= needNum)
            {
                for (int k = 0; k < current.Value.SuitSpecialList.Count; k++)
                {
                    EquipSpecialContent suitSpecial = HolderManager.m_EquipSpecialHolder.GetStaticInfo(current.Value.SuitSpecialList[k]);
                    if (suitSpecial != null)
                    {
                        for (int i = 0; i < suitSpecial.SpecialType.Count; i++)
                        {
                            if (percent)
                            {
                                if (suitSpecial.SpecialType[i] == 14)
                                {
                                    result += suitSpecial.SpecialArgs[i].list[0];
                                }
                            }
                            else if (suitSpecial.SpecialType[i] == 1)
                            {
                                result += suitSpecial.SpecialArgs[i].list[0];
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    //装备特技掉落加成值
    public int EquipSpecialAddDrop()
    {
        // Returns the largest SpecialType 3 value among equipped ExtraSkill specials, skipping
        // type 6; values are not summed.
        AvatarData myAvatarData = AvatarDataManager.GetInst().MyAvatarData;
        if (myAvatarData == null)
        {
            return 0;
        }
        int result = 0;
        List<ItemData> equipData = myAvatarData.EquipData;
        foreach (ItemData current in equipData)
        {
            int extraSkill = current.ExtraSkill;
            if (extraSkill == 0)
            {
                continue;
            }
            EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(current.ItemID);
            if (staticInfo == null)
            {
                continue;
            }
            if (staticInfo.EquipType == 6)
            {
                continue;
            }
            EquipSpecialContent extraSpecial = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill);
            if (extraSpecial == null)
            {
                continue;
            }
            for (int i = 0; i < extraSpecial.SpecialType.Count; i++)
            {
                if (extraSpecial.SpecialType[i] == 3 && extraSpecial.SpecialArgs[i].list[0] > result)
                {
                    result = extraSpecial.SpecialArgs[i].list[0];
                }
            }
        }
        return result;
    }

    //塔罗牌生命增加
    public int EquipTarotIncrease()
    {
        // Sums SpecialType 17 values across all three skill slots of equipped items other than
        // types 6 to 8.
        int result = 0;
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> equipIDs = new List<int>();
        foreach (ItemData data in list)
        {
            int itemID = data.ItemID;
            equipIDs.Add(itemID);
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (content == null)
            {
                continue;
            }
            if (content.EquipType == 6 || content.EquipType == 7 || content.EquipType == 8)
            {
                continue;
            }
            int extraSkill = data.ExtraSkill;
            EquipSpecialContent extraSpecial = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill);
            if (extraSpecial != null)
            {
                for (int i = 0; i < extraSpecial.SpecialType.Count; i++)
                {
                    if (extraSpecial.SpecialType[i] == 17)
                    {
                        result += extraSpecial.SpecialArgs[i].list[0];
                    }
                }
            }
            int extraSkill2 = data.ExtraSkill2;
            EquipSpecialContent extraSpecial2 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
            if (extraSpecial2 != null)
            {
                for (int j = 0; j < extraSpecial2.SpecialType.Count; j++)
                {
                    if (extraSpecial2.SpecialType[j] == 17)
                    {
                        result += extraSpecial2.SpecialArgs[j].list[0];
                    }
                }
            }
            int extraSkill3 = data.ExtraSkill3;
            EquipSpecialContent extraSpecial3 = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill3);
            if (extraSpecial3 != null)
            {
                for (int k = 0; k < extraSpecial3.SpecialType.Count; k++)
                {
                    if (extraSpecial3.SpecialType[k] == 17)
                    {
                        result += extraSpecial3.SpecialArgs[k].list[0];
                    }
                }
            }
        }
        return result;
    }

    //装备附加等级对应技能替换
    public int EquipSpecialReplaceSkill(int skillUpID)
    {
        // Checks equipped ExtraSkill specials (type 6 excluded) for a SpecialType 2 pair [from,
        // to]; the first pair whose from equals skillUpID returns to, else skillUpID itself comes
        // back.
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        foreach (ItemData data in list)
        {
            int extraSkill = data.ExtraSkill;
            if (extraSkill == 0)
            {
                continue;
            }
            EquipContent slotID = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (slotID == null)
            {
                continue;
            }
            if (slotID.EquipType == 6)
            {
                continue;
            }
            EquipSpecialContent staticInfo = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill);
            if (staticInfo == null)
            {
                continue;
            }
            for (int i = 0; i < staticInfo.SpecialType.Count; i++)
            {
                if (staticInfo.SpecialType[i] == 2 && staticInfo.SpecialArgs[i].list[0] == skillUpID)
                {
                    return staticInfo.SpecialArgs[i].list[1];
                }
            }
        }
        return skillUpID;
    }

    //装备特技附加技能列表
    public List<int> EquipSpecialSkillList()
    {
        // Collects SpecialType 9 skill IDs from every special in each equipped template's
        // EquipSpecialID2 list, not only the rolled ExtraSkill2; duplicates are kept.
        List<ItemData> list = AvatarDataManager.GetInst().MyAvatarData.EquipData;
        List<int> skillIDs = new List<int>();
        foreach (ItemData data in list)
        {
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (content == null)
            {
                continue;
            }
            List<int> specialList = content.EquipSpecialID2;
            for (int i = 0, iMax = specialList.Count; i < iMax; i++)
            {
                EquipSpecialContent specialInfo = HolderManager.m_EquipSpecialHolder.GetStaticInfo(specialList[i]);
                if (specialInfo != null)
                {
                    for (int j = 0; j < specialInfo.SpecialType.Count; j++)
                    {
                        if (specialInfo.SpecialType[j] == 9)
                        {
                            skillIDs.Add(specialInfo.SpecialArgs[j].list[0]);
                        }
                    }
                }
            }
        }
        return skillIDs;
    }

    /// <summary>
    /// Picks an equipment template of equipType that may drop in battleType and builds it through
    /// the core generator at the given quality.
    /// </summary>
    public ItemData CreateEquip(int equipType, eItemQuality quality, int nLevel, eDropBattleType battleType, bool save = true)
    {
        int num = 0;
        int bestLevel = 0;
        var equipDict = HolderManager.m_EquipHolder.GetDict();
        List<int> list = new List<int>();
        foreach (var current in equipDict)
        {
            // DropType is a bit mask and any shared bit with battleType makes the template
            // eligible.
            if ((current.Value.DropType & (byte)battleType) == 0)
            {
                continue;
            }
            if (current.Value.EquipType == equipType)
            {
                int currentType = current.Value.EquipType;
                switch (currentType)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 7:
                    case 9:
                        // Level-based types take the highest EquipLevel at or below nLevel, with
                        // ties going to the later entry: templates at 10, 20 and 30 with nLevel 25
                        // give 20.
                        if (current.Value.EquipLevel >= bestLevel && current.Value.EquipLevel <= nLevel)
                        {
                            bestLevel = current.Value.EquipLevel;
                            num = current.Key;
                        }
                        break;
                    case 5:
                        // Type 5 templates are gathered regardless of level and one is chosen
                        // uniformly below.
                        list.Add(current.Key);
                        bestLevel = nLevel;
                        break;
                }
            }
        }
        if (list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            num = list[index];
        }
        // If no template matched, num is still 0 and the core generator returns a bare item with
        // ItemID 0.
        ItemData itemData = this.CreateEquip((byte)quality, num, nLevel, false, 0, null, save);
        return itemData;
    }

    /// <summary>
    /// Random equipment whose quality depends on luck: type 2 to 6, quality from a roll whose range
    /// shrinks as luck grows, then raised by extraQuality.
    /// </summary>
    public ItemData CreateEquipExtra(int nLevel, int extraLuck = 0, int extraQuality = 0,eDropBattleType dropType = 0, bool save = true)
    {
        int equipType = UnityEngine.Random.Range( 2, 7);
        int num = (int)AvatarDataManager.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
        num += extraLuck;
        // The roll range is 10000 / (luck / 500 + 1): luck 0 gives 0 to 9999, luck 500 gives 0 to
        // 4999, so low-number bands for better qualities become likelier.
        int roll = UnityEngine.Random.Range(0, (int)(10000f / ((float)num / 500f + 1f)));
        eItemQuality eItemQuality = eItemQuality.Normal;
        // Bands: up to 5 DarkGold, up to 100 Gold, up to 500 Purple, up to 1500 Blue, up to 2000
        // Green, else Normal; with luck 0 DarkGold is 6 in 10000.
        if (roll <= 5)
        {
            eItemQuality = eItemQuality.DarkGold;
        }
        else if (roll <= 100)
        {
            eItemQuality = eItemQuality.Gold;
        }
        else if (roll <= 500)
        {
            eItemQuality = eItemQuality.Purple;
        }
        else if (roll <= 1500)
        {
            eItemQuality = eItemQuality.Blue;
        }
        else if (roll <= 2000)
        {
            eItemQuality = eItemQuality.Green;
        }
        else
        {
            eItemQuality = eItemQuality.Normal;
        }
        // extraQuality raises the enum value; anything above 8 becomes Cyan.
        int raisedQuality = (int)eItemQuality + extraQuality;
        if (raisedQuality > 8)
        {
            eItemQuality = eItemQuality.Cyan;
        }
        else
        {
            eItemQuality = (eItemQuality)raisedQuality;
        }
        return this.CreateEquip(equipType, eItemQuality, nLevel, dropType, save);
    }

    public ItemData MapDropEquip(int equipID, byte quality, bool save = true)
    {
        // Level 10000 only matters to type 5, which is then capped at the template's MaxLevel.
        return this.CreateEquip(quality, equipID, 10000, false, 0, null, save);
    }

    public ItemData CreateDestinyEquip(int nLevel)
    {
        // Creates Cyan equipment of type 2 to 6 from the shop drop pool.
        int equipType = UnityEngine.Random.Range( 2, 7);
        return this.CreateEquip(equipType, eItemQuality.Cyan, nLevel, eDropBattleType.Shop, true);
    }

    public ItemData CreateSpecifiedEquip(int equipID, byte quality, int level, int extraSkill, byte[] attrTypes)
    {
        // forceMax makes the generator use the top attribute count and top values, with the given
        // extra skill and attribute types.
        return this.CreateEquip(quality, equipID, 10000, true, extraSkill, attrTypes, true);
    }

    /// <summary>
    /// Gives the low and high multipliers for a quality: 8 gives 2 to 8, 7 gives 3 to 5, 6 gives
    /// 1.6 to 2.3, down to 0.5 to 0.7 below quality 2; getMaxAttr sets min to max so every roll
    /// takes the top.
    /// </summary>
    private void GetQualityArgs(ref float min, ref float max, int byQuality, bool getMaxAttr)
    {
        if (byQuality >= 8)
        {
            min = 2f;
            max = 8f;
        }
        else if (byQuality >= 7)
        {
            min = 3f;
            max = 5f;
        }
        else if (byQuality >= 6)
        {
            min = 1.6f;
            max = 2.3f;
        }
        else if (byQuality >= 5)
        {
            min = 1.3f;
            max = 1.7f;
        } 
        else if (byQuality >= 4)
        {
            min = 1f;
            max = 1.4f;
        }
        else if (byQuality >= 3)
        {
            min = 0.8f;
            max = 1.1f;
        }
        else if (byQuality >= 2)
        {
            min = 0.6f;
            max = 0.9f;
        }
        else
        {
            min = 0.5f;
            max = 0.7f;
        }
        if (getMaxAttr)
        {
            min = max;
        }
    }

    //随机装备额外属性
    public void GetRandomAttr(ref ItemAttr attr, int nLevel, byte byQuality, byte byEquipType, ref float qualityPercent, bool allowPhyle,bool isMaxAttr, int maxFuwenAttr)
    {
        // Chooses an attribute from the pool for the equipment type, rolls its value, and writes
        // key and value into attr; qualityPercent returns the multiplier that was rolled.
        eEquipAttr eAttr = eEquipAttr.ATTR_MIN;

        switch (byEquipType)
        {
            case 0:
                {
                    List<eEquipAttr> list = new List<eEquipAttr>();
                    list.Add(eEquipAttr.ATTR_MAXHP);
                    list.Add(eEquipAttr.ATTR_MAXMP);
                    list.Add(eEquipAttr.ATTR_DEFENSE);
                    list.Add(eEquipAttr.ATTR_STRENGTH);
                    list.Add(eEquipAttr.ATTR_AGILITY);
                    list.Add(eEquipAttr.ATTR_INTELLIGENCE);
                    list.Add(eEquipAttr.ATTR_DODGERATE);
                    list.Add(eEquipAttr.ATTR_MPRECOVER);
                    list.Add(eEquipAttr.ATTR_HURTREDUCE);
                    list.Add(eEquipAttr.ATTR_DAMAGERETURN);
                    list.Add(eEquipAttr.ATTR_HPRECOVER);
                    list.Add(eEquipAttr.ATTR_LUCK);
                    // Race entries join the pool only while allowPhyle is true, so CreateEquip
                    // ends up with at most one of them.
                    if (allowPhyle)
                    {
                        list.Add(eEquipAttr.ATTR_RENZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_JINGLING_REDUCE);
                        list.Add(eEquipAttr.ATTR_AIREN_REDUCE);
						list.Add(eEquipAttr.ATTR_SHOUREN_REDUCE);
                        list.Add(eEquipAttr.ATTR_WANGLING_REDUCE);
                        list.Add(eEquipAttr.ATTR_CHONGZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_EMO_REDUCE);
                        list.Add(eEquipAttr.ATTR_LONGZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_BIANYI_REDUCE);
                        list.Add(eEquipAttr.ATTR_KUILEI_REDUCE);

                    }
                    int index = UnityEngine.Random.Range(0, list.Count);
                    eAttr = list[index];
                }
                break;
            case 1:
                {
                    List<eEquipAttr> list = new List<eEquipAttr>();
                    list.Add(eEquipAttr.ATTR_MAXHP);
                    list.Add(eEquipAttr.ATTR_MAXMP);
                    list.Add(eEquipAttr.ATTR_DEFENSE);
                    list.Add(eEquipAttr.ATTR_STRENGTH);
                    list.Add(eEquipAttr.ATTR_AGILITY);
                    list.Add(eEquipAttr.ATTR_INTELLIGENCE);
                    list.Add(eEquipAttr.ATTR_DODGERATE);
                    list.Add(eEquipAttr.ATTR_MPRECOVER);
                    list.Add(eEquipAttr.ATTR_HURTREDUCE);
                    list.Add(eEquipAttr.ATTR_DAMAGERETURN);
                    list.Add(eEquipAttr.ATTR_HPRECOVER);
                    list.Add(eEquipAttr.ATTR_LUCK);
                    list.Add(eEquipAttr.ATTR_SPEED);
                    if (allowPhyle)
                    {
                        list.Add(eEquipAttr.ATTR_RENZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_JINGLING_REDUCE);
                        list.Add(eEquipAttr.ATTR_AIREN_REDUCE);
						list.Add(eEquipAttr.ATTR_SHOUREN_REDUCE);
                        list.Add(eEquipAttr.ATTR_WANGLING_REDUCE);
                        list.Add(eEquipAttr.ATTR_CHONGZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_EMO_REDUCE);
                        list.Add(eEquipAttr.ATTR_LONGZU_REDUCE);
                        list.Add(eEquipAttr.ATTR_BIANYI_REDUCE);
                        list.Add(eEquipAttr.ATTR_KUILEI_REDUCE);
                    }
                    int index = UnityEngine.Random.Range(0, list.Count);
                    eAttr = list[index];
                }
                break;
            case 2:
                {
                    List<eEquipAttr> list = new List<eEquipAttr>();
                    list.Add(eEquipAttr.ATTR_ATTACK);
                    list.Add(eEquipAttr.ATTR_CRITRATE);
                    list.Add(eEquipAttr.ATTR_CRITHURT);
                    list.Add(eEquipAttr.ATTR_HURTADD);
                    list.Add(eEquipAttr.ATTR_SUCKBLOOD);
                    list.Add(eEquipAttr.ATTR_CD_REDUCE);
                    list.Add(eEquipAttr.ATTR_ATTACKSPEED);
                    list.Add(eEquipAttr.ATTR_STRENGTH);
                    list.Add(eEquipAttr.ATTR_AGILITY);
                    list.Add(eEquipAttr.ATTR_INTELLIGENCE);
                    if (allowPhyle)
                    {
                        list.Add(eEquipAttr.ATTR_RENZU_ADD);
                        list.Add(eEquipAttr.ATTR_JINGLING_ADD);
                        list.Add(eEquipAttr.ATTR_AIREN_ADD);
                        list.Add(eEquipAttr.ATTR_SHOUREN_ADD);
                        list.Add(eEquipAttr.ATTR_WANGLING_ADD);
                        list.Add(eEquipAttr.ATTR_CHONGZU_ADD);
                        list.Add(eEquipAttr.ATTR_EMO_ADD);
                        list.Add(eEquipAttr.ATTR_LONGZU_ADD);
                        list.Add(eEquipAttr.ATTR_BIANYI_ADD);
                        list.Add(eEquipAttr.ATTR_KUILEI_ADD);
                    }
                    int index = UnityEngine.Random.Range(0, list.Count);
                    eAttr = list[index];
                }
                break;
            case 3:
                {
                    List<eEquipAttr> list = new List<eEquipAttr>();
                    list.Add(eEquipAttr.ATTR_MAXHP);
                    list.Add(eEquipAttr.ATTR_MAXMP);
                    list.Add(eEquipAttr.ATTR_DEFENSE);
                    list.Add(eEquipAttr.ATTR_STRENGTH);
                    list.Add(eEquipAttr.ATTR_AGILITY);
                    list.Add(eEquipAttr.ATTR_INTELLIGENCE);
                    list.Add(eEquipAttr.ATTR_DODGERATE);
                    list.Add(eEquipAttr.ATTR_MPRECOVER);
                    list.Add(eEquipAttr.ATTR_HURTREDUCE);
                    list.Add(eEquipAttr.ATTR_DAMAGERETURN);
                    list.Add(eEquipAttr.ATTR_HPRECOVER);
                    list.Add(eEquipAttr.ATTR_LUCK);
                    list.Add(eEquipAttr.ATTR_SPEED);
                    list.Add(eEquipAttr.ATTR_ATTACK);
                    list.Add(eEquipAttr.ATTR_CRITRATE);
                    list.Add(eEquipAttr.ATTR_CRITHURT);
                    list.Add(eEquipAttr.ATTR_HURTADD);
                    list.Add(eEquipAttr.ATTR_SUCKBLOOD);
                    list.Add(eEquipAttr.ATTR_CD_REDUCE);
                    list.Add(eEquipAttr.ATTR_ATTACKSPEED);
                    if (allowPhyle)
                    {
                        // Type 3 gets either the ten _ADD or the ten _REDUCE race entries on a
                        // coin flip.
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            list.Add(eEquipAttr.ATTR_RENZU_ADD);
                            list.Add(eEquipAttr.ATTR_JINGLING_ADD);
                            list.Add(eEquipAttr.ATTR_AIREN_ADD);
                            list.Add(eEquipAttr.ATTR_SHOUREN_ADD);
                            list.Add(eEquipAttr.ATTR_WANGLING_ADD);
                            list.Add(eEquipAttr.ATTR_CHONGZU_ADD);
                            list.Add(eEquipAttr.ATTR_EMO_ADD);
                            list.Add(eEquipAttr.ATTR_LONGZU_ADD);
                            list.Add(eEquipAttr.ATTR_BIANYI_ADD);
                            list.Add(eEquipAttr.ATTR_KUILEI_ADD);
                        }
                        else
                        {
                            list.Add(eEquipAttr.ATTR_RENZU_REDUCE);
                            list.Add(eEquipAttr.ATTR_JINGLING_REDUCE);
                            list.Add(eEquipAttr.ATTR_AIREN_REDUCE);
						    list.Add(eEquipAttr.ATTR_SHOUREN_REDUCE);
                            list.Add(eEquipAttr.ATTR_WANGLING_REDUCE);
                            list.Add(eEquipAttr.ATTR_CHONGZU_REDUCE);
                            list.Add(eEquipAttr.ATTR_EMO_REDUCE);
                            list.Add(eEquipAttr.ATTR_LONGZU_REDUCE);
                            list.Add(eEquipAttr.ATTR_BIANYI_REDUCE);
                            list.Add(eEquipAttr.ATTR_KUILEI_REDUCE);
                        }
                    }
                    int index = UnityEngine.Random.Range(0, list.Count);
                    eAttr = list[index];
                }
                break;
            case 5:
                {
                    // Type 5 draws a raw enum value from 41 to 52, as the integer Random.Range
                    // excludes 53.
                    eAttr = (eEquipAttr)UnityEngine.Random.Range(41, 53);
                }
                break;
        }
        // Types without a case keep ATTR_MIN as the key.
        attr.Key = (int)eAttr;
        float min = 0f;
        float max = 0f;
        double attrRange = this.GetAttrRange(ref min, ref max, byQuality, eAttr, nLevel, isMaxAttr, maxFuwenAttr);
        float num = UnityEngine.Random.Range(min, max);
        // The value is the rolled multiplier times the base: STRENGTH at level 100 has base 0.2 *
        // 100 + 5 = 25, and a quality-4 roll of 1.2 gives 30.
        attrRange = num * attrRange;

        switch (eAttr)
        {
            case eEquipAttr.ATTR_MAXHP:
            case eEquipAttr.ATTR_MAXMP:
            case eEquipAttr.ATTR_DEFENSE:
            case eEquipAttr.ATTR_STRENGTH:
            case eEquipAttr.ATTR_AGILITY:
            case eEquipAttr.ATTR_INTELLIGENCE:
            case eEquipAttr.ATTR_MPRECOVER:
            case eEquipAttr.ATTR_HPRECOVER:
            case eEquipAttr.ATTR_LUCK:
            case eEquipAttr.ATTR_ATTACK:
            case eEquipAttr.ATTR_SKILLLEVEL:
                // Whole-number attributes are raised to at least 1 and truncated.
                if (attrRange < 1.0)
                {
                    attrRange = 1.0;
                }
                attrRange = (int)attrRange;
                break;
        }

        attr.Value = attrRange;
        qualityPercent = num;

    }

    /// <summary>
    /// Same as GetRandomAttr with a given attribute, except whole-number values are floored at 1
    /// but not truncated.
    /// </summary>
    void GetSpecifiedAttr(ref ItemAttr attr, int nLevel, byte byQuality, eEquipAttr equipAttr,ref float qualityPercent, bool allowPhyle, bool isMaxAttr, int maxFuwenAttr)
    {
        attr.Key = (int)equipAttr;
        float min = 0f;
        float max = 0f;
        double attrRange = this.GetAttrRange(ref min, ref max, byQuality, equipAttr, nLevel, isMaxAttr, maxFuwenAttr);
        float num = UnityEngine.Random.Range(min, max);
        attrRange = num * attrRange;
        switch (equipAttr)
        {
            case eEquipAttr.ATTR_MAXHP:
            case eEquipAttr.ATTR_MAXMP:
            case eEquipAttr.ATTR_DEFENSE:
            case eEquipAttr.ATTR_STRENGTH:
            case eEquipAttr.ATTR_AGILITY:
            case eEquipAttr.ATTR_INTELLIGENCE:
            case eEquipAttr.ATTR_MPRECOVER:
            case eEquipAttr.ATTR_HPRECOVER:
            case eEquipAttr.ATTR_LUCK:
            case eEquipAttr.ATTR_ATTACK:
            case eEquipAttr.ATTR_SKILLLEVEL:
                {
                    if (attrRange < 1.0)
                    {
                        attrRange = 1.0;
                    }
                }
                break;
        }
        attr.Value = attrRange;
        qualityPercent = num;

    }

    /// <summary>
    /// Fills min and max from the quality and returns the attribute's base value at nLevel, scaled
    /// by maxfuwenPercent per 10000: MAXHP at level 40 is 100 + 200 = 300, and a rune value of 1000
    /// makes it 330.
    /// </summary>
    public double GetAttrRange(ref float min, ref float max, byte byQuality, eEquipAttr eAttr, int nLevel, bool getMaxAttr, int maxfuwenPercent)
    {
        this.GetQualityArgs(ref min, ref max, (int)byQuality, getMaxAttr);
        double num = 0.0;
        switch (eAttr)
        {
            case eEquipAttr.ATTR_MAXHP:
                {
                    num = (double)(100 + nLevel * 5);
                }
                break;
            case eEquipAttr.ATTR_MAXMP:
                {
                    num = (double)(80 + nLevel * 2);
                }
                break;
            case eEquipAttr.ATTR_ATTACK:
                {
                    num = (float)(50 + nLevel * 2);
                }
                break;
            case eEquipAttr.ATTR_DEFENSE:
                {
                    num = (double)(10f + (float)nLevel * 1f);
                }
                break;
            case eEquipAttr.ATTR_STRENGTH:
                {
                    num = (double)((float)nLevel * 0.2f + 5f);
                }
                break;
            case eEquipAttr.ATTR_AGILITY:
                {
                    num = (double)((float)nLevel * 0.15f + 4f);
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE:
                {
                    num = (double)((float)nLevel * 0.25f + 7f);
                }
                break;
            case eEquipAttr.ATTR_DODGERATE:
                {
                    num = 0.01 + nLevel * 0.00001f;
                }
                break;
            case eEquipAttr.ATTR_CRITRATE:
                {
                    num = 0.01 + nLevel * 0.00001f;
                }
                break;
            case eEquipAttr.ATTR_SPEED:
                {
                    num = 0.02 + nLevel * 0.00001f;
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER:
                {
                    num = (nLevel + 4) / 20f;
                }
                break;
            case eEquipAttr.ATTR_CRITHURT:
                {
                    num = 0.05f + (float)nLevel * 0.00003f;
                }
                break;
            case eEquipAttr.ATTR_HURTREDUCE:
                {
                    num = (double)(0.01f + (float)nLevel * 0.00001f);
                }
                break;
            case eEquipAttr.ATTR_HURTADD:
                {
                    num = (double)(0.01f + (float)nLevel * 0.00001f);
                }
                break;
            case eEquipAttr.ATTR_SUCKBLOOD:
                {
                    num = (double)(0.001f + (float)nLevel * 0.000001f);
                }
                break;
            case eEquipAttr.ATTR_DAMAGERETURN:
                {
                    num = (double)(0.02f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_CD_REDUCE:
                {
                    num = (double)(0.01f + (float)nLevel * 0.00001f);
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER:
                {
                    num = (double)((float)nLevel / 2f + 5f);
                }
                break;
            case eEquipAttr.ATTR_ATTACKSPEED:
                {
                    num = (double)(0.01f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_LUCK:
                {
                    num = (double)((float)nLevel / 8f + 15f);
                }
                break;
            case eEquipAttr.ATTR_GETGOLD:
                {
                    num = 0.05000000074505806;
                }
                break;
            case eEquipAttr.ATTR_GETEXP:
                {
                    num = 0.05000000074505806;
                }
                break;
            case eEquipAttr.ATTR_SKILLLEVEL:
                {
                    // The skill-level base grows by 0.002 per level and stops at 3, reached at
                    // level 1000.
                    num = (double)(1f + (float)nLevel * 0.002f);
                    if (num > 3.0)
                    {
                        num = 3.0;
                    }
                }
                break;
            case eEquipAttr.ATTR_MAXHP_PERCENT:
                {
                    num = (double)(0.02f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_MAXMP_PERCENT:
                {
                    num = (double)(0.02f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_ATTACK_PERCENT:
                {
                    num = (double)(0.02f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_DEFENCE_PERCENT:
                {
                    num = (double)(0.02f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_STRENGTH_PERCENT:
                {
                    num = (double)(0.018f + (float)nLevel * 0.00002f);
                }
                break;
            case eEquipAttr.ATTR_AGILITY_PERCENT:
                {
                    num = (double)(0.015f + (float)nLevel * 0.000015f);
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE_PERCENT:
                {
                    num = (double)(0.02f + (float)nLevel * 0.000025f);
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER_PERCENT:
                {
                    num = (double)(0.001f + (float)nLevel * 1E-06f);
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER_PERCENT:
                {
                    num = (double)(0.0005f + (float)nLevel * 5E-07f);
                }
                break;
            case eEquipAttr.ATTR_RENZU_REDUCE:
            case eEquipAttr.ATTR_JINGLING_REDUCE:
            case eEquipAttr.ATTR_AIREN_REDUCE:
            case eEquipAttr.ATTR_SHOUREN_REDUCE:
            case eEquipAttr.ATTR_WANGLING_REDUCE:
            case eEquipAttr.ATTR_CHONGZU_REDUCE:
            case eEquipAttr.ATTR_EMO_REDUCE:
            case eEquipAttr.ATTR_LONGZU_REDUCE:
            case eEquipAttr.ATTR_BIANYI_REDUCE:
            case eEquipAttr.ATTR_KUILEI_REDUCE:
                num = 0.009999999776482582;
                break;
            case eEquipAttr.ATTR_RENZU_ADD:
            case eEquipAttr.ATTR_JINGLING_ADD:
            case eEquipAttr.ATTR_AIREN_ADD:
            case eEquipAttr.ATTR_SHOUREN_ADD:
            case eEquipAttr.ATTR_WANGLING_ADD:
            case eEquipAttr.ATTR_CHONGZU_ADD:
            case eEquipAttr.ATTR_EMO_ADD:
            case eEquipAttr.ATTR_LONGZU_ADD:
            case eEquipAttr.ATTR_BIANYI_ADD:
            case eEquipAttr.ATTR_KUILEI_ADD:
                num = 0.05000000074505806;
                break;

            case eEquipAttr.ATTR_PHYPLE_ALL_ADD:
                num = 0.03999999910593033;
                break;

            case eEquipAttr.ATTR_BASE_STRENGTH_GROW:
            case eEquipAttr.ATTR_BASE_AGILITY_GROW:
            case eEquipAttr.ATTR_BASE_INTELLIGENCE_GROW:
                // Base-growth attributes use a flat base of 1, so their value is just the quality
                // multiplier. Attributes with no case get a base of 0.
                num = 1.0;
                break;
        }

        //附魂石
        int fuwenPercent = maxfuwenPercent;
        num *= 1f + fuwenPercent / 10000f;

        return num;
    }

    /// <summary>
    /// Equips itemData into slot byEquipPos, swapping out any item there, then refreshes the
    /// character, open panels and in-battle extra skills.
    /// </summary>
    public bool DoEquip(ItemData itemData, byte byEquipPos)
    {
        if (itemData == null)
        {
            return false;
        }
        if (itemData.ItemID / 10000000 == 4)
        {
            return false;
        }
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemData.ItemID);
        if (staticInfo == null)
        {
            return false;
        }
        // Allowed slots by equipment type: 0 to 1, 2 to 2, 3 to 3 or 4, 1 to 5, 5 to 6, 7 to 7 or
        // 8, 9 to 9; other types are not slot-checked.
        switch (staticInfo.EquipType)
        {
            case 0:
                if (byEquipPos != 1)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 2:
                if (byEquipPos != 2)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 3:
                if (byEquipPos != 3 && byEquipPos != 4)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 1:
                if (byEquipPos != 5)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 5:
                if (byEquipPos != 6)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 7:
                if (byEquipPos != 7 && byEquipPos != 8)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
            case 9:
                if (byEquipPos != 9)
                {
                    HUDTextMediator.GetInst().ShowTextTip((Common.GetText(2000069)), Color.red);
                    return false;
                }
                break;
        }
        if (staticInfo.UseLevel > AvatarDataManager.GetInst().MyAvatarData.Level)
        {
            HUDTextMediator.GetInst().ShowTextTip((Common.GetTextS(2000068u, new object[]
            {
                (staticInfo.UseLevel)
            })), Color.red);
            return false;
        }
        ItemData equip = ItemManager.GetInst().GetEquip(byEquipPos);
        AvatarData myAvatarData = AvatarDataManager.GetInst().MyAvatarData;
        // The new item leaves the bag with deleteKey false because the same record moves into the
        // equip list.
        RemoveItem(itemData,true,false);
        if (equip != null)
        {
            // The old item's skill replacements are reverted while it is still in EquipData;
            // RevertEquipSpecial skips it by its record string when it looks for other holders of
            // the same special.
            RevertEquipSpecial(equip);
            myAvatarData.AddItem(equip);
            myAvatarData.RemoveEquip(equip);
        }
        Color qualityColor = Common.GetQualityColor(itemData.Quality);
        string text = string.Concat(new string[]
        {
            "[",
            ((int)(qualityColor.r * 255f)).ToString("X2"),
            ((int)(qualityColor.g * 255f)).ToString("X2"),
            ((int)(qualityColor.b * 255f)).ToString("X2"),
            "]",
            Common.GetText(staticInfo.Name),
            "[-]"
        });
        HUDTextMediator.GetInst().ShowTextTip(Common.GetTextS(2000070, new object[]
        {
            (text)
        }));
        // The new item's replacements are applied only after the old ones were reverted, so a pair
        // shared by both items ends up active.
        ReplaceEquipSpecial(itemData);
        itemData.Pos = byEquipPos;
        myAvatarData.AddEquip(itemData);
        itemData.IsNew = false;
        AvatarDataManager.GetInst().UpdateAvatarCard();
        if (PlayerInfoMediator.GetInst().IsOpen)
        {
            PlayerInfoMediator.GetInst().DoEquip(itemData);
            PlayerInfoMediator.GetInst().MyBagPanel.ReplaceItem(itemData, equip);
            PlayerInfoMediator.GetInst().UpdateHpAndMp();
        }
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar.GetInst().UpdateEquipExtraSkill();
        }
        return true;
    }

    /// <summary>
    /// Moves an equipped item back into the bag and undoes its skill replacements.
    /// </summary>
    public bool UnEquip(ItemData itemData)
    {
        if (itemData == null)
        {
            return false;
        }
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemData.ItemID);
        if (staticInfo == null)
        {
            return false;
        }
        // The slot is read first because AddEquip resets Pos to 0, and the panel needs the old
        // slot to clear it.
        int pos = itemData.Pos;
        AvatarData myAvatarData = AvatarDataManager.GetInst().MyAvatarData;
        RevertEquipSpecial(itemData);
        AddEquip(itemData);
        myAvatarData.RemoveEquip(itemData);
        AvatarDataManager.GetInst().UpdateAvatarCard();
        if (PlayerInfoMediator.GetInst().IsOpen)
        {
            PlayerInfoMediator.GetInst().RemoveEquip(pos);
            PlayerInfoMediator.GetInst().MyBagPanel.SetItem(itemData);
            PlayerInfoMediator.GetInst().UpdateHpAndMp();
        }
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar.GetInst().UpdateEquipExtraSkill();
        }
        return true;
    }

    //移除装备特技
    private void RevertEquipSpecial(ItemData data)
    {
        // Undoes ExtraSkill's SpecialType 2 replacements by calling ReplaceSkill(to, from), unless
        // another equipped item other than type 6 has the same ExtraSkill and still needs it.
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (staticInfo == null)
        {
            return;
        }
        if (staticInfo.EquipType != 6)
        {
            int num = data.ExtraSkill;
            if (num != 0)
            {
                List<ItemData> equipData = AvatarDataManager.GetInst().MyAvatarData.EquipData;
                for (int i = 0, iMax = equipData.Count; i < iMax; i++)
                {
                    // Entries are matched by record string, so the item itself is skipped even if
                    // it is still in EquipData.
                    if (equipData[i].gameDataStr == data.gameDataStr)
                    {
                        continue;
                    }
                    EquipContent otherInfo = HolderManager.m_EquipHolder.GetStaticInfo(equipData[i].ItemID);
                    if (otherInfo == null)
                    {
                        continue;
                    }
                    if (otherInfo.EquipType != 6 && equipData[i].ExtraSkill == num)
                    {
                        return;
                    }
                }
                EquipSpecialContent specialInfo = HolderManager.m_EquipSpecialHolder.GetStaticInfo(num);
                if (specialInfo != null)
                {
                    for (int j = 0; j < specialInfo.SpecialType.Count; j++)
                    {
                        if (specialInfo.SpecialType[j] == 2)
                        {
                            SingletonObject<SkillManager>.GetInst().ReplaceSkill(specialInfo.SpecialArgs[j].list[1], specialInfo.SpecialArgs[j].list[0]);
                        }
                    }
                }
            }
        }
    }

    //装备特技生效
    private void ReplaceEquipSpecial(ItemData data)
    {
        // Applies ExtraSkill's SpecialType 2 pairs as ReplaceSkill(from, to); type 6 equipment
        // never replaces skills.
        EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (staticInfo == null)
        {
            return;
        }
        if (staticInfo.EquipType != 6)
        {
            int num = data.ExtraSkill;
            if (num != 0)
            {
                EquipSpecialContent specialInfo = HolderManager.m_EquipSpecialHolder.GetStaticInfo(num);
                if (specialInfo != null)
                {
                    for (int i = 0; i < specialInfo.SpecialType.Count; i++)
                    {
                        if (specialInfo.SpecialType[i] == 2)
                        {
                            SingletonObject<SkillManager>.GetInst().ReplaceSkill(specialInfo.SpecialArgs[i].list[0], specialInfo.SpecialArgs[i].list[1]);
                        }
                    }
                }
            }
        }
    }

    //计算买一个道具的价格
    public int BuyPrice(ItemData itemData){
        // The buy price is the base price with two tarot shop-price adjustments in sequence, the
        // second computed on the already-adjusted price, and floored at 0.
        if (itemData == null)
        {
            return 0;
        }
        int price = GetBaseBuyPrice(itemData);
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.ShopItemPrice, true);
        price += (int)tarotAdd;
        int nAddNum = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.ShopItemPrice, false);
        price += nAddNum;
        if (price < 0)
        {
            price = 0;
        }
        return price;
    }

    //卖一个道具的价格
    public int SellPrice(ItemData data)
    {
        if (data == null)
        {
            return 0;
        }
        return GetSellPrice(data);
    }

    /// <summary>
    /// Equipment sells for level * quality * attribute count * 20 (type 7 sells for 0); level 50,
    /// quality 5 with 4 attributes gives 20000. Items use the table SellPrice.
    /// </summary>
    private int GetSellPrice(ItemData itemData)
    {
        int result = 0;
        int itemID = itemData.ItemID;
        if (itemID / 10000000 == 3)
        {
            EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (staticInfo != null && staticInfo.EquipType != 7)
            {
                result = itemData.EquipLevel * itemData.Quality * itemData.ItemAttrCount * 20;
            }
        }
        else if (itemID / 10000000 == 4)
        {
            ItemContent itemInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (itemInfo != null)
            {
                result = itemInfo.SellPrice;
            }
        }
        return result;
    }

    /// <summary>
    /// Same formula as the sell price with factor 100, so equipment's base buy price is five times
    /// its sell price; GetChongzhuPrice also builds on it.
    /// </summary>
    private int GetBaseBuyPrice(ItemData itemData)
    {
        int result = 0;
        int itemID = itemData.ItemID;
        if (itemID / 10000000 == 3)
        {
            EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (staticInfo != null && staticInfo.EquipType != 7)
            {
                result = itemData.EquipLevel * itemData.Quality * itemData.ItemAttrCount * 100;
            }
        }
        else if (itemID / 10000000 == 4)
        {
            ItemContent itemInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (itemInfo != null)
            {
                result = itemInfo.BuyPrice;
            }
        }
        return result;
    }

    public void BuyItem(int pos)
    {
        // Only removes the shop entry at pos; charging the player and adding the item to the
        // inventory are not done here.
        List<ItemData> shopData = AvatarDataManager.GetInst().MyAvatarData.ShopData;
        foreach (ItemData current in shopData)
        {
            if (current.Pos == pos)
            {
                AvatarDataManager.GetInst().MyAvatarData.RemoveShopItem(current);
                break;
            }
        }
    }

    /// <summary>
    /// Removes num of the item and returns the gold it is worth as a long, so large stacks don't
    /// overflow; price 30 for 5 gives 150. The caller credits the gold.
    /// </summary>
    public long SellItem(ItemData itemData, int num, bool bSave = true)
    {
        if (itemData == null)
        {
            return 0L;
        }
        long totalPrice = (long)SellPrice(itemData) * (long)num;
        // A worthless item is neither removed nor changed.
        if (totalPrice == 0L)
        {
            return 0L;
        }
        // Selling the whole stack or more removes the entry; fewer only lowers the count.
        if (num >= itemData.Num)
        {
            RemoveItem(itemData, bSave);
        }
        else
        {
            itemData.Num -= num;
        }
        return totalPrice;
    }

    public void RefreshShop(bool auto = false)
    {
        AvatarData myAvatarData = AvatarDataManager.GetInst().MyAvatarData;
        if (myAvatarData == null)
        {
            return;
        }
        // Automatic refreshes restart the 600-second shop timer in both the timer manager and the
        // saved data.
        if (auto)
        {
            myAvatarData.LeftShopRefreshTime = 600;
            CTimerManager.GetInst().SetShopLeftTime(600);
        }
        myAvatarData.ClearShopItem();
        int level = AvatarDataManager.GetInst().MyAvatarData.Level;
        // Each of the 3 slots is equipment with luck bonus 200 or a random shop item on a coin
        // flip; a null result leaves that slot empty.
        for (int i = 0; i < 3; i++)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                ItemData itemData = CreateEquipExtra(level, 200, 0, eDropBattleType.Shop);
                if (itemData != null)
                {
                    itemData.Pos = i;
                    myAvatarData.AddShopItem(itemData, true);
                }
            }
            else
            {
                ItemData shopItem = RandomCreateItem(level);
                if (shopItem != null)
                {
                    shopItem.Pos = i;
                    myAvatarData.AddShopItem(shopItem);
                }
            }
        }
    }

    public void ResetSecretTime()
    {
        // Sets the 3600-second secret-shop timer in the timer manager and in the saved data
        // together.
        CTimerManager.GetInst().SerSecretShopLeftTime(3600);
        AvatarDataManager.GetInst().MyAvatarData.LeftSecretShopTime = 3600;
    }

    public void RefreshSecretShop(bool resetTime=true)
    {
        AvatarData myAvatarData = AvatarDataManager.GetInst().MyAvatarData;
        myAvatarData.ClearSecretShopItem();
        if (resetTime)
        {
            ResetSecretTime();
        }
       
        int level = AvatarDataManager.GetInst().MyAvatarData.Level;
        var secretDict = HolderManager.m_SecretShopHolder.GetDict();
        var indexList = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            // Three indices are drawn independently, so the same table entry can fill more than
            // one slot.
            int num = UnityEngine.Random.Range(0, secretDict.Count);
            indexList.Add(num);
        }
        int j = 0;
        // The table is walked once and each entry is placed in every slot whose index matches:
        // indices [4, 1, 4] put entry 1 in slot 1 and entry 4 in slots 0 and 2, added in table
        // order.
        foreach (var current in secretDict)
        {
            for (int k = 0; k < 3; k++)
            {
                if (indexList[k] == j)
                {
                    SecretShopData secretShopData = new SecretShopData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.SecretShopItem))
                    {
                        ShopID = current.Key
                    };
                    // ItemType 1 is a fixed item whose ItemList is [id, count]; ItemType 2 is
                    // equipment generated from [equipment type, quality] at the avatar's level.
                    if (current.Value.ItemType == 1)
                    {
                        ItemData itemData = new ItemData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item))
                        {
                            ItemID = current.Value.ItemList[0],
                            Num = current.Value.ItemList[1],
                            IsNew = false,
                            Pos = k
                        };
                        secretShopData.ShopItemData = itemData;
                    }
                    else if (current.Value.ItemType == 2)
                    {
                        ItemData shopEquip = this.CreateEquip(current.Value.ItemList[0], (eItemQuality)current.Value.ItemList[1], level, eDropBattleType.Shop);
                        shopEquip.Pos = k;
                        secretShopData.ShopItemData = shopEquip;
                    }
                    myAvatarData.AddSecretShopItem(secretShopData, true);
                }
            }
            j++;

        }
    }

    /// <summary>
    /// Fixed items cost ItemPrice; equipment costs ItemPrice * (level / 10 + 1), so level 35 pays
    /// four times the listed price. Other types and null give 0.
    /// </summary>
    public int GetSecretPrice(SecretShopContent content)
    {
        if (content == null)
        {
            return 0;
        }
        int level = AvatarDataManager.GetInst().MyAvatarData.Level;
        if (content.ItemType == 1)
        {
            return content.ItemPrice;
        }
        if (content.ItemType == 2)
        {
            return content.ItemPrice * (level / 10 + 1);
        }
        return 0;
    }

    public void BuySecretItem(int pos)
    {
        // Removes the first secret-shop entry whose item sits in slot pos; payment is not handled
        // here.
        List<SecretShopData> secretShopData = AvatarDataManager.GetInst().MyAvatarData.SecretShopData;
        foreach (SecretShopData current in secretShopData)
        {
            if (current.ShopItemData.Pos == pos)
            {
                AvatarDataManager.GetInst().MyAvatarData.RemoveSecretShopItem(current);
                break;
            }
        }
    }

    //取得仓库可放入的位置
    public int GetDepotEmptyPos(int nCurrPage, int getinItemID)
    {
        // Depot pages hold 16 slots each: page 2 covers slots 32 to 47. Returns -1 when no slot
        // fits or the ID is neither equipment nor a known item.
        int result = -1;
        if (getinItemID / 10000000 == 3)
        {
            for (int i = nCurrPage * 16, iMax = (nCurrPage + 1) * 16; i < iMax; i++)
            {
                ItemData depotItem = AvatarDataManager.GetInst().ForverData.GetDepotItem(i);
                // Equipment takes the first empty slot; the loop keeps running but result is only
                // set once.
                if (depotItem == null && result == -1)
                {
                    result = i;
                }

            }
        }
        else if (getinItemID / 10000000 == 4)
        {
            var content = HolderManager.m_ItemHolder.GetStaticInfo(getinItemID);
            if (content == null)
            {
                return -1;
            }
            for (int i = nCurrPage * 16, iMax = (nCurrPage + 1) * 16; i < iMax; i++)
            {
                ItemData depotItem = AvatarDataManager.GetInst().ForverData.GetDepotItem(i);
                if (depotItem == null)
                {
                    if (result == -1)
                    {
                        result = i;
                    }
                }
                else if (depotItem.ItemID == getinItemID && content.Sort != 10 && content.MaxPileNum > 1)
                {
                    return i;
                }


            }
        }
        return result;
    }

    /// <summary>
    /// 放入仓库
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pos"></param>
    public void GetInItem(ItemData data, int pos)
    {
        // Puts a bag entry into depot slot pos: an empty slot receives the instance itself, a slot
        // holding another record absorbs its count, and a slot holding this very record only
        // removes it from the bag.
        ItemData itemData = AvatarDataManager.GetInst().ForverData.GetDepotItem(pos);
        if (itemData == null)
        {
            // deleteKey false keeps the record because the same instance moves into the depot.
            RemoveItem(data, true, false);
            data.Pos = pos;
            AvatarDataManager.GetInst().ForverData.AddDepot(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
        }
        else if (itemData.gameDataStr != data.gameDataStr)
        {
            // The counts are merged and the bag record's key is deleted, as only the depot stack
            // remains.
            itemData.Num += data.Num;
            RemoveItem(data, true, true);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(itemData);

        }
        else
        {
            RemoveItem(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(itemData);
        }
    }

    public void GetOutItem(ItemData data)
    {
        if (data == null)
        {
            return;
        }
        // Takes a depot entry back into the bag; the slot is read before Pos is reset to 0 for the
        // bag.
        int pos = data.Pos;

        AvatarDataManager.GetInst().ForverData.RemoveDepot(pos);
        data.Pos = 0;
        // AddItem may merge the count into an existing bag stack and return that stack, or return
        // null; the panels update only for a non-null result.
        data = (AddItem(data));
        if (data != null)
        {
            SingletonObject<DepotMediator>.GetInst().DepotPanel.SetItem(data);
            SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveDepotItem(pos);
        }

    }

    public int GetDepotPagePrice()
    {
        // Buying depot page 1 costs 200, page 2 500, page 3 800, and later pages 1000.
        int depotPage = AvatarDataManager.GetInst().ForverData.DepotPage;
        int result = 0;
        if (depotPage <= 0)
        {
            result = 200;
        }
        else if (depotPage <= 1)
        {
            result = 500;
        }
        else if (depotPage <= 2)
        {
            result = 800;
        }
        else
        {
            result = 1000;
        }
        return result;
    }

    //重造属性,返回值为是否重造成功
    public bool ChongzhuItem(ItemData data, ItemAttr attr)
    {
        // Rerolls one attribute of an equipment piece, paying Xilian materials and gold; false
        // means nothing was charged.
        if (data == null || attr == null)
        {
            return false;
        }

        // The first reroll ties the item to that attribute through ChongzhuStr, so later rerolls
        // of any other attribute are refused.
        if (!string.IsNullOrEmpty(data.ChongzhuStr) && !data.ChongzhuStr.Equals(attr.gameDataStr))
        {
            return false;
        }

        var content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (content == null)
        {
            return false;
        }

        // An item with any FumoNum cannot be rerolled.
        if (data.FumoNum >= 1)
        {
            return false;
        }

        var xilianContent = SingletonObject<ItemManager>.GetInst().GetXilianContent(data);
        if (xilianContent == null)
        {
            return false;
        }
        // Every material is checked against the bag totals before anything is spent.
        foreach (var intContent in xilianContent.NeedItem)
        {
            int itemCount = SingletonObject<ItemManager>.GetInst().GetItemNum(intContent.list[0]);
            int itemNeedCount = intContent.list[1];
            if (itemNeedCount > itemCount)
            {
                return false;
            }
        }

        int price = ItemManager.GetInst().GetChongzhuPrice(data);
        if (price > AvatarDataManager.GetInst().ForverData.Gold)
        {
            return false;
        }

        // Materials are spent without saving on each call, then saved once.
        foreach (var intContent in xilianContent.NeedItem)
        {
            CostItem(intContent.list[0], intContent.list[1], false);
        }
        AvatarDataManager.GetInst().MyAvatarData.SaveItem();
        AvatarDataManager.GetInst().AddGold(-price, true, false);

        if (string.IsNullOrEmpty(data.ChongzhuStr))
        {
            data.ChongzhuStr = attr.gameDataStr;
        }
        float qualityPercent = 0f;
        int maxFuwenAttr = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);

        // GetRandomAttr rewrites attr in place, so the key can change as well as the value; the
        // ChongzhuNum increment then raises the next price.
        GetRandomAttr(ref attr, data.EquipLevel, data.Quality, content.EquipType, ref qualityPercent, true, false, maxFuwenAttr);
        data.ChongzhuNum++;
        SingletonObject<EquipRemakeMediator>.GetInst().ChongzhuSuccess(attr);
        return true;
    }

    //根据物品分解
    public bool SplitEquip(ItemData data, bool save = true)
    {
        // Breaks down equipment for materials: type 7 yields CrossSplit of item 49000108, others
        // yield the Xilian config's SplitItem plus a chance of ExtraItems. Returns true whenever
        // the template exists, even if no config matched and the item stayed.
        if (data == null)
        {
            return false;
        }
        var content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (content == null)
        {
            return false;
        }

        if (content.EquipType == 7)
        {
            RemoveItem(data, save);
            HUDAwardMediator.GetInst().ShowAward(49000108, 0, content.CrossSplit);
            AddItem(49000108, content.CrossSplit);
        }
        else
        {
            var xilianContent = SingletonObject<ItemManager>.GetInst().GetXilianContent(data);
            if (xilianContent != null)
            {
                RemoveItem(data, save);
                HUDAwardMediator.GetInst().ShowAward(xilianContent.SplitItem[0], 0, xilianContent.SplitItem[1]);
                AddItem(xilianContent.SplitItem[0], xilianContent.SplitItem[1]);
                //额外掉落
                int randomNum = UnityEngine.Random.Range(0, 10000);
                int num = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
                // ExtraOdds is per 10000 and luck scales it by 1 + luck / 100: odds 500 with luck
                // 50 become 750, a 7.5% chance.
                if (randomNum < xilianContent.ExtraOdds * (1f + num / 100f))
                {
                    foreach (var extraContent in xilianContent.ExtraItems)
                    {
                        HUDAwardMediator.GetInst().ShowAward(extraContent.list[0], 0, extraContent.list[1]);
                        AddItem(extraContent.list[0], extraContent.list[1]);
                    }

                }
            }
        }


        return true;
    }


    //根据物品批量分解
    public void MultiSplit(List<ItemData> deleteList)
    {
        // Breaks down many pieces at once; type 7 and unknown templates are skipped, and all
        // rewards are summed per item ID so each ID is added and shown once.
        var dict = new Dictionary<int, int>();
        for (int i = 0; i < deleteList.Count; i++)
        {
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(deleteList[i].ItemID);

            if (content == null)
            {
                continue;
            }

            if (content.EquipType == 7)
            {
                continue;
            }

            var xilianContent = SingletonObject<ItemManager>.GetInst().GetXilianContent(deleteList[i]);

            if (xilianContent != null)
            {
                // Each piece is removed without saving and the inventory is saved once at the end.
                RemoveItem(deleteList[i], false);

                if (dict.ContainsKey(xilianContent.SplitItem[0]))
                {
                    dict[xilianContent.SplitItem[0]] += xilianContent.SplitItem[1];
                }
                else
                {
                    dict.Add(xilianContent.SplitItem[0], xilianContent.SplitItem[1]);
                }


                //额外掉落
                int randomNum = UnityEngine.Random.Range(0, 10000);
                stCharacterCard currCharacterCard = AvatarDataManager.GetInst().CurrCharacterCard;
                int num = (int)currCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
                if (randomNum < xilianContent.ExtraOdds * (1f + num / 100f))
                {
                    foreach (var extraContent in xilianContent.ExtraItems)
                    {
                        if (dict.ContainsKey(extraContent.list[0]))
                        {
                            dict[extraContent.list[0]] += extraContent.list[1];
                        }
                        else
                        {
                            dict.Add(extraContent.list[0], extraContent.list[1]);
                        }
                    }


                }
            }


        }

        foreach (var current in dict)
        {
            HUDAwardMediator.GetInst().ShowAward(current.Key, 0, current.Value);
            AddItem(current.Key, current.Value);
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();
    }


    //根据品质和装备等级取对应的洗练配置
    public XilianContent GetXilianContent(ItemData data)
    {

        // Picks the config with the item's quality and the highest Level not above EquipLevel:
        // levels 1, 20 and 40 with equipment level 35 give 20. Ties keep the first seen, configs
        // at level 0 are never chosen, and null means none fit.
        var contentDict = HolderManager.m_XilianHolder.GetDict();
        byte quality = data.Quality;
        int level = data.EquipLevel;
        int nowLevel = 0;
        XilianContent bestContent = null;
        foreach (var current in contentDict)
        {
            if (current.Value.Quality == quality)
            {
                if (current.Value.Level <= level)
                {
                    if (current.Value.Level > nowLevel)
                    {
                        nowLevel = current.Value.Level;
                        bestContent = current.Value;
                    }
                }
            }
        }
        return bestContent;
    }


    public int SpaceEquipSplitMaterial(int equipID)
    {
        // Type 7 equipment returns its CrossSplit count; everything else returns 0.
        EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(equipID);
        if (content != null)
        {
            if (content.EquipType == 7)
            {
                return content.CrossSplit;
            }
        }
        return 0;
    }

    public int GetRefreshGold()
    {
        // The refresh cost starts at level * 50 (1000 at level 20), takes the two tarot refresh
        // adjustments and is floored at 0.
        int num = AvatarDataManager.GetInst().MyAvatarData.Level * 50;
        double price = 0.0;
        price = (double)num + SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.RefreshPrice, true);
        double tarotAttr = SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.RefreshPrice, false);
        price += tarotAttr;
        if (price < 0.0)
        {
            price = 0.0;
        }
        return (int)price;
    }

    public int GetChongzhuPrice(ItemData data)
    {
        int basePrice = GetBaseBuyPrice(data);
        // Each reroll raises the cost: base 100000 with ChongzhuNum 2 gives 100000 * 3 * 2 =
        // 600000 before tarot and rune changes.
        int num = basePrice * (data.ChongzhuNum + 1)*2;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        num += tarotRateAdd;
        int fuwenReduce = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.EquipRemakeCost);
        // The rune EquipRemakeCost effect scales the price per 10000.
        num = (int)(num * (1f + fuwenReduce / 10000f));
        // A negative result, as after int overflow, is set to the 100000000 cap, as is anything
        // above it.
        if (num < 0)
        {
            num = 100000000;
        }
        if (num > 100000000)
        {
            num = 100000000;
        }
        return num;
    }

    public int GetTilianPrice()
    {
        // The Tilian price starts at 1000000000 and takes the tarot and rune adjustments with no
        // clamp.
        int num = 1000000000;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        num += tarotRateAdd;
        int fuwenReduce = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.EquipRemakeCost);
        num = (int)(num * (1f + fuwenReduce / 10000f));
        return num;
    }

    public int GetFumoMaterial(int equipID)
    {
        // Types 0 to 3 each have their own Fumo material item; other types return 0, which
        // FumoEquip refuses.
        EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(equipID);
        if (content != null)
        {
            switch (content.EquipType)
            {
                case 0:
                    return 49000012;
                case 1:
                    return 49000013;
                case 2:
                    return 49000014;
                case 3:
                    return 49000015;
            }
        }
        return 0;
    }

    public int GetFumoPrice()
    {
        // The Fumo price starts at 1000000, takes the two tarot adjustments and is floored at 0.
        int num = 1000000;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        num += tarotRateAdd;
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Multiplies every attribute of an equipment piece by 1.05 for one material and gold. Codes: 0
    /// success, -1 type has no material, -2 no material held, -3 not enough gold, -4 null item, -5
    /// already ten times.
    /// </summary>
    public int FumoEquip(ItemData data)
    {
        if (data == null)
        {
            return -4;
        }

        int materialID = GetFumoMaterial(data.ItemID);
        if (materialID == 0)
        {
            return -1;
        }

        if (GetItemNum(materialID) <= 0)
        {
            return -2;
        }

        int fumoTimes = data.FumoNum;
        if (fumoTimes >= 10)
        {
            return -5;
        }

        int price = GetFumoPrice();

        if (price > AvatarDataManager.GetInst().ForverData.Gold)
        {
            return -3;
        }

        // The material goes through CostItem by ID, so the item-reduce attribute applies.
        CostItem(materialID, 1, true);
        AvatarDataManager.GetInst().AddGold(-price, true, false);

        float addtion = 1.05f;

        // The factor compounds: after ten uses every value is about 1.629 times its first value,
        // the margin IsUnusualEquip allows for.
        for (int i = 0, iMax = data.ItemAttrCount; i < iMax; i++)
        {
            ItemAttr attr = data.GetItemAttr(i);

            attr.Value *= addtion;
        }
        SingletonObject<EquipRemakeMediator>.GetInst().FumoSuccess();
        data.FumoNum = (byte)(fumoTimes + 1);
        return 0;
    }

    public int TilianOdds(bool useItem)
    {
        // Tilian success chance in percent: 1, or 31 with the helper item, plus the tarot bonus.
        int num = 1;
        if (useItem)
        {
            num += 30;
        }
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.TilianOdds, true);
        num += (int)((double)(tarotAdd));
        return num;
    }

    /// <summary>
    /// Moves item2's ExtraSkill2 into item1's ExtraSkill3. Codes: 0 success, -2 a null item, -3
    /// helper item or gold missing, -4 failed roll.
    /// </summary>
    public int TilianEquip(ItemData item1, ItemData item2, bool useItem)
    {
        if (item1 == null || item2 == null)
        {
            return -2;
        }
        if (useItem && GetItemNum(49000116) <= 0)
        {
            return -3;
        }

        int price = GetTilianPrice();

        if (price > AvatarDataManager.GetInst().ForverData.Gold)
        {
            return -3;
        }

        if (useItem) { CostItem(49000116, 1, true); }
        AvatarDataManager.GetInst().AddGold(-price, true, false);
        // The helper item, the gold and item2 are all spent before the roll, so a -4 failure loses
        // them too.
        RemoveItem(item2);

        // Success needs a roll from 0 to 99 at or below the odds: odds 31 succeed on 32 of 100
        // values.
        if (UnityEngine.Random.Range(0, 100) > TilianOdds(useItem))
        {
            return -4;
        }

        item1.ExtraSkill3 = item2.ExtraSkill2;
        return 0;
    }

    public int GetHolePrice(ItemData data)
    {
        // The hole price is EquipLevel * 2000 with the two tarot adjustments, floored at 0.
        int num = data.EquipLevel * 2000;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        num += tarotRateAdd;
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }

    public int GetInlayPrice(ItemData data)
    {
        // The inlay price is EquipLevel * 1000 with the same adjustments and floor.
        int num = data.EquipLevel * 1000;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        num += tarotRateAdd;
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }

    public int GetRemovePrice(ItemData data)
    {
        // Same base as inlay, with no floor at 0.
        int num = data.EquipLevel * 1000;
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, true);
        num += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.EquipStrengthPrice, false);
        return num + tarotRateAdd;
    }

    public int GetHechengPrice(ItemData data)
    {
        int num = data.ItemID;
        int price = 0;
        // The synthesis base is 50000 for quality 4 and 200000 for quality 5; other qualities
        // start at 0 before tarot.
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(num);
        if (content != null)
        {
            if (content.Quality == 4)
            {
                price = 50000;
            }
            else if (content.Quality == 5)
            {
                price = 200000;
            }
        }
        double tarotAdd = SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.EquipStrengthPrice, true);
        price += (int)tarotAdd;
        int tarotRateAdd = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.EquipStrengthPrice, false);
        price += tarotRateAdd;
        if (price < 0)
        {
            price = 0;
        }
        return price;
    }

    public int GetHechengOdds(int sum)
    {
        // Synthesis success in percent by the count of inputs: 1 to 5 give 5, 15, 23, 29, 35 and
        // other counts 0; tarot and rune per-100 bonuses are added and the total is clamped to 0
        // to 100. Sum 3 with a rune value of 500 gives 28.
        int num = 0;
        if (sum == 1)
        {
            num = 5;
        }
        else if (sum == 2)
        {
            num = 15;
        }
        else if (sum == 3)
        {
            num = 23;
        }
        else if (sum == 4)
        {
            num = 29;
        }
        else if (sum == 5)
        {
            num = 35;
        }
        double tarotOdds = SingletonObject<TarotManager>.GetInst().GetTarotAttr(num, eTarotEffectType.JewelOdds, true);
        double fuwenOdds = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.JewelOddsAdd) / 100f;
        num = (int)((double)num + tarotOdds + fuwenOdds);
        if (num > 100)
        {
            num = 100;
        }
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }

    public bool IsBagFull(int itemID, List<ItemData> itemList, int maxbagNum)
    {
        // Equipment is blocked once the visible bag count reaches the limit.
        if (itemID / 10000000 == 3)
        {
            if (itemList.Count >= maxbagNum)
            {
                return true;
            }
        }
        else if (itemID / 10000000 == 4)
        {
            // Below the limit any item fits; at the limit Sort 10 and 12 are blocked because they
            // never stack, Sort 6 always fits, and other items fit only if a stack of the same ID
            // is already in itemList. MaxPileNum room is not checked.
            if (itemList.Count >= maxbagNum)
            {
                ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                if (staticInfo != null)
                {
                    if (staticInfo.Sort == 10)
                    {
                        return true;
                    }
                    if (staticInfo.Sort == 12)
                    {
                        return true;
                    }
                    if (staticInfo.Sort == 6)
                    {
                        return false;
                    }
                    bool flag = false;
                    for (int i = 0, iMax = itemList.Count; i < iMax; i++)
                    {
                        if (itemList[i].ItemID == itemID)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        return true;
                    }
                }
            }
        }
        else if (itemID == 0 && itemList.Count >= maxbagNum)
        {
            return true;
        }
        return false;
    }

    //掉落物品是否已经满包
    public bool IsBagFull(int itemID)
    {
        // The count comes from GetShowItemList(All), which leaves out Sort 1 and 6 items, so those
        // never take capacity.
        var itemList = GetShowItemList(eBagSort.All);
        int maxbagNum = GetMaxBagNum();
        return IsBagFull(itemID, itemList, maxbagNum);
    }

    public List<ItemData> GetShowItemList(eBagSort sort){
        // Filters the inventory for a bag tab, keeping the inventory order.
        List<ItemData> itemData = AvatarDataManager.GetInst().MyAvatarData.ItemData;
        List<ItemData> list = new List<ItemData>();
        for (int i = 0; i < itemData.Count; i++)
        {
            int itemID = itemData[i].ItemID;
            bool flag = false;
            ItemContent itemContent = null;
            eItemType eItemType = eItemType.None;
            if (itemID / 10000000 == 4)
            {
                itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                if (itemContent != null)
                {
                    eItemType = (eItemType)itemContent.Sort;
                }
            }
            switch (sort)
            {
                case eBagSort.All:
                    flag = true;
                    break;
                case eBagSort.Equip:
                    if (itemID / 10000000 == 3)
                    {
                        flag = true;
                    }
                    break;
                case eBagSort.Jewel:
                    if (eItemType == eItemType.DiamoneItem)
                    {
                        flag = true;
                    }
                    break;
                case eBagSort.Fuwen:
                    if (eItemType == eItemType.Fuwen)
                    {
                        flag = true;
                    }
                    break;
                // The map tab also lists items with ScriptID 25 whose '$'-separated ScriptArg
                // names a Sort 10 item.
                case eBagSort.Map:
                    if (eItemType == eItemType.Map)
                    {
                        flag = true;
                    }
                    else if (itemContent != null && itemContent.ScriptID == 25)
                    {
                        string[] array = itemContent.ScriptArg.Split(new char[]
                        {
                            '$'
                        });
                        for (int j = 0; j < array.Length; j++)
                        {
                            int itemId = MyConvert_Convert.ToInt32(array[j]);
                            ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemId);
                            if (staticInfo != null && staticInfo.Sort == 10)
                            {
                                flag = true;
                            }
                        }
                    }
                    break;
                case eBagSort.Wenshen:
                    if (eItemType == eItemType.Wenshen)
                    {
                        flag = true;
                    }
                    break;
                case eBagSort.Sundries:
                    // Sundries needs a known item-table entry, so equipment never shows here.
                    if (eItemType != eItemType.Wenshen && eItemType != eItemType.DiamoneItem && eItemType != eItemType.Fuwen && eItemType != eItemType.Map && eItemType != eItemType.Wenshen && itemContent != null)
                    {
                        flag = true;
                    }
                    break;
                default:
                    break;
            }
            if (!flag)
            {
                continue;
            }
            // Sort 1 and Sort 6 items are hidden in every tab, All included.
            if (itemID / 10000000 == 4 && itemContent != null && (itemContent.Sort == 1 || itemContent.Sort == 6))
            {
                continue;
            }
            list.Add(itemData[i]);
        }
        return list;
    }

    //特殊文神生成
    public void RandomWenshen(ItemData data, bool isMax)
    {
        // Rolls the single attribute of a Sort 12 item; other items and equipment are left alone.
        if (data == null || data.ItemID / 10000000 == 3)
        {
            return;
        }

        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);

        if (content == null)
        {
            return;
        }

        if (content.Sort != 12)
        {
            return;
        }

        //生成概率点
        float randPoint = UnityEngine.Random.Range(0f, 10000f);

        int extraFuwenRatio = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.Quality);
        int extraPerfectArg = TitleManager.GetInst().GetExtraPerfectArg();

        // The roll from 0 to 10000 is divided by the time-gift and title factors, each per 10000:
        // a time-gift value of 10000 halves the roll, doubling the chances of the top bands.
        randPoint = randPoint / (1f + extraFuwenRatio / 10000f) / (1f + extraPerfectArg / 10000f);

        float qualityPercent = 0f;
        // Bands: up to 5 gives a 2 to 2.5 multiplier and IsSpecial 3, up to 100 gives 1.5 to 1.8
        // and IsSpecial 2, up to 1000 gives 0.9 to 1.1, up to 4000 gives 0.6 to 0.9, else 0 to
        // 0.6.
        if (randPoint <= 5f)
        {
            qualityPercent = UnityEngine.Random.Range(2f, 2.5f);
            data.IsSpecial = 3;
        }
        else if (randPoint <= 100f)
        {
            qualityPercent = UnityEngine.Random.Range(1.5f, 1.8f);
            data.IsSpecial = 2;
        }
        else if (randPoint <= 1000f)
        {
            qualityPercent = UnityEngine.Random.Range(0.9f, 1.1f);
        }
        else if (randPoint <= 4000f)
        {
            qualityPercent = UnityEngine.Random.Range(0.6f, 0.9f);
        }
        else
        {
            qualityPercent = UnityEngine.Random.Range(0f, 0.6f);
        }
        if (isMax)
        {
            qualityPercent = 2.5f;
            data.IsSpecial = 3;
        }

        string str = content.ScriptArg;
        string[] array = str.Split(new char[]
        {
            '~'
        });
        // ScriptArg is "type~min~max"; with fewer fields no attribute is added, though IsSpecial
        // may already be set.
        if (array.Length < 3)
        {
            return;
        }
        eWenshenAttrType eWenshenAttrType = (eWenshenAttrType)MyConvert_Convert.ToInt32(array[0]);
        float num = MyConvert_Convert.ToSingle(array[1]);
        float maxValue = MyConvert_Convert.ToSingle(array[2]);
        // Multipliers above 1 go past max: min 10, max 20 and multiplier 2.5 give 10 + 10 * 2.5 =
        // 35.
        float attrValue = num + (maxValue - num) * qualityPercent;
        ItemAttr itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr));
        itemAttr.Key = (int)eWenshenAttrType;
        itemAttr.Value = (double)attrValue;
        // This attribute is added with saving on, unlike the unsaved adds in RandomMap.
        data.AddItemAttr(itemAttr, true);
    }

    /// <summary>
    /// Rolls the buff attributes of a Sort 10 item, one per distinct group, then derives the debuff
    /// attributes from the summed buff weight.
    /// </summary>
    public void RandomMap(ItemData data, bool save = true)
    {
        if (data == null || data.ItemID / 10000000 == 3)
        {
            return;
        }
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (content == null)
        {
            return;
        }
        if (content.Sort != 10)
        {
            return;
        }

        int num = 0;
        // The buff count grows with quality: 2 for Normal up to 9 for Cyan.
        switch ((eItemQuality)content.Quality)
        {
            case eItemQuality.Normal:
                num = 2;
                break;
            case eItemQuality.Green:
                num = 3;
                break;
            case eItemQuality.Blue:
                num = 4;
                break;
            case eItemQuality.Purple:
                num = 5;
                break;
            case eItemQuality.Gold:
                num = 6;
                break;
            case eItemQuality.DarkGold:
                num = 7;
                break;
            case eItemQuality.Red:
                num = 8;
                break;
            case eItemQuality.Cyan:
                num = 9;
                break;
        }

        Dictionary<int, MapBuffContent> dict = HolderManager.m_MapBuffHolder.GetDict();
        List<MapBuffContent> list = new List<MapBuffContent>();
        List<byte> groups = new List<byte>();
        foreach (KeyValuePair<int, MapBuffContent> current in dict)
        {
            // Buff candidates need MinQuality at or below the item's, but groups are collected
            // from all buffs, so a chosen group can hold no candidates.
            if (current.Value.BuffOrDebuff == 1)
            {
                continue;
            }
            if (current.Value.MinQuality <= content.Quality)
            {
                list.Add(current.Value);
            }
            if (!groups.Contains(current.Value.Group))
            {
                groups.Add(current.Value.Group);
            }
        }
        int timeGiftArg = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.Quality);
        int extraPerfectArg = TitleManager.GetInst().GetExtraPerfectArg();


        // A 1% perfect roll, scaled by the time-gift and title factors, gives IsSpecial 3 and
        // forces every ranged buff to its top value.
        bool isMaxPMaperfic = UnityEngine.Random.Range(0f, 100f) < 1f * (1f + timeGiftArg / 10000f) * (1f + extraPerfectArg / 10000f);
        if (isMaxPMaperfic)
        {
            data.IsSpecial = 3;
        }

        float allWeights = 0f;
        List<MapBuffContent> groupBuffs = new List<MapBuffContent>();
        for (int i = 0; i < num; i++)
        {
            groupBuffs.Clear();
            // Each pass picks a remaining group; a used group is removed at the end of the pass,
            // so no group gives two buffs.
            int index = UnityEngine.Random.Range(0, groups.Count);
            for (int j = 0, jMax = list.Count; j < jMax; j++)
            {
                if ((int)list[j].Group == (int)groups[index])
                {
                    groupBuffs.Add(list[j]);
                }
            }
            // A group with no candidates ends the pass without a buff and stays in the list, so
            // the item gets fewer buffs than the quality count.
            if (groupBuffs.Count <= 0)
            {
                continue;
            }
            // Buffs are tried in descending Key order against a 0 to 9999 roll with inclusive band
            // edges; if no band matches, the first one, the highest Key, is used.
            groupBuffs.Sort((MapBuffContent A, MapBuffContent B) =>
            {
                return -A.Key.CompareTo(B.Key);
            });
            int roll = UnityEngine.Random.Range(0, 10000);
            int oddsSum = 0;
            MapBuffContent mapBuffContent = null;
            for (int k = 0, iMax = groupBuffs.Count; k < iMax; k++)
            {
                if (roll >= oddsSum && (int)groupBuffs[k].Odds + oddsSum >= roll)
                {
                    mapBuffContent = groupBuffs[k];
                    break;
                }
                oddsSum += (int)groupBuffs[k].Odds;
            }
            if (mapBuffContent == null)
            {
                mapBuffContent = groupBuffs[0];
            }
            ItemAttr oneAttr = (save) ? new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr)) : new ItemAttr(string.Empty);
            oneAttr.Key = mapBuffContent.Key;
            if (mapBuffContent.AttrArgs.Count >= 2)
            {
                if (mapBuffContent.AttrArgs[1] != 0)
                {

                    // The integer Random.Range excludes AttrArgs[1], so only a perfect roll
                    // reaches it.
                    int value = (isMaxPMaperfic) ? mapBuffContent.AttrArgs[1] : UnityEngine.Random.Range(mapBuffContent.AttrArgs[0], mapBuffContent.AttrArgs[1]);

                    oneAttr.Value = value;
                    // Ranged buffs add weight in proportion to their value: AddWeights 10 at value
                    // 30 of 40 adds 7.5. Fixed buffs add their full weight.
                    allWeights += (float)(mapBuffContent.AddWeights * value) / (float)mapBuffContent.AttrArgs[1];
                }
                else
                {
                    oneAttr.Value = mapBuffContent.AttrArgs[0];
                    allWeights += mapBuffContent.AddWeights;
                }
            }
            else
            {
                oneAttr.Value = mapBuffContent.AttrArgs[0];
                allWeights += mapBuffContent.AddWeights;
            }
            data.AddItemAttr(oneAttr, false);
            groups.RemoveAt(index);
        }


        foreach (KeyValuePair<int, MapBuffContent> current in dict)
        {
            if (current.Value.BuffOrDebuff != 1)
            {
                continue;
            }
            // Debuff type 201 or 203 gets the total weight times quality cubed: weight 25 at
            // quality 3 gives 675.
            if (current.Value.AttrType == 201 || current.Value.AttrType == 203)
            {
                ItemAttr itemAttr = (save) ? new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr)) : new ItemAttr(string.Empty);
                itemAttr.Key = (int)current.Key;
                itemAttr.Value = allWeights * content.Quality * content.Quality * content.Quality;
                data.AddItemAttr(itemAttr, false);
            }
            else if (current.Value.AttrType == 202 || current.Value.AttrType == 204)
            {
                // Debuff type 202 or 204 appears only when the weight reaches NeedWeights, with
                // value floor(weight / NeedWeights): 25 over 10 gives 2.
                if (allWeights >= current.Value.NeedWeights)
                {
                    ItemAttr itemAttr = (save) ? new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr)) : new ItemAttr(string.Empty);
                    itemAttr.Key = (int)current.Key;
                    itemAttr.Value = (int)(allWeights / current.Value.NeedWeights);
                    data.AddItemAttr(itemAttr, false);
                }
            }
        }

        // The attributes are saved here whatever save is.
        data.SaveItemAttr();
    }

    /// <summary>
    /// 精炼装备增加经验
    /// </summary>
    /// <param name="data"></param>
    /// <param name="exp"></param>
    public void AddGrowExp(ItemData data, EquipContent equipContent, int exp)
    {
        // Adds growth experience; reaching GrowNeedExp[1] turns the item into GrowNextEquip, with
        // the excess carried over. Only one upgrade happens per call.
        int nowExp = data.Exp;
        nowExp += exp;
        // Threshold 1000 with 800 held and 500 added gives 1300: the item upgrades and keeps 300.
        if (nowExp >= equipContent.GrowNeedExp[1])
        {
            var nextEquipContent = HolderManager.m_EquipHolder.GetStaticInfo(equipContent.GrowNextEquip);

            if (nextEquipContent != null)
            {
                data.ItemID = nextEquipContent.Key;
                // The upgrade resets Fumo and reroll state, so the new item can be rerolled again
                // and its ChongzhuStr tie is cleared.
                data.FumoNum = 0;
                data.ChongzhuNum = 0;
                data.ChongzhuStr = string.Empty;

                data.Quality = nextEquipContent.GrowQuality;
                nowExp -= equipContent.GrowNeedExp[1];
                data.ExtraSkill2 = RandomEquipSpecial(nextEquipContent.EquipSpecialID2);
                data.EquipLevel = nextEquipContent.EquipLevel;

                // All attributes are rerolled for the next template's GrowAttrs at its GrowQuality
                // and level, scaled by the current rune EquipAttrAdd.
                data.ClearItemAttr();
                int maxFuwenAttr = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);
                for (int i = 0, iMax = nextEquipContent.GrowAttrs.Count; i < iMax; i++)
                {
                    ItemAttr itemAttr = new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr));
                    itemAttr.Key = nextEquipContent.GrowAttrs[i];
                    float min = 0f;
                    float max = 0f;
                    double value = GetAttrRange(ref min, ref max, nextEquipContent.GrowQuality, (eEquipAttr)itemAttr.Key, nextEquipContent.EquipLevel, nextEquipContent.IsForverMaxAttr, maxFuwenAttr);
                    itemAttr.Value = UnityEngine.Random.Range((float)(value * min), (float)(value * max));
                    data.AddItemAttr(itemAttr, false);
                }
                data.SaveItemAttr();
            }
            // The character is refreshed whenever the threshold is reached, even when no next
            // template exists and the experience just keeps growing.
            AvatarDataManager.GetInst().UpdateAvatarCard();
        }
        data.Exp = nowExp;
    }
}
