/*
 * Keeps the game's countdown timers for shop refreshes, tarot, lottery, tower, the forver mode,
 * ads and the special shops, and acts when each one runs out. Setters arm a timer and getters read
 * its remaining time as whole seconds. Update is polled by its caller: each time the save timer
 * fires it first persists the remaining times, then it checks each feature timer and triggers the
 * matching refresh in other managers and any open UI panel. OnNetTime and RefreshTime move the
 * timers forward by the time the game was not running, using the network time that Update stores
 * in ForverData.LastTimerTime.
 */
using System;
using UnityEngine;

public class CTimerManager : SingletonObject<CTimerManager>
{
    /// <summary>
    /// One timer per refreshing feature, each created with the object. The getters' null checks
    /// only matter if a field is later reassigned.
    /// </summary>
    private Timer m_pShopTimer = new Timer();
    private Timer m_pSecretShopTimer = new Timer();
    private Timer m_pMercenaryShopTimer = new Timer();
    private Timer m_pTarotTimer = new Timer();
    private Timer m_pLotteryTimer = new Timer();
    private Timer m_pTowerTimer = new Timer();
    private Timer m_pForverTimer = new Timer();
    private Timer m_pAdTimer = new Timer();
    private Timer m_pSpaceShopTimer = new Timer();

    /// <summary>
    /// Left out of RefreshTime. It only paces how often Update writes remaining times and the
    /// current network time to the save data.
    /// </summary>
    private Timer m_pSaveTimer = new Timer();
    private float m_fNetTime;   //网络时间到达时的Time.time
    private float m_fSaveTime;  //本局上次保存计时器时的Time.time
    
    public CTimerManager()
    {
        // Armed once here with 10. Update never calls SetTimer on it again and polls it with
        // IsExpired(true).
        m_pSaveTimer.SetTimer(10);
    }

    /// <summary>
    /// Each getter casts the remaining time to int, dropping the fraction, so 12.9 left reads as
    /// 12. A null timer reads as 0.
    /// </summary>
    public int GetShopLeftTime()
    {
        if (m_pShopTimer != null)
        {
            return (int)m_pShopTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetSecretShopLeftTime()
    {
        if (m_pShopTimer != null)
        {
            return (int)m_pSecretShopTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetLeftMercenaryLeftTime()
    {
        if (m_pMercenaryShopTimer != null)
        {
            return (int)m_pMercenaryShopTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetTarotLeftTime()
    {
        if (m_pTarotTimer != null)
        {
            return (int)m_pTarotTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetLotteryLeftTime()
    {
        if (m_pLotteryTimer != null)
        {
            return (int)m_pLotteryTimer.GetLeftTime();
        }
        return 0;
    }


    public int GetTowerLeftTime()
    {
        if (m_pTowerTimer != null)
        {
            return (int)m_pTowerTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetForverLeftTime()
    {
        if (m_pForverTimer != null)
        {
            return (int)m_pForverTimer.GetLeftTime();
        }
        return 0;
    }

    public int GetAdTime()
    {
        if (m_pAdTimer != null)
        {
            return (int)m_pAdTimer.GetLeftTime();
        }
        return 0;
    }
    
    public int GetSpaceShopTime()
    {
        if (m_pSpaceShopTimer != null)
        {
            return (int)m_pSpaceShopTimer.GetLeftTime();
        }
        return 0;
    }

    /// <summary>
    /// Setters arm the named timer with a fresh duration and replace whatever was left.
    /// TarotManager and Update use them to restart countdowns.
    /// </summary>
    public void SetShopLeftTime(float time)
    {
        m_pShopTimer.SetTimer(time);
    }

    public void SerSecretShopLeftTime(float time)
    {
        m_pSecretShopTimer.SetTimer(time);
    }

    public void SetMercenaryShopLeftTime(float time)
    {
        m_pMercenaryShopTimer.SetTimer(time);
    }

    public void SetTarotLeftTime(float time)
    {
        m_pTarotTimer.SetTimer(time);
    }

    public void SetLotteryTime(float time)
    {
        m_pLotteryTimer.SetTimer(time);
    }
    public void SetTowerTime(float time)
    {
        m_pTowerTimer.SetTimer(time);
    }
    public void SetForverTime(float time)
    {
        m_pForverTimer.SetTimer(time);
    }

    public void SetAdTime(float time)
    {
        m_pAdTimer.SetTimer(time);
    }
    public void SetSpaceShopLeftTime(float time)
    {
        m_pSpaceShopTimer.SetTimer(time);
    }
    
    /// <summary>
    /// Passes the negated offline seconds to AddExpireTime on all nine feature timers, so the whole
    /// gap is counted down at once. Zero or negative values are ignored, so a clock that went
    /// backwards cannot lengthen a countdown.
    /// </summary>
    public void RefreshTime(long timeStamp)
    {
        Debug.Log("RefreshTime--------------------------------------------------" + timeStamp);
        if (timeStamp <= 0) return;
        m_pShopTimer.AddExpireTime(-timeStamp);
        m_pSecretShopTimer.AddExpireTime(-timeStamp);
        m_pMercenaryShopTimer.AddExpireTime(-timeStamp);
        m_pTarotTimer.AddExpireTime(-timeStamp);
        m_pLotteryTimer.AddExpireTime(-timeStamp);
        m_pTowerTimer.AddExpireTime(-timeStamp);
        m_pForverTimer.AddExpireTime(-timeStamp);
        m_pAdTimer.AddExpireTime(-timeStamp);
        m_pSpaceShopTimer.AddExpireTime(-timeStamp);
    }

    //网络时间到达:计时器上次保存以来游戏没在计时的秒数计入计时器
    public void OnNetTime(DateTime netTime)
    {
        long last;
        // MinValue means no network time is known yet. Returning here also leaves m_fNetTime
        // unchanged.
        if (netTime == DateTime.MinValue) return;
        // LastTimerTime holds DateTime ticks written by Update. If it is missing or cannot be
        // parsed, no catch-up happens, but the net-time anchor below is still set.
        if (long.TryParse(SingletonObject<AvatarDataManager>.GetInst().ForverData.LastTimerTime, out last))
        {
            // The elapsed gap minus the part this session already counted live. Example: saved at
            // network time T when Time.time was 100 (m_fSaveTime 100), and net time T+500 arrives
            // at Time.time 130, so 500 - 30 = 470 s are applied. On a fresh launch m_fSaveTime is
            // 0, so all of Time.time since start is subtracted.
            RefreshTime((long)(netTime - new DateTime(last)).TotalSeconds - (long)(Time.time - m_fSaveTime));
        }
        // Anchors Time.time to this network time so Update can estimate the current network time
        // as netTime plus the seconds since this call.
        m_fNetTime = Time.time;
    }
    public void Update()
    {
        // The save block runs before the expiry checks, so it records remaining times as they
        // stand before this frame's refreshes and releases.
        if (m_pSaveTimer.IsExpired(true))
        {
            DateTime netTime = SingletonBehaviour<ClientMain>.GetInst().NetTime;
            if (netTime != DateTime.MinValue)
            {
                // Stores the estimated current network time as ticks: the last known network time
                // plus the Time.time elapsed since OnNetTime, in the format OnNetTime parses.
                // m_fSaveTime then marks when this was written.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LastTimerTime = netTime.AddSeconds(Time.time - m_fNetTime).Ticks.ToString();
                m_fSaveTime = Time.time;
            }
            AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            if (myAvatarData != null)
            {
                // The shop time is copied every time, while the other shops are copied only once
                // started, so a shop that was never armed does not overwrite a saved value.
                myAvatarData.LeftShopRefreshTime = (int)m_pShopTimer.GetLeftTime();
                if (m_pSecretShopTimer.IsStart())
                {
                    myAvatarData.LeftSecretShopTime = (int)m_pSecretShopTimer.GetLeftTime();
                }
                if (m_pMercenaryShopTimer.IsStart())
                {
                    myAvatarData.LeftMercenaryRefreshTime = (int)m_pMercenaryShopTimer.GetLeftTime();
                }
                if (m_pSpaceShopTimer.IsStart())
                {
                    myAvatarData.LeftSpaceShopTime = (int)m_pSpaceShopTimer.GetLeftTime();
                }
            }
            // Tarot, lottery, tower, forver and ad times go to ForverData rather than the
            // per-avatar data. Each is skipped until its timer has started.
            if (m_pTarotTimer.IsStart())
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftTarotTime = (int)m_pTarotTimer.GetLeftTime();
            }
            if (m_pLotteryTimer.IsStart())
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftLotteryTime = (int)m_pLotteryTimer.GetLeftTime();
            }
            if (m_pTowerTimer.IsStart())
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftTowerTime = (int)m_pTowerTimer.GetLeftTime();
            }
            if (m_pForverTimer.IsStart())
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftForverTime = (int)m_pForverTimer.GetLeftTime();
            }
            if (m_pAdTimer.IsStart())
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingTime = (int)m_pAdTimer.GetLeftTime();
            }
        }

        // Shop and mercenary timers are polled with IsExpired(true) and are not re-armed here.
        // Tower, forver and tarot, by contrast, are restarted explicitly through a setter.
        if (m_pShopTimer.IsExpired(true))
        {
            SingletonObject<ItemManager>.GetInst().RefreshShop(true);
            if (SingletonObject<ShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<ShopMediator>.GetInst().InitData();
            }
        }
        // IsStart keeps a secret shop that was never armed from triggering this branch. Release is
        // called at its end, after the shop has been closed.
        if (m_pSecretShopTimer.IsExpired(false) && m_pSecretShopTimer.IsStart())
        {
            AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            if (myAvatarData != null)
            {
                myAvatarData.LeftSecretShopTime = 0;
            }
            // Home NPCs are rebuilt only in the Home state: they are released, recreated and
            // renamed in that order.
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
            {
                SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
                SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
                SingletonObject<CHomeNpc>.GetInst().InitNpcName();
            }
            // An open shop panel is closed through its back handler, with null as the click
            // source.
            if (SingletonObject<SecretShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<SecretShopMediator>.GetInst().OnClickBack(null);
            }
            m_pSecretShopTimer.Release(); 
        }

        // Same sequence as the secret shop, for the space shop: zero the saved time, rebuild home
        // NPCs, close the panel, release the timer.
        if (m_pSpaceShopTimer.IsExpired(false) && m_pSpaceShopTimer.IsStart())
        {
            AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            if (myAvatarData != null)
            {
                myAvatarData.LeftSpaceShopTime = 0;
            }
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
            {
                SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
                SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
                SingletonObject<CHomeNpc>.GetInst().InitNpcName();
            }
            if (SingletonObject<SpaceShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<SpaceShopMediator>.GetInst().OnClickBack(null);
            }
            m_pSpaceShopTimer.Release();
        }
        
        if (m_pMercenaryShopTimer.IsExpired(true))
        {
            SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);
            if (SingletonObject<MercenaryShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<MercenaryShopMediator>.GetInst().InitData();
            }
        }

        // CreateTarot re-arms this timer itself through SetTarotLeftTime(28800), eight hours, so
        // no setter call is needed here.
        if (m_pTarotTimer.IsExpired(false))
        {
            SingletonObject<TarotManager>.GetInst().CreateTarot(true);

            if (SingletonObject<TarotMediator>.GetInst().IsOpen)
            {
                SingletonObject<TarotMediator>.GetInst().Init();
            }
        }

        // Lottery state is cleared and rolled again. This branch does not re-arm the lottery
        // timer.
        if (m_pLotteryTimer.IsExpired(false))
        {
            SingletonObject<LotteryManager>.GetInst().ClearLottery();
            SingletonObject<LotteryManager>.GetInst().InitLotteryEveryday();
            if (SingletonObject<LotteryMediator>.GetInst().IsOpen)
            {
                SingletonObject<LotteryMediator>.GetInst().InitAwardList();
            }
        }

        if (m_pTowerTimer.IsExpired(false))
        {
            // Tower attempts reset to 3 and purchases are cleared. The timer then restarts at
            // 86400 / 3 = 28800 s, which gives three resets per day.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum = 3;
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum = 0;

            SetTowerTime(86400 / 3);
        }
        if (m_pForverTimer.IsExpired(false))
        {
            // ResetForver is decremented only while positive, so it never goes below 0. The timer
            // then restarts at 86400 / 4 = 21600 s.
            int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
            if (num > 0)
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver--;
            }

            SetForverTime(86400/4);
        }
    }
}
