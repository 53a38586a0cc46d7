/*
 * Tracks the player's stocked Tanxian stages and runs them. Each entry in MyAvatarData.TanxianData
 * carries Times, the attempts left on the current copy, and Multi, the extra copies stacked on it.
 * AddTanxianData stacks a copy, and EnterBattle spends an attempt and loads the battle.
 * ChallengeSuccess spends a copy after a win unless entering already did, and
 * m_copyConsumedOnEnter carries that fact between the two calls.
 */
using System.Collections.Generic;
using UnityEngine;
  
public class TanxianManager : SingletonObject<TanxianManager>
{
    //当前探险关卡数据  
    public TanxianData m_currTanxianData;
    //进入战斗时是否已消耗当前份数
    private bool m_copyConsumedOnEnter;

    public TanxianManager()
    {
    }

    //添加探险关卡数据
    public void AddTanxianData(int tanxianID)
    {
        TanxianContent content = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
        if (content == null)
            return;

        AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;

        TanxianData tData = myAvatarData.GetTanxianData(tanxianID);
        if (tData != null)
        {
            // A duplicate add stacks onto the existing entry instead of creating a second one,
            // capped at 99.
            tData.Multi++;
            if (tData.Multi > 99) //最大数99
            {
                tData.Multi = 99;
            }
        }
        else
        {
            // A new entry starts with a full set of attempts from ResetTimes.
            TanxianData multiData = new TanxianData(AvatarDataManager.GetGameDataString(myAvatarData.gameDataStr, eGameDataType.Tanxian));
            multiData.TanxianID = tanxianID;
            multiData.Times = ResetTimes(tanxianID);
            myAvatarData.AddTanxianItem(multiData, true); 
        } 
    } 
    //开始战斗 
    public void EnterBattle(TanxianData tanxianData)
    { 
        m_currTanxianData = tanxianData;
        m_copyConsumedOnEnter = false;
        int tanxianID = tanxianData.TanxianID;
        List<TanxianData> TanxianList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.TanxianData;
        for (int i = 0, iMax = TanxianList.Count; i < iMax; i++)
        {
            if (TanxianList[i].TanxianID == tanxianID)
            {
                // Running out of attempts spends a copy right away: the last copy removes the
                // entry, otherwise Multi drops and attempts refill. Example: Times 1 and Multi 2
                // become Times 0, then Multi 1 with Times refilled.
                TanxianList[i].Times--;
                if (TanxianList[i].Times <= 0)
                {
                    m_copyConsumedOnEnter = true;
                    if (TanxianList[i].Multi <= 0)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveTanxianItem(TanxianList[i]); 
                    }
                    else
                    {
                        TanxianList[i].Multi--;
                        TanxianList[i].Times = ResetTimes(tanxianID);
                    }
                }

                TanxianContent content = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
                if (content != null)
                {
                    // The battle loads only when both the stage and its challenge exist in static
                    // data. Otherwise the attempt is still spent but no scene change happens.
                    SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = content.ChallengeID;
                    ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(content.ChallengeID);
                    if (challengeContent != null)
                    { 
                        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, () =>
                        {
                            SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)challengeContent.MapID, true);
                        }, true, "0");
                    }
                } 
                break;
            }
        }
    }

    /// <summary>
    /// Attempts per copy are the stage's Num plus any ChallengeNum bonus from FuwenManager, or 0
    /// for an unknown stage.
    /// </summary>
    private int ResetTimes(int tanxianID)
    {
        TanxianContent content = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
        if (content != null)
        {
            int addnum = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ChallengeNum);
            return content.Num + addnum;
        }
        return 0;
    }

    //副本挑战胜利，战斗检查
    public bool ChallengeSuccess()
    {
        TanxianData tanxianData = SingletonObject<TanxianManager>.GetInst().m_currTanxianData;

        // Skipped when EnterBattle already spent a copy, so one battle never spends two. The flag
        // is cleared either way.
        if (tanxianData != null && !m_copyConsumedOnEnter)
        {
            if (tanxianData.Multi <= 0)
            {
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveTanxianItem(tanxianData);
            }
            else
            {
                tanxianData.Multi--;
                tanxianData.Times = ResetTimes(tanxianData.TanxianID);
            }  
        }
        m_copyConsumedOnEnter = false;

        // Returns false only while the entry still has copies, and true when none remain or no
        // stage is current. Example: with Multi 2 and Times 3, entering leaves Times 2 and winning
        // drops Multi to 1, so the result is false.
        if (tanxianData != null && tanxianData.Multi > 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// 副本名称
    /// </summary>
    /// <param name="tanxianID"></param>
    /// <returns></returns>
    public string GetTanxianName(int tanxianID)
    {
        TanxianContent content = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
        if (content == null)
            return string.Empty;
        // The quality color comes from Star, and the name is wrapped in [color] and [-] tags. An
        // unknown ID gives an empty string.
        Color color = Common.GetQualityColor(content.Star);
        string name =  "[" + Common.GetColorString(color) + "]" + Common.GetText(content.Name) + "[-]";
        return name;
    }
}
