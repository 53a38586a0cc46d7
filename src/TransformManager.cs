/*
 * Combines three bag items into a new item or equipment for a fixed gold fee. TransferItem checks
 * gold, material count, bag space and held quantities. It then takes the first transform recipe
 * whose materials match, rolls a luck-scaled tier and creates the result, and only then deducts
 * gold and consumes the materials. MultiTransfer turns a list of item IDs into bag entries,
 * pre-checks them and hands them to TransferItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransformManager : SingletonObject<TransformManager>
{
    //结晶需要的金币数量
    public int TransformGold()
    { return 100000; }

    /// <summary>
    /// Returns the created item, or null with errorCode set: 1 not enough gold, 2 not exactly three
    /// materials, 4 bag full, 5 too few held, 3 no recipe produced a result. Checks run in that
    /// order, so an earlier failure hides later ones.
    /// </summary>
    public ItemData TransferItem(List<ItemData> datas, ref int errorCode)
    {
        errorCode = 0;
        int costGold = TransformGold();
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold < costGold)
        {
            errorCode = 1;
            return null;
        }

        if (datas.Count != 3)
        {
            errorCode = 2;
            return null;
        }

        if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
        {
            errorCode = 4;
            return null;
        }

        //材料个数检查
        Dictionary<int, int> collect = new Dictionary<int, int>();
        // Counts each ItemID so duplicates are checked together; three copies of item 5 need
        // GetItemNum(5) to be at least 3.
        for (int i = 0, max = datas.Count; i < max; i++)
        {
            if (!collect.ContainsKey(datas[i].ItemID))
                collect.Add(datas[i].ItemID, 1);
            else
                collect[datas[i].ItemID]++;
        }

        foreach (var p in collect)
        {
            if(SingletonObject<ItemManager>.GetInst().GetItemNum(p.Key) < p.Value)
            {
                errorCode = 5;
                return null;
            }
        }

        //结晶逻辑
        ItemData newItem = null;
        // Recipes are tried in dictionary iteration order, and the first one that yields an item
        // ends the loop.
        Dictionary<int, TransformContent> dict = HolderManager.m_TransformHolder.GetDict();
        int luck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
        foreach(KeyValuePair<int, TransformContent> p in dict)
        {
            // Type 1 needs three identical items whose qualities equal list[1] of each material
            // slot's first entry; items with equip type 7 are skipped.
            if(p.Value.TransType == 1) //同一装备
            {
                //材料检查
                if (datas[0].ItemID != datas[1].ItemID || datas[1].ItemID != datas[2].ItemID)
                    continue;
                if (datas[0].Quality != p.Value.Materials1[0].list[1]
                    || datas[1].Quality != p.Value.Materials2[0].list[1]
                    || datas[2].Quality != p.Value.Materials3[0].list[1])
                    continue;
                //玩法检查
                EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(datas[0].ItemID);
                if (equip != null
                    && equip.EquipType == 7)
                    continue;
                //随机概率检查
                int randNum = UnityEngine.Random.Range(0, 100);
                // Random.Range gives 0 to 99 and luck scales the thresholds: with luck 500 the low
                // tier needs a roll below 1.5 (0 or 1) and the normal tier a roll below 15. A tier
                // whose first reward entry lacks list[0] equal to 3 is passed over for the next,
                // ending at high.
                if (randNum < 1.0f * (1.0f + luck / 1000.0f)
                    && p.Value.GetLow[0].list[0] == 3)
                {
                    // The reward's list[1] becomes the first CreateEquip argument; the item ID and
                    // equip level come from the first material.
                    newItem = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)p.Value.GetLow[0].list[1], datas[0].ItemID, datas[0].EquipLevel);
                    SingletonObject<ItemManager>.GetInst().AddEquip(newItem);
                    break;
                }
                else if (randNum < 10.0f * (1.0f + luck / 1000.0f)
                    && p.Value.GetNormal[0].list[0] == 3)
                {
                    newItem = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)p.Value.GetNormal[0].list[1], datas[0].ItemID, datas[0].EquipLevel);
                    SingletonObject<ItemManager>.GetInst().AddEquip(newItem);
                    break;
                }
                else if (p.Value.GetHigh[0].list[0] == 3)
                {
                    newItem = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)p.Value.GetHigh[0].list[1], datas[0].ItemID, datas[0].EquipLevel);
                    SingletonObject<ItemManager>.GetInst().AddEquip(newItem);
                    break;
                }
            }
            else if(p.Value.TransType == 3) //异装备
            {
                // Type 3 accepts a slot when any of its entries lists the material's ItemID, and
                // builds the result from GetHigh[0].list[0] without a roll.
                if(!IsContainItem(p.Value.Materials1, datas[0].ItemID))
                { continue; }
                if(!IsContainItem(p.Value.Materials2, datas[1].ItemID))
                { continue; }
                if(!IsContainItem(p.Value.Materials3, datas[2].ItemID))
                { continue; }
                newItem = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)1, p.Value.GetHigh[0].list[0], datas[0].EquipLevel);
                SingletonObject<ItemManager>.GetInst().AddEquip(newItem);
                break;
            }
            else if(p.Value.TransType == 2)
            {
                // Type 2 matches slots like type 3, then rolls a tier and grants one random entry
                // of that tier's list as a plain item.
                if(!IsContainItem(p.Value.Materials1, datas[0].ItemID))
                { continue; }
                if(!IsContainItem(p.Value.Materials2, datas[1].ItemID))
                { continue; }
                if(!IsContainItem(p.Value.Materials3, datas[2].ItemID))
                { continue; }
                //随机概率检查
                int randNum = UnityEngine.Random.Range(0, 100);
                int randIndex = 0;
                // A tier is skipped when its first entry's list[0] is 0.
                if (randNum < 1.0f * (1.0f + luck / 1000.0f)
                    && p.Value.GetLow[0].list[0] != 0)
                {
                    randIndex = UnityEngine.Random.Range(0, p.Value.GetLow.Count);
                    int itemID = p.Value.GetLow[randIndex].list[0];
                    newItem = SingletonObject<ItemManager>.GetInst().AddItem(itemID, 1);
                    break;
                }
                else if (randNum < 10.0f * (1.0f + luck / 1000.0f)
                    && p.Value.GetNormal[0].list[0] != 0)
                {
                    randIndex = UnityEngine.Random.Range(0, p.Value.GetNormal.Count);
                    int itemID = p.Value.GetNormal[randIndex].list[0];
                    newItem = SingletonObject<ItemManager>.GetInst().AddItem(itemID, 1);
                    break;
                }
                else if (p.Value.GetHigh[0].list[0] != 0)
                {
                    randIndex = UnityEngine.Random.Range(0, p.Value.GetHigh.Count);
                    int itemID = p.Value.GetHigh[randIndex].list[0];
                    newItem = SingletonObject<ItemManager>.GetInst().AddItem(itemID, 1);
                    break;
                }
                // Reached when all three tiers are skipped; the search stops without a result, so
                // the call returns error 3 even if a later recipe would match.
                break;
            }
        }

        if (newItem == null)
        {
            errorCode = 3;
            return null;
        }

        //消耗数值扣除
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-costGold);
        int itemId = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            itemId = datas[i].ItemID;
            // An entry with Num of 1 or less is removed whole; otherwise one unit is taken by ID.
            if (datas[i].Num <= 1)
                SingletonObject<ItemManager>.GetInst().RemoveItem(datas[i]);
            else
                SingletonObject<ItemManager>.GetInst().CostItem(itemId, 1);
        }

        return newItem;
    }

    /// <summary>
    /// True when any entry's list[0] equals itemID; an empty slot list matches nothing.
    /// </summary>
    private bool IsContainItem(List<BaseIntContent> materials, int itemID)
    {
        for (int i = 0; i < materials.Count; i++ )
        {
            if(materials[i].list[0] == itemID)
            { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns false on any pre-check failure. newData receives TransferItem's result, which is
    /// null on failure, and success means error code zero.
    /// </summary>
    public bool MultiTransfer(List<int> itemList, ref ItemData newData)
    {
        // Lists longer than three pass this check, but TransferItem then reports code 2.
        if (itemList.Count < 3)
        { return false; }

        for (int i = 0; i < itemList.Count; i++ )
        {
            // Integer division by ten million keeps the leading ID digits as the item prefix.
            // Equipment IDs are rejected, and IDs of the other prefix need static item data.
            if(itemList[i]/10000000 == (int)eItemPrefixID.ITEM_EQUIP)
            { return false; }

            if(itemList[i]/10000000 == (int)eItemPrefixID.ITEM_OTHER)
            {
                ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemList[i]);
                if(content == null)
                { return false; }
            }
        }

        Dictionary<int, int> collect = new Dictionary<int,int>();
        for(int i = 0; i < itemList.Count; i++)
        {
            if (!collect.ContainsKey(itemList[i]))
                collect.Add(itemList[i], 1);
            else
                collect[itemList[i]]++;
        }

        foreach (var p in collect)
        {
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(p.Key) < p.Value)
            {
                return false;
            }
        }

        // Each ID is resolved to a bag entry through FindItem. Any ID without static data or a bag
        // entry shortens the list and fails the count check below.
        List<ItemData> datas = new List<ItemData>();
        for(int i = 0; i < itemList.Count; i++)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemList[i]);
            if(content != null)
            {
                ItemData item = SingletonObject<ItemManager>.GetInst().FindItem(itemList[i]);
                if(item != null)
                {
                    datas.Add(item);
                }
            }
        }

        if(datas.Count != itemList.Count)
        { return false; }

        int errorCode = 0;
        newData = TransferItem(datas, ref errorCode);
        return errorCode == 0;
    }
}
