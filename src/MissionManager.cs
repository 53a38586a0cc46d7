/*
 * The daily missions. RefreshMissionEveryday draws a new set of missions from the mission table
 * (those whose refresh condition the hero meets), each with a random quality that scales its
 * target and its awards. UpdateMission is called where the game's events happen and counts
 * progress on the missions of that kind. A claimed mission is removed and replaced by a new one;
 * every MISSION_BOX_NUM claims give the mission box.
 */
using System.Collections.Generic;

public class MissionManager : SingletonObject<MissionManager>
{
    /// <summary>
    /// How many missions are offered at once (the mission screen shows six).
    /// </summary>
    private const int MAX_MISSION_NUM = 6;

    /// <summary>
    /// Claims that fill the mission box (the screen shows "MissionNum/10").
    /// </summary>
    private const int MISSION_BOX_NUM = 10;

    /// <summary>
    /// The box item given each time MISSION_BOX_NUM missions are claimed (the icon on the screen).
    /// </summary>
    private const int MISSION_BOX_ITEM = 43000018;

    /// <summary>
    /// RefreshCondition 1: the hero's level must be at least RefreshArg. 0 (or any other) offers
    /// the mission always.
    /// </summary>
    private const byte REFRESH_LEVEL = 1;

    /// <summary>
    /// Weights of the qualities Normal, Green, Blue, Purple and Gold.
    /// </summary>
    private static readonly int[] QUALITY_WEIGHT = new int[] { 40, 30, 15, 10, 5 };

    public void RefreshMissionEveryday()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        forverData.ClearMission(false);
        for (int i = 0; i < MAX_MISSION_NUM; i++)
        {
            if (!AddRandomMission(false))
            {
                break;
            }
        }
        forverData.SaveMission();
        RefreshMediator();
    }

    public void UpdateMission(eMissionType type, int arg)
    {
        List<MissionData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        for (int i = 0, max = list.Count; i < max; i++)
        {
            MissionData data = list[i];
            MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
            if (content == null || (eMissionType)content.CompleteCondition != type || data.IsGetAward)
            {
                continue;
            }
            if (IsCompleted(content, data))
            {
                continue;
            }
            switch (type)
            {
                case eMissionType.ClearMode:
                case eMissionType.KillBoss:
                    if (content.CompleteArg.Count > 0 && content.CompleteArg[0] == arg)
                    {
                        data.Process = 1;
                    }
                    break;
                case eMissionType.KillMonster:
                case eMissionType.Collect:
                    if (content.CompleteArg.Count > 0 && content.CompleteArg[0] == arg)
                    {
                        data.Process = data.Process + 1;
                    }
                    break;
                default:
                    data.Process = data.Process + arg;
                    break;
            }
        }
    }

    public bool IsMissionCompleted(int missionID)
    {
        List<MissionData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        for (int i = 0, max = list.Count; i < max; i++)
        {
            if (list[i].MissionID == missionID)
            {
                MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(missionID);
                return content != null && IsCompleted(content, list[i]);
            }
        }
        return false;
    }

    public int GetMissionExp(MissionData data)
    {
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
        if (content == null)
        {
            return 0;
        }
        return content.AwardExp * data.Quality * SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
    }

    public int GetMissionGold(MissionData data)
    {
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
        if (content == null)
        {
            return 0;
        }
        return content.AwardGold * data.Quality * SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
    }

    public int GetMissionLotteryMoney(MissionData data)
    {
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
        if (content == null)
        {
            return 0;
        }
        return content.AwardPoint * data.Quality;
    }

    /// <summary>
    /// Removes a claimed mission, counts the claim toward the mission box and offers a new mission
    /// in its place.
    /// </summary>
    public void RemoveMission(MissionData data)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        forverData.RemoveMission(data, true);

        int num = forverData.MissionNum + 1;
        if (num >= MISSION_BOX_NUM)
        {
            num = 0;
            SingletonObject<ItemManager>.GetInst().AddItem(MISSION_BOX_ITEM, 1);
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(MISSION_BOX_ITEM, 0, 1);
        }
        forverData.MissionNum = (byte)num;

        AddRandomMission(true);
        RefreshMediator();
    }

    private bool IsCompleted(MissionContent content, MissionData data)
    {
        switch ((eMissionType)content.CompleteCondition)
        {
            case eMissionType.ClearMode:
            case eMissionType.KillBoss:
                return data.Process >= 1;
            case eMissionType.KillMonster:
            case eMissionType.Collect:
                return content.CompleteArg.Count > 1 && data.Process >= content.CompleteArg[1] * data.Quality;
            default:
                return content.CompleteArg.Count > 0 && data.Process >= content.CompleteArg[0] * data.Quality;
        }
    }

    /// <summary>
    /// Adds one mission the hero can get and does not hold yet; false when there is none.
    /// </summary>
    private bool AddRandomMission(bool save)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        List<MissionData> list = forverData.MissionList;

        List<int> candidates = new List<int>();
        foreach (KeyValuePair<int, MissionContent> kvp in HolderManager.m_MissionHolder.GetDict())
        {
            if (kvp.Value.RefreshCondition == REFRESH_LEVEL && level < kvp.Value.RefreshArg)
            {
                continue;
            }
            bool had = false;
            for (int i = 0, max = list.Count; i < max; i++)
            {
                if (list[i].MissionID == kvp.Key)
                {
                    had = true;
                    break;
                }
            }
            if (!had)
            {
                candidates.Add(kvp.Key);
            }
        }
        if (candidates.Count == 0)
        {
            return false;
        }

        MissionData data = new MissionData(AvatarDataManager.GetGameDataString(forverData.gameDataStr, eGameDataType.Mission));
        data.MissionID = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        data.Process = 0;
        data.IsGetAward = false;
        data.Quality = RandomQuality();
        forverData.AddMission(data, save);
        return true;
    }

    private byte RandomQuality()
    {
        int total = 0;
        for (int i = 0; i < QUALITY_WEIGHT.Length; i++)
        {
            total += QUALITY_WEIGHT[i];
        }
        int rand = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < QUALITY_WEIGHT.Length; i++)
        {
            if (rand < QUALITY_WEIGHT[i])
            {
                return (byte)(eItemQuality.Normal + i);
            }
            rand -= QUALITY_WEIGHT[i];
        }
        return (byte)eItemQuality.Normal;
    }

    private void RefreshMediator()
    {
        MissionMediator mediator = SingletonObject<MissionMediator>.GetInst();
        if (mediator.IsOpen)
        {
            mediator.RefreshMission();
        }
    }
}
