/*
 * The offline hang-up. StartHook leaves the current hero hunting from the network time on;
 * CheckOnlineAward turns the whole minutes since the last check (up to the hang-up's limit of
 * MAX_HOURS, EXTRA_MAX_HOURS with the bought extension) into gold, exp and one drop item an hour
 * by the offline table's row for the hero's level, kept in the hero's offline list; StopHook gives
 * that list and ends the hang-up. Times are the network time only (ClientMain.NetTime): when it is
 * unknown, or earlier than a time already recorded (the clock was moved back), the calls return
 * -2 and change nothing.
 */
using System;
using System.Collections.Generic;

public class OfflineManager : SingletonObject<OfflineManager>
{
    private const int MAX_HOURS = 8;
    private const int EXTRA_MAX_HOURS = 16;
    private const int GOLD_ITEM = 41900101;
    private const int EXP_ITEM = 41900104;

    /// <summary>
    /// Starts the hang-up: 0, -1 when one runs already, -2 without a valid network time.
    /// </summary>
    public int StartHook()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID != 0)
        {
            return -1;
        }
        long now = GetNow();
        if (now <= 0 || now < ParseTime(forverData.LastOfflineAwardTime))
        {
            return -2;
        }
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        avatarData.ClearOffline();
        forverData.StartOfflineTime = now.ToString();
        forverData.LastOfflineAwardTime = now.ToString();
        forverData.OfflinePlayerID = avatarData.PlayerID;
        return 0;
    }

    /// <summary>
    /// Ends the hang-up and gives what it earned: 0; -1 when nothing was earned (the hang-up ends
    /// too); -2 without a valid network time (the hang-up goes on).
    /// </summary>
    public int StopHook()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID == 0)
        {
            return -1;
        }
        if (CheckOnlineAward() == -2)
        {
            return -2;
        }
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        List<ItemData> list = new List<ItemData>(avatarData.GetOffItemList());
        forverData.OfflinePlayerID = 0;
        forverData.StartOfflineTime = string.Empty;
        if (list.Count == 0)
        {
            return -1;
        }
        avatarData.ClearOffline();
        for (int i = 0, max = list.Count; i < max; i++)
        {
            int itemID = list[i].ItemID;
            int num = list[i].Num;
            if (num <= 0)
            {
                continue;
            }
            SingletonObject<ItemManager>.GetInst().AddItem(itemID, num);
            if (itemID != EXP_ITEM)
            {
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, 0, num);
            }
        }
        return 0;
    }

    /// <summary>
    /// The hang-up's time so far, capped at its limit, in hours and minutes.
    /// </summary>
    public void GetOfflineTime(ref int hours, ref int minus)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        long start = ParseTime(forverData.StartOfflineTime);
        long now = GetNow();
        if (now <= 0)
        {
            now = ParseTime(forverData.LastOfflineAwardTime);
        }
        int minutes = 0;
        if (forverData.OfflinePlayerID != 0 && start > 0 && now > start)
        {
            minutes = Math.Min((int)((now - start) / TimeSpan.TicksPerMinute), GetMaxMinutes());
        }
        hours = minutes / 60;
        minus = minutes % 60;
    }

    /// <summary>
    /// Adds what the minutes since the last check earned to the hero's offline list: 0; -1 with no
    /// hang-up; -2 without a valid network time or when it is before the last check.
    /// </summary>
    public int CheckOnlineAward()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID == 0)
        {
            return -1;
        }
        long now = GetNow();
        long start = ParseTime(forverData.StartOfflineTime);
        long last = ParseTime(forverData.LastOfflineAwardTime);
        if (last < start)
        {
            last = start;
        }
        if (now <= 0 || start <= 0 || now < last)
        {
            return -2;
        }

        int maxMinutes = GetMaxMinutes();
        int endMinutes = Math.Min((int)((now - start) / TimeSpan.TicksPerMinute), maxMinutes);
        int lastMinutes = Math.Min((int)((last - start) / TimeSpan.TicksPerMinute), maxMinutes);
        if (endMinutes <= lastMinutes)
        {
            return 0;
        }

        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        OfflineContent content = GetContent(avatarData.Level);
        if (content != null)
        {
            int rate = HasExtra() ? 2 : 1;
            int minutes = endMinutes - lastMinutes;
            AddOffline(avatarData, GOLD_ITEM, content.GoldArg * minutes * rate);
            AddOffline(avatarData, EXP_ITEM, content.ExpArg * minutes * rate);
            int drops = endMinutes / 60 - lastMinutes / 60;
            if (content.DorpItem != 0)
            {
                AddOffline(avatarData, content.DorpItem, drops * rate);
            }
            avatarData.SaveOffline();
        }
        forverData.LastOfflineAwardTime = (start + endMinutes * TimeSpan.TicksPerMinute).ToString();
        return 0;
    }

    private void AddOffline(AvatarData avatarData, int itemID, int num)
    {
        if (num <= 0)
        {
            return;
        }
        ItemData data = new ItemData(string.Empty);
        data.ItemID = itemID;
        data.Num = num;
        avatarData.AddOfflineItem(data, false);
    }

    /// <summary>
    /// The offline row whose level range (Level[0] to Level[1]) holds the level.
    /// </summary>
    private OfflineContent GetContent(int level)
    {
        foreach (KeyValuePair<int, OfflineContent> kvp in HolderManager.m_OfflineHolder.GetDict())
        {
            List<int> range = kvp.Value.Level;
            if (range == null || range.Count == 0)
            {
                continue;
            }
            int max = range.Count > 1 ? range[1] : range[0];
            if (level >= range[0] && level <= max)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    private bool HasExtra()
    {
        return CDNData.OpenActivity && SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraOfflineAward == 1;
    }

    private int GetMaxMinutes()
    {
        return (HasExtra() ? EXTRA_MAX_HOURS : MAX_HOURS) * 60;
    }

    private long GetNow()
    {
        return SingletonBehaviour<ClientMain>.GetInst().NetTime.Ticks;
    }

    private long ParseTime(string str)
    {
        long value;
        if (string.IsNullOrEmpty(str) || !long.TryParse(str, out value))
        {
            return 0;
        }
        return value;
    }
}
