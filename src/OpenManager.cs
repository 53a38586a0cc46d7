/*
 * Which game systems are open, from the open table (SingletonObject). A row opens from the start
 * (condition 0) or once the hero reaches a level (condition 1, Arg[0]); an id with no row counts
 * as open. InitOpenDict takes the state of a hero as it is loaded; CheckOpen, on each visit to
 * the home hub, announces every system opened since (SystemOpenMediator).
 */
using System.Collections.Generic;

public class OpenManager : SingletonObject<OpenManager>
{
    private const byte CONDITION_NONE = 0;
    private const byte CONDITION_LEVEL = 1;

    private Dictionary<int, bool> m_openDict = new Dictionary<int, bool>();

    /// <summary>Takes the open state of the hero just loaded (or just made), announcing nothing.</summary>
    public void InitOpenDict(bool bNewPlayer)
    {
        m_openDict.Clear();
        foreach (OpenContent content in HolderManager.m_OpenHolder.GetDict().Values)
        {
            m_openDict[content.Key] = IsConditionMet(content);
        }
    }

    public bool IsOpen(int openID)
    {
        bool open;
        if (m_openDict.TryGetValue(openID, out open))
        {
            return open;
        }
        OpenContent content = HolderManager.m_OpenHolder.GetStaticInfo(openID);
        return content == null || IsConditionMet(content);
    }

    /// <summary>Opens what now meets its condition and announces it.</summary>
    public void CheckOpen()
    {
        foreach (OpenContent content in HolderManager.m_OpenHolder.GetDict().Values)
        {
            bool open;
            if (m_openDict.TryGetValue(content.Key, out open) && open)
            {
                continue;
            }
            open = IsConditionMet(content);
            m_openDict[content.Key] = open;
            if (open)
            {
                SingletonObject<SystemOpenMediator>.GetInst().SetOpen(content.Key);
            }
        }
    }

    private bool IsConditionMet(OpenContent content)
    {
        switch (content.Condition)
        {
            case CONDITION_NONE:
                return true;
            case CONDITION_LEVEL:
                AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
                return data != null && content.Arg != null && content.Arg.Count > 0 && data.Level >= content.Arg[0];
        }
        return false;
    }
}
