/*
 * The relic (the god road's relic node) and its three gem holes. Each hole has a tech level (a
 * ReliceTechContent id chained by nNextID) and exp toward that level's nNeedExp; feeding gems adds
 * exp and RequestUpRelice turns it into levels. A hole is full at its last level with its exp
 * filled; with all three full the relic's full effect (byFullType, nFullArg) is in force and
 * GetExtraArg reports it.
 */
using System.Collections.Generic;

public class ReliceManager : SingletonObject<ReliceManager>
{
    /// <summary>
    /// True when the hero owns a relic and all three holes are full.
    /// </summary>
    public bool IsAllFull()
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null || GetReliceContent() == null)
        {
            return false;
        }
        return IsFull(avatarData.ReliceRedLevel, avatarData.ReliceRedExp)
            && IsFull(avatarData.ReliceGreenLevel, avatarData.ReliceGreenExp)
            && IsFull(avatarData.ReliceYellowLevel, avatarData.ReliceYellowExp);
    }

    /// <summary>
    /// The full effect's argument when it is of this type and in force, otherwise 0.
    /// </summary>
    public int GetExtraArg(eReliceFullType type)
    {
        ReliceContent content = GetReliceContent();
        if (content == null || content.byFullType != (byte)type)
        {
            return 0;
        }
        if (!IsAllFull())
        {
            return 0;
        }
        return content.nFullArg;
    }

    /// <summary>
    /// Applies exp (the hole's exp with the gems just fed already added) to the hole at the tech
    /// level techContent: each filled level moves on to nNextID, the last level keeps at most its
    /// nNeedExp. Saves the hole's level and exp and hands them back in newTechID and exp.
    /// </summary>
    public void RequestUpRelice(ReliceContent reliceContent, ReliceTechContent techContent, EnumGemHoleType type, ref int newTechID, ref int exp, List<stGemConsumeInfo> consumeList)
    {
        bool wasFull = IsAllFull();
        ReliceTechContent tech = techContent;
        while (tech.nNextID != 0 && exp >= tech.nNeedExp)
        {
            ReliceTechContent next = HolderManager.m_ReliceTechHolder.GetStaticInfo(tech.nNextID);
            if (next == null)
            {
                break;
            }
            exp -= tech.nNeedExp;
            tech = next;
        }
        if (tech.nNextID == 0 && exp > tech.nNeedExp)
        {
            exp = tech.nNeedExp;
        }
        newTechID = tech.Key;

        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        switch (type)
        {
            case EnumGemHoleType.GemHoleType_red:
                avatarData.ReliceRedLevel = newTechID;
                avatarData.ReliceRedExp = exp;
                break;
            case EnumGemHoleType.GemHoleType_green:
                avatarData.ReliceGreenLevel = newTechID;
                avatarData.ReliceGreenExp = exp;
                break;
            case EnumGemHoleType.GemHoleType_yellow:
                avatarData.ReliceYellowLevel = newTechID;
                avatarData.ReliceYellowExp = exp;
                break;
        }

        if (newTechID != techContent.Key)
        {
            SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        }
        if (!wasFull && IsAllFull())
        {
            SingletonObject<CPlayer>.GetInst().ReloadRelice(reliceContent.Key);
        }
    }

    private ReliceContent GetReliceContent()
    {
        int reliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        if (reliceID == 0)
        {
            return null;
        }
        return HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
    }

    private bool IsFull(int techID, int exp)
    {
        ReliceTechContent tech = HolderManager.m_ReliceTechHolder.GetStaticInfo(techID);
        return tech != null && tech.nNextID == 0 && exp >= tech.nNeedExp;
    }
}
