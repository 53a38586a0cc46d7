/*
 * Manages the player's Wenshen state held in AvatarDataManager: level, experience, soul and the
 * items equipped in slots. Xianji consumes bag items for experience and passes the total to
 * AddExp, which walks the experience table up through levels. The other methods read the same
 * table and data for display. GetMaxExp gives the next threshold, WenshenAttr the current level's
 * Attr, GetName a colour-tagged item name, and ShowRedPoint whether any consumable material
 * exists. Each change is followed by UpdateAvatarCard so the card reflects the new values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 问神管理
/// </summary>
public class WenshenManager : 
    SingletonObject<WenshenManager>
{
	public WenshenManager()
	{
	}

    /// <summary>
    /// Every item in the list is removed, but only those whose static Sort is 12 give experience.
    /// Items whose ID divided by 10000000 equals ItemType.Wenshen are skipped and kept. The total
    /// is then raised by the time-gift bonus, read in units of 1/10000. For example, a bonus of
    /// 2500 multiplies 400 experience by 1.25, giving 500.
    /// </summary>
    public void Xianji(List<ItemData> itemList)
    {
        int totalExp = 0;
        for (int i=0;i<itemList.Count; ++i)
        {
            int itemID = itemList[i].ItemID;
            int type = itemID / 10000000;
            if (type == (int)ItemType.Wenshen)
            {
                continue;
            }

            int ratio = 1;
            if (itemList[i].IsSpecial == 2) // 进阶物品
            {
                ratio = 5;
            }
            else if (itemList[i].IsSpecial == 3) // 进阶物品
            {
                ratio = 100;
            }
            ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (ic != null && ic.Sort == 12)
            {
                totalExp += ic.ExtraArg * ratio;
            }
            SingletonObject<ItemManager>.GetInst().RemoveItem(itemList[i], false, true);
        }
        // The bag is saved once, after all removals.
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();
        int timeGiftAdd = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.Exp);
        totalExp = (int)(totalExp * (1 + timeGiftAdd / 10000f));
        this.AddExp(totalExp);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
    }

    /// <summary>
    /// Does nothing when the level is already at the highest Level in the table. Otherwise,
    /// experience above each next level's Exp threshold is subtracted level by level. For example,
    /// at level 3 with 50 exp, gaining 200 against a level 4 threshold of 180 gives level 4 with 70
    /// left, then stops if 70 is below level 5's threshold.
    /// </summary>
    private void AddExp(int exp)
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        int subExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenExp;
        Dictionary<int, WenshenExpContent> wenshenExpDict = HolderManager.m_WenshenExpHolder.GetDict();
        
        // 获取最大等级
        int maxLevel = 0;
        foreach (KeyValuePair<int, WenshenExpContent> kvp in wenshenExpDict)
        {
            if (kvp.Value.Level >= maxLevel)
            {
                maxLevel = kvp.Value.Level;
            }
        }
        if (level >= maxLevel)
        {
            return;
        }

        subExp += exp;
        while (true)
        {
            bool shouldBreak = false;
            // Scans the whole table for the row of the next level. If no such row exists,
            // shouldBreak stays false and the level is below max, so the loop would not end.
            foreach (KeyValuePair<int, WenshenExpContent> kvp in wenshenExpDict)
            {
                if (kvp.Value.Level == level + 1)
                {
                    if (subExp >= kvp.Value.Exp)
                    {
                        if (level < maxLevel)
                        {
                            level += 1;
                            if (level >= maxLevel)
                            {
                                // On reaching max level, the remaining experience is set to that
                                // level's threshold, not the leftover.
                                subExp = kvp.Value.Exp;
                            }
                            else
                            {
                                subExp -= kvp.Value.Exp;
                            }
                        }
                    }
                    else
                    {
                        shouldBreak = true;
                    }
                    break;
                }
            }

            if (level >= maxLevel)
            {
                break;
            }
            if (shouldBreak)
            {
                break;
            }
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel = level;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenExp = subExp;
    }

    /// <summary>
    /// Soul may not exceed WenshenLevel times 1000. A change that would pass the cap is ignored
    /// entirely, not clamped. For example, at level 3 with 2950 soul, adding 100 gives 3050, so
    /// nothing changes. Negative amounts pass whenever the result stays within the cap.
    /// </summary>
    public void AddSoul(int soul)
    {
        int oldWenshenSul = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenSoul;
        int oldValue = oldWenshenSul / 100;
        if (oldWenshenSul + soul > SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel * 1000)
        {
            //only can cost,don't add
            return;
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenSoul = oldWenshenSul + soul;

        // 自己的问神战力改变
        int newValue = (oldWenshenSul + soul) / 100;
        // The card is refreshed only when the value crosses a multiple of 100. For example, 2950
        // to 3000 changes the bucket from 29 to 30.
        if (oldValue != newValue)
        {
            SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        }
    }

    /// <summary>
    /// 装备问神
    /// </summary>
    /// <param name="data"></param>
    public void EquipWenshen(ItemData data, int wenshenID)
    {
        WenshenContent wc = HolderManager.m_WenshenHolder.GetStaticInfo(wenshenID);
        if (wc == null)
        {
            return;
        }

        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        if (wc.UnlockLevel > level)
        {
            return;
        }

        List<ItemData> wenshenList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData;
        for (int i = 0; i < wenshenList.Count; ++i)
        {
            if (wenshenList[i].Pos == wenshenID)
            {
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddItem(wenshenList[i], true);
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveWenshen(wenshenList[i]);
                break;
            }
        }

        if (data != null)
        {
            SingletonObject<ItemManager>.GetInst().RemoveItem(data, true, false);
            // Pos records the slot number, which is how the loop above finds an equipped item.
            data.Pos = wenshenID;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddWenshen(data, true);
        }
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
    }

    /// <summary>
    /// 获取下一级最大经验
    /// </summary>
    /// <returns></returns>
    public int GetMaxExp()
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;

        Dictionary<int, WenshenExpContent> wenshenExpDict = HolderManager.m_WenshenExpHolder.GetDict();
        foreach (KeyValuePair<int, WenshenExpContent> kvp in wenshenExpDict)
        {
            if (kvp.Value.Level == level + 1)
            {
                return kvp.Value.Exp;
            }
        }

        int maxLevel = 0;
        foreach (KeyValuePair<int, WenshenExpContent> kvp in wenshenExpDict)
        {
            if (kvp.Value.Level >= maxLevel)
            {
                maxLevel = kvp.Value.Level;
            }
        }

        if (maxLevel >= 50) // 最大开放等级 
        {
            return 0;
        }
        WenshenExpContent wec = HolderManager.m_WenshenExpHolder.GetStaticInfo(maxLevel);
        if (wec != null)
        {
            return wec.Exp;
        }
        return 0;
    }

    /// <summary>
    /// Returns the Attr of the row for the current level, or 0 when the level has no row.
    /// </summary>
    public int WenshenAttr()
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        Dictionary<int, WenshenExpContent> wenshenExpDict = HolderManager.m_WenshenExpHolder.GetDict();
        foreach (KeyValuePair<int, WenshenExpContent> kvp in wenshenExpDict)
        {
            if (kvp.Value.Level == level)
            {
                return kvp.Value.Attr;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns an empty string for an unknown item. The name is wrapped in a colour tag for the
    /// item's quality and closed by NGUI's "[-]". For Sort 12, a prefix text chosen by IsSpecial
    /// (3, 2 or other) is added before the name.
    /// </summary>
    public string GetName(ItemData data)
    {
        string str = string.Empty;
        ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (ic != null)
        {
            Color color = Common.GetQualityColor(ic.Quality);
            if (ic.Sort == 12)
            {
                if (data.IsSpecial == 3)
                {
                    str = "[" + Common.GetColorString(color) + "]" + Common.GetText(7300009) + " " + Common.GetText(ic.Name) + "[-]";
                }
                else if (data.IsSpecial == 2)
                {
                    str = "[" + Common.GetColorString(color) + "]" + Common.GetText(7300008) + " " + Common.GetText(ic.Name) + "[-]";
                }
                else
                {
                    str = "[" + Common.GetColorString(color) + "]" + Common.GetText(7300007) + " " + Common.GetText(ic.Name) + "[-]";
                }
            }
            else
            {
                str = "[" + Common.GetColorString(color) + "]" + Common.GetText(ic.Name) + "[-]";
            }
        }
        return str;
    }

    /// <summary>
    /// False at level 50 or above. Otherwise true when the bag holds any Material-type item whose
    /// Sort is 12, the kind Xianji turns into experience.
    /// </summary>
    public bool ShowRedPoint()
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        if (level >= 50)
        {
            return false;
        }
        else
        {
            List<ItemData> itemData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            for (int i=0;i<itemData.Count; ++i)
            {
                if (itemData[i].ItemID / 10000000 == (int)ItemType.Material)
                {
                    ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(itemData[i].ItemID);
                    if (ic != null && ic.Sort == 12)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
