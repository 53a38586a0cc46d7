/*
 * Returns AwardRare of the player's current title from static title data, or 0 when that title has
 * no entry.
 */
using UnityEngine;

public class TitleManager : SingletonObject<TitleManager>
{
    public int GetExtraPerfectArg()
    {
        int arg = 0;
        int titleID = SingletonObject<AvatarDataManager>.GetInst().ForverData.TitleID;
        TitleContent content = HolderManager.m_TitleHolder.GetStaticInfo(titleID);
        if (content != null)
            arg = content.AwardRare;

        return arg;
    }
}
