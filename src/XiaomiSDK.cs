/*
 * Forwards init, login, purchase and quit to the native side through ExternalInterface, each after
 * the base step where one is called. Purchases are identified by the shop entry's key with an 'hx'
 * prefix.
 */
using UnityEngine;

public class XiaomiSDK : BaseSDK
{
    public XiaomiSDK()
    {
    }

    public override void Init()
    {
        base.Init();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);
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

        // A shop key of 5 sends 'hx5'; unknown shop IDs have already returned without a native
        // call.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", "hx" + content.Key);
    }

    public override void Quit()
    {
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }
}
