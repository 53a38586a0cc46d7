/*
 * The main story: the hero's MainStoryID names the current step (MainStoryContent). A click on the
 * step's town NPC (HomeNpcID) plays the step once its conditions hold: the step moves on to
 * NextStory and the dialogue whose first talk row has the step's key plays; after it the step's
 * script runs (ScriptID, which may lead into a battle) or, without one, the caller's end callback
 * restores the town. While the conditions don't hold, the step's tip shows and the NPC acts as
 * usual.
 */
using System.Collections.Generic;

public class MainStoryManager : SingletonObject<MainStoryManager>
{
    /// <summary>
    /// Condition: the hero's level is at least Arg.
    /// </summary>
    private const int CONDITION_LEVEL = 1;

    /// <summary>
    /// Condition: the challenge Arg has been cleared.
    /// </summary>
    private const int CONDITION_CHALLENGE = 2;

    /// <summary>
    /// True when the click on this NPC started the main story (the NPC's own action is skipped).
    /// </summary>
    public bool CheckMainStory(int npcID, RegisterEvent overCallback)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        MainStoryContent story = HolderManager.m_MainStoryHolder.GetStaticInfo(avatarData.MainStoryID);
        if (story == null || story.HomeNpcID != npcID)
        {
            return false;
        }
        if (!IsConditionMet(story))
        {
            if (story.Tips != 0)
            {
                Common.ShowTip(story.Tips);
            }
            return false;
        }

        avatarData.MainStoryID = story.NextStory;
        int scriptID = story.ScriptID;
        int overTip = story.OverTip;
        SingletonObject<CStoryManage>.GetInst().SetInitStoryEffect((uint)story.Key, (object[] args) =>
        {
            if (overTip != 0)
            {
                Common.ShowTip(overTip);
            }
            if (scriptID != 0)
            {
                ScriptManager.RequestScript((uint)scriptID);
            }
            else if (overCallback != null)
            {
                overCallback(args);
            }
        }, null);
        return true;
    }

    private bool IsConditionMet(MainStoryContent story)
    {
        if (story.Condition == null)
        {
            return true;
        }
        for (int i = 0, max = story.Condition.Count; i < max; i++)
        {
            int arg = (story.Arg != null && i < story.Arg.Count) ? story.Arg[i] : 0;
            switch (story.Condition[i])
            {
                case CONDITION_LEVEL:
                    if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < arg)
                    {
                        return false;
                    }
                    break;
                case CONDITION_CHALLENGE:
                    // A challenge has a record once its entry is shown; First drops to 0 when it is cleared.
                    ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
                    if (!forverData.IsContainChallengeID(arg) || forverData.GetBattleData(arg).First != 0)
                    {
                        return false;
                    }
                    break;
            }
        }
        return true;
    }
}
