/*
 * Shared base for the channel payment and ad bridges. Pay opens a waiting screen and records the
 * shop ID and callback. The later PayResult closes that screen, credits the recorded ID and runs
 * the callback when the result is "1", then reports the price to Umeng. ShowItemAd and
 * ShowReviveAd store callbacks that OnClickInterstialAd and OnClickNativeAd run. SetGA must come
 * before Init, because Init starts Umeng with the stored key and channel.
 */
using System;
using UnityEngine;


public abstract class BaseSDK : MonoBehaviour
{
    protected Action m_payCallback;
    protected string m_gaKey;
    protected string m_gaChannelID;
    protected int m_nShopID;
    protected int m_totalPayNum;
    protected Action m_ItemAdAction;
    protected Action m_ReviveAdAction;

    public static string HXXYS_GA_KEY = "YOUR_UMENG_APP_KEY";
    public static string DALRATIX_GA_KEY = "YOUR_UMENG_APP_KEY";
    public static string THIRD_GA_KEY = "YOUR_UMENG_APP_KEY";

    public void SetGA(string key, string chanhelID)
    {
        m_gaChannelID = chanhelID;
        m_gaKey = key;
    }

    public virtual void Init()
	{
		Umeng.Analytics.StartWithAppKeyAndChannelId(m_gaKey, m_gaChannelID);
	}

	public virtual bool isLogined()
	{
		return true;
	}

	public virtual void Login()
	{
		
	}

	public virtual void Pay(int shopID, Action callback)
	{
        SingletonObject<WaitingMediator>.GetInst().Open(null);
        m_payCallback = callback;
        m_nShopID = shopID;
    }

    public virtual bool IsCanPlayItemAd()
    {
        return false;
    }

    public virtual bool IsCanPlayReviveAd()
    {
        return false;
    }

    public virtual void DelayCheckOrder()
    {
        
    }

	public virtual void ShowReviveAd(Action action)
    {
        m_ReviveAdAction = action;
    }

    public virtual void ShowItemAd(Action action)
    {
        m_ItemAdAction = action;
    }

    public void ShowVideoAdFinished(string result)
    {
        // Only the string "1" credits; any other value is ignored. OnClickInterstialAd credits the
        // same fixed shop ID, 4007.
        switch (result)
        {
            case "1":
                SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4007);
                break;
            default:
                break;
        }
    }

    public virtual void Quit()
	{
		Application.Quit();
	}

	public void PopQuit()
	{
		SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000008), (PopFrameMediator.ClickType clickType) =>
		{
			if (clickType == PopFrameMediator.ClickType.clickOk)
			{
				Application.Quit();
			}
		}, true);
	}

	public virtual void PayResult(string result)
	{
        SingletonObject<WaitingMediator>.GetInst().Close(null);

		// The waiting screen closes on every result. Only "1" credits the shop ID stored by the
		// last Pay call and runs its callback.
		if (result.Equals("1"))
		{
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);

            if (m_payCallback != null)
            {
                m_payCallback();
            }
        }

        // Analytics are reported for every result, not only for successes. The item comes from the
        // first entry of the first reward list, so GetItem must not be empty.
        ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
        if (shopContent != null)
        {
            Umeng.GA.Pay(Common.GetShopPrice(shopContent), Umeng.GA.PaySource.支付宝, shopContent.GetItem[0].list[0]);
        }
    }

	public virtual void Update()
	{

    }

    public int GetAwardGold()
    {
        // Gold grows linearly with level: level 50 with SponsorGoldArg 20 gives 1000.
        int nGold = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level * CDNData.SponsorGoldArg;
        return nGold;
    }

    public int GetAwardDiamond()
    {
        int nLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        // Thresholds are checked from the highest down, so each level falls into one band. For
        // example, level 250 with SponsorDiamondArg 5 gives 4*5 = 20, and any level below 100
        // gives 5.
        if (nLevel >= 500)
        {
            return 10 * CDNData.SponsorDiamondArg;
        }
        else if (nLevel >= 400)
        {
            return 8 * CDNData.SponsorDiamondArg;
        }
        else if (nLevel >= 300)
        {
            return 6 * CDNData.SponsorDiamondArg;
        }
        else if (nLevel >= 200)
        {
            return 4 * CDNData.SponsorDiamondArg;
        }
        else if (nLevel >= 100)
        {
            return 2 * CDNData.SponsorDiamondArg;
        }

        return CDNData.SponsorDiamondArg;
    }

    public void OnClickInterstialAd(string arg)
    {
        // Two guards, an ad count of zero or a cooldown still running, each show a message and
        // return before any reward is given.
        var nAdTimes = SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum;
        if (nAdTimes <= 0)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(9000076), null, true);
            return;
        }

        if (SingletonObject<CTimerManager>.GetInst().GetAdTime() > 0)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(9000078), null, true);
            return;
        }

        nAdTimes -= 1;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum = nAdTimes;
        // The count is reduced and the cooldown started before rewarding, so a repeat click while
        // the cooldown runs stops at the second guard.
        SingletonObject<CTimerManager>.GetInst().SetAdTime(60);

        var nGold = GetAwardGold();
        SingletonObject<AvatarDataManager>.GetInst().AddGold(nGold, true, false);

        var nDiamond = GetAwardDiamond();
        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(nDiamond, true);

        SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4007);
        // Each reward is computed once, so the message shows exactly the amounts that were added.
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(9000077, nDiamond, nGold, CDNData.SponsorArg), null, true);

        if (m_ItemAdAction != null)
        {
            m_ItemAdAction();
        }
    }

    public void OnClickNativeAd(string arg)
    {
        if (m_ReviveAdAction != null)
        {
            m_ReviveAdAction();
        }
    }

    /// <summary>
    /// These error handlers only show a tip and leave the stored ad callbacks in place.
    /// </summary>
    public void OnReviveAdError(string arg)
    {
        Common.ShowTip("广告播放错误,请检查网络:" + arg, Color.red);
    }

    public void OnItemAdError(string arg)
    {
        Common.ShowTip("广告播放错误,请检查网络:" + arg, Color.red);
    }

    public void NoAdError(string arg)
    {
        Common.ShowTip("当前无广告可以播放", Color.white);
    }
}
