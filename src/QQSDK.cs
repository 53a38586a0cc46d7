/*
 * Connects QQ guest login, payment and interstitial ads to Java through ExternalInterface. Login
 * asks Java for a guest login, and LoginSuccess sets the flag that isLogined reports.
 */
using UnityEngine;
using System;

public class QQSDK:BaseSDK
{
    /// <summary>
    /// Starts false; LoginSuccess sets it and no method here clears it.
    /// </summary>
    bool m_bLogined;
    public QQSDK()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
        ExternalInterface.GetInst().callJavaMethod("Login_YouKe", string.Empty);
    }
    public void LoginSuccess(string arg)
    {
        m_bLogined = true;
    }
    public override bool isLogined()
    {
        return m_bLogined;
    }

    public override void Pay(int shopID, Action callback)
    {
        Debug.Log("qq Pay:" + shopID);
        base.Pay(shopID, callback);

        ShopContent info = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (info == null)
            return;

        ExternalInterface.GetInst().callJavaMethod("Pay",
          info.Key + "~" + Common.GetText(info.Name) + "~" + Common.GetShopPrice(info)*10);
    }

    public override void Quit()
    {
        PopQuit();
    }

    public override bool IsCanPlayItemAd()
    {
        return true;
    }

    public override void ShowItemAd(Action action)
    {
        base.ShowItemAd(action);
        ExternalInterface.GetInst().callJavaMethod("ShowInterstitialAD", string.Empty);
    }
}
