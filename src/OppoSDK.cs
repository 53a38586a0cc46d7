/*
 * Routes Oppo payment, quit and interstitial ad requests from Unity to Java through
 * ExternalInterface, running the base methods first where this class overrides them.
 */
using UnityEngine;
using System;

public class OppoSDK : BaseSDK
{
    public OppoSDK()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
    }
    public void LoginSuccess()
    {
    }

    public override void Pay(int shopID, Action callback)
    {
        Debug.Log("oppo Pay:" + shopID);
        base.Pay(shopID, callback);

        ShopContent info = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (info == null)
            return;

        // Sends the price times 100, then the item name twice, joined by tildes; a price of 6
        // becomes "600~Name~Name".
        ExternalInterface.GetInst().callJavaMethod("Pay",
            Common.GetShopPrice(info)*100 + "~" + Common.GetText(info.Name) + "~" + Common.GetText(info.Name));
    }

    public override void Quit()
    {
        ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
    }

    public override void ShowItemAd(Action action)
    {
        base.ShowItemAd(action);
        Debug.Log("ShowItemAd");
        ExternalInterface.GetInst().callJavaMethod("PlayInterstitialAd", string.Empty);
    }

    public override bool IsCanPlayItemAd()
    {
        // Reports an ad as always playable without asking Java.
        return true;
    }
}
