/*
 * Forwards login and purchase to the native side through ExternalInterface, sending the shop
 * entry's own pay argument, and uses the base PopQuit for exit.
 */
using UnityEngine;

public class SamsungSDK : BaseSDK
{
    public SamsungSDK()
    {
    }

    public override void Login()
    {
        base.Login();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Login", string.Empty);
    }

    public override void Pay(int shopID, System.Action callback)
    {
        base.Pay(shopID, callback);

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (content == null) return;

        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", content.SamsangPayarg);
    }

    public override void Quit()
    {
        PopQuit();
    }
}
