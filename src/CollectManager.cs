/*
 * Raises a collection entry's quality by spending the item tied to it, and tells whether any entry
 * can be raised now. QualityUp reads the entry's static data and the avatar's CollectData, then
 * gets the price from GetNeedNum. It spends the items through ItemManager and creates the
 * CollectData on the first raise. It then moves the quality on with GetNextQuality and refreshes
 * the avatar card. ShowRedPoint does the same price check over every static entry without spending
 * anything.
 */
using System.Collections.Generic;

// 图鉴管理
public class CollectManager : SingletonObject<CollectManager>
{
    /// <summary>
    /// Result codes: 0 means raised, -1 means no static data for the ID, -2 means too few items, -3
    /// means already at Red or above.
    /// </summary>
    public int QualityUp(int collectID)
    {
        CollectContent staticData = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
        if (staticData == null)
        {
            return -1;
        }

        int heishi;
        int quality;

        CollectData collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(collectID);
        if (collectData == null)
        {
            // With no record yet, the entry has never been raised, so the price is the Normal tier
            // and the starting quality is 0.
            heishi = GetNeedNum(eItemQuality.Normal, staticData.IsBoss);
            quality = 0;
        }
        else
        {
            quality = collectData.Quality;

            // 满级了
            if (quality >= (int)eItemQuality.Red)
            {
                return -3;
            }

            // The price is for the tier one above the current quality. For example, a boss entry
            // whose next tier is Green costs 4 items; a normal entry would cost 20.
            heishi = GetNeedNum((eItemQuality)(quality + 1), staticData.IsBoss);
        }

        // 道具数量
        int num = SingletonObject<ItemManager>.GetInst().GetItemNum(staticData.ItemID);
        if (num < heishi)
        {
            return -2;
        }

        // Items are taken before the record is created or changed; the check above makes sure the
        // avatar holds at least that many.
        SingletonObject<ItemManager>.GetInst().CostItem(staticData.ItemID, heishi);
        if (collectData == null)
        {
            // A new record is built from the Collect part of the avatar's game data string.
            // AddCollect registers it so later GetCollectData calls find it.
            collectData = new CollectData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Collect));
            collectData.CollectID = collectID;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddCollect(collectData);
        }

        // The quality is only stored after the cost is paid, and UpdateAvatarCard runs after it.
        collectData.Quality = GetNextQuality(quality);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        return 0;
    }

    /// <summary>
    /// Boss prices double at each tier, from 2 for Normal to 128 for Red. Non-boss prices are five
    /// times the boss price, from 10 to 640. Any other quality value falls through to 0.
    /// </summary>
    public int GetNeedNum(eItemQuality quality, bool isBoss)
    {
        if (isBoss == true)
        {
            switch (quality)
            {
                case eItemQuality.Normal:           return 2;
                case eItemQuality.Green:            return 4;
                case eItemQuality.Blue:             return 8;
                case eItemQuality.Purple:           return 16;
                case eItemQuality.Gold:             return 32;
                case eItemQuality.DarkGold:         return 64;
                case eItemQuality.Red:              return 128;
            }
        }
        else
        {
            switch (quality)
            {
                case eItemQuality.Normal:           return 10;
                case eItemQuality.Green:            return 20;
                case eItemQuality.Blue:             return 40;
                case eItemQuality.Purple:           return 80;
                case eItemQuality.Gold:             return 160;
                case eItemQuality.DarkGold:         return 320;
                case eItemQuality.Red:              return 640;
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds one to any quality from Null through DarkGold. Any other value, including Red, gives 0.
    /// </summary>
    public int GetNextQuality(int quality)
    {
        switch ((eItemQuality)quality)
        {
            case eItemQuality.Null:
            case eItemQuality.Normal:
            case eItemQuality.Green:
            case eItemQuality.Blue:
            case eItemQuality.Purple:
            case eItemQuality.Gold:
            case eItemQuality.DarkGold:
                return quality + 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns true as soon as one entry of the given race can be raised with the items on hand; a
    /// race of 0 checks all races.
    /// </summary>
    public bool ShowRedPoint(byte byRace)
    {
        var staticDatas = HolderManager.m_CollectHolder.GetDict();
        int needNum, quality;
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        Dictionary<int, CollectData> tmpData = new Dictionary<int, CollectData>();

        int tmpID = 0;
        // Maps each owned record by CollectID so the loop below can look it up; records with ID 0
        // are skipped, and a repeated ID would make Dictionary.Add throw.
        for (int i = 0, j = avatarData.CollectData.Count; i < j; ++i)
	    {
            tmpID = avatarData.CollectData[i].CollectID;
            if (tmpID == 0)
            {
                continue;
            }

            tmpData.Add(tmpID, avatarData.CollectData[i]);
	    }

        foreach (var staticData in staticDatas)
        {
            if (byRace != 0 && byRace != staticData.Value.Race)
            {
                continue;
            }

            needNum = 0;
            if (tmpData.ContainsKey(staticData.Key))
            {
                quality = tmpData[staticData.Key].Quality;

                // 满级了
                if (quality >= (int)eItemQuality.Red)
                {
                    continue;
                }

                needNum = GetNeedNum((eItemQuality)(quality + 1), staticData.Value.IsBoss);
            }
            else
            {
                needNum = GetNeedNum(eItemQuality.Normal, staticData.Value.IsBoss);
                quality = 0;
            }

            // 道具数量
            int num = SingletonObject<ItemManager>.GetInst().GetItemNum(staticData.Value.ItemID);
            // The first affordable entry ends the search, so the order of the static dictionary
            // does not change the result.
            if (num >= needNum)
            {
                return true;
            }
        }

        return false;
    }
}
