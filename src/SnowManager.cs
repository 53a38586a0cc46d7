/*
 * Draws one award from the snow award table by weighted lottery and builds the matching ItemData,
 * reporting the chosen table key through awardID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SnowManager : SingletonObject<SnowManager>
{
    public ItemData RandomItem(ref int awardID)
    {
        Dictionary<int, SnowAwardContent> snowInfo = HolderManager.m_SnowAwardHolder.GetDict();
        int lotteryNum = UnityEngine.Random.Range(0, 10000);
        int randomIndex = 0;
        ItemData itemData = null;

        // The odds of the entries form consecutive ranges over 0..9999. For example, odds 3000 and
        // 7000 send rolls 0-2999 to the first entry and 3000-9999 to the second. A roll at or
        // above the sum of all odds returns null with awardID unchanged.
        foreach (var info in snowInfo)
        {
            if (lotteryNum >= randomIndex & lotteryNum < (randomIndex + info.Value.odds))
            {
                awardID = info.Key;
                // The branch is picked by AwardList[0] / 10000000: 3 goes through CreateEquip with
                // AwardList[1] as a byte and locks the item, and 4 builds an item with count 1.
                // Any other result returns null with awardID already set.
                if ((info.Value.AwardList[0] / 10000000) == 3)
                {
                    itemData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)info.Value.AwardList[1], info.Value.AwardList[0], 1000, false, 0, null, true);
                    itemData.IsLocked = 1;
                }
                else if ((info.Value.AwardList[0] / 10000000) == 4)
                {
                    itemData = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
                    itemData.ItemID = info.Value.AwardList[0];
                    itemData.Num = 1;
                    itemData.IsNew = true;
                }
                return itemData;
            }
            randomIndex += info.Value.odds;
        }

        return null;
    }
}
