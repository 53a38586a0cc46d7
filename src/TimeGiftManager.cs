/*
 * Runs timed gift buffs stored in ForverData.TimeGiftList. Start arms each gift's timer from its
 * saved Time, Update removes expired gifts and saves remaining times, and GetTimeGiftArg sums
 * active buff amounts by type. UpdateCallback is invoked after Start and whenever a gift is
 * removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeGiftManager : SingletonObject<TimeGiftManager>
{
    public Action UpdateCallback;
    private Timer m_pSaveTimer = new Timer();

    public TimeGiftManager()
    {
        m_pSaveTimer.SetTimer(10);
    }

    public int GetTimeGiftArg(eTimeGiftType type)
    {
        int arg = 0;
        List<TimeGiftData> tgList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TimeGiftList;
        for (int i = 0; i < tgList.Count;++i)
        {
            TimeGiftContent tg = HolderManager.m_TimeGiftHolder.GetStaticInfo(tgList[i].TimeGiftID);
            if(tg!=null&&tg.Buff[0]==(int)type)
            {
                // Buff[0] is the buff type and Buff[1] its amount per unit, multiplied by the
                // gift's Num.
                arg += tg.Buff[1] * tgList[i].Num;
            }
        }
        return arg;
    }

    public void Start()
    {
        List<TimeGiftData> tgList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TimeGiftList;
        for (int i = 0; i < tgList.Count;++i )
        {
            tgList[i].m_pTimer.SetTimer(tgList[i].Time);
        }
        if (UpdateCallback != null)
            UpdateCallback();
    }

    public void Update()
    {
        List<TimeGiftData> tgList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TimeGiftList;

        for (int i = 0; i < tgList.Count; ++i)
        {
            if (tgList[i].m_pTimer != null && tgList[i].m_pTimer.IsExpired(false))
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.RemoveTimeGift(tgList[i]);
                if (UpdateCallback != null)
                    UpdateCallback();  
                // Stops after one removal because the list has just changed. Any other expired
                // gifts are removed on later calls.
                break;
            }
        }
         
        if (m_pSaveTimer.IsExpired(true))
        {
            for (int i = 0; i < tgList.Count; ++i)
            {
                // Each time the save timer fires, remaining time is written back to Time, which
                // Start uses to re-arm the timers.
                tgList[i].Time = (int)tgList[i].m_pTimer.GetLeftTime();
            }
        }
    }
}
