/*
 * Lasting achievements. UpdateAchieve is called where the game's events happen (level up, a
 * cleared challenge, a forever-tower wave) and records progress on every achievement of that
 * kind: ClearMode and KillBoss need the one id named by UnLockArg, the others count up to
 * UnLockArg. An achievement that becomes complete shows the unlock pop-up; its diamond award is
 * taken on the achievement screen.
 */
using System.Collections.Generic;

public class AchieveManager : SingletonObject<AchieveManager>
{
    /// <summary>
    /// Walks every achievement row whose UnLockCondition equals type. Rows that are already
    /// complete are skipped, so a finished achievement does not bring up the pop-up again.
    /// </summary>
    public void UpdateAchieve(eAchieveType type, int arg)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        Dictionary<int, AchieveContent> dict = HolderManager.m_AchieveHolder.GetDict();
        foreach (KeyValuePair<int, AchieveContent> kvp in dict)
        {
            AchieveContent content = kvp.Value;
            if ((eAchieveType)content.UnLockCondition != type)
            {
                continue;
            }
            AchieveData data = GetAchieveData(kvp.Key);
            // An achievement with no saved record counts as progress 0.
            int process = data == null ? 0 : data.Process;
            if (IsCompleted(content, process))
            {
                continue;
            }
            switch (type)
            {
                case eAchieveType.ClearMode:
                case eAchieveType.KillBoss:
                    // Only the exact id counts. For example, UnLockArg 3005 with arg 3005 sets
                    // progress to 1, which completes it at once.
                    if (arg != content.UnLockArg)
                    {
                        continue;
                    }
                    process = 1;
                    break;
                default:
                    // For counting kinds, arg is the new total rather than a step, and progress
                    // only rises. With saved progress 4, arg 3 is ignored; arg 6 stores 6, and
                    // with UnLockArg 5 that completes the achievement.
                    if (arg <= process)
                    {
                        continue;
                    }
                    process = arg;
                    break;
            }
            // The first progress creates a record under a fresh record string taken from
            // forverData and adds it to the unlocked list. Later progress only overwrites Process.
            if (data == null)
            {
                data = new AchieveData(AvatarDataManager.GetGameDataString(forverData.gameDataStr, eGameDataType.Achieve));
                data.AchieveID = kvp.Key;
                data.IsGetAward = false;
                data.Process = process;
                forverData.AddUnlockAchieve(data, true);
            }
            else
            {
                data.Process = process;
            }
            if (IsCompleted(content, process))
            {
                AchieveUnLockMediator unlock = SingletonObject<AchieveUnLockMediator>.GetInst();
                unlock.UnLockAchievement((uint)kvp.Key);
                // The pop-up is opened only while it is closed, so a second completion in the same
                // call does not open it again.
                if (!unlock.IsOpen)
                {
                    unlock.Open();
                }
            }
        }
    }

    /// <summary>
    /// Returns false when the row or the saved record is missing.
    /// </summary>
    public bool IsAchieveCompleted(int achieveID)
    {
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(achieveID);
        AchieveData data = GetAchieveData(achieveID);
        if (content == null || data == null)
        {
            return false;
        }
        return IsCompleted(content, data.Process);
    }

    /// <summary>
    /// Linear search of the unlocked list by id. Returns null for an achievement that has never
    /// made progress.
    /// </summary>
    private AchieveData GetAchieveData(int achieveID)
    {
        List<AchieveData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        for (int i = 0, max = list.Count; i < max; i++)
        {
            if (list[i].AchieveID == achieveID)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// ClearMode and KillBoss are done at progress 1. Other kinds are done when progress reaches
    /// UnLockArg, for example 10 of 10.
    /// </summary>
    private bool IsCompleted(AchieveContent content, int process)
    {
        switch ((eAchieveType)content.UnLockCondition)
        {
            case eAchieveType.ClearMode:
            case eAchieveType.KillBoss:
                return process >= 1;
            default:
                return process >= content.UnLockArg;
        }
    }
}
