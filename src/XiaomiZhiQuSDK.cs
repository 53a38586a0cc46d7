/*
 * Relays init, login, pay and quit to the Android side by method name, running the base step first
 * except on quit.
 */
using System;

public class XiaomiZhiQuSDK : BaseSDK
{
    public override void Init()
    {
        base.Init();
        ExternalInterface.GetInst().callJavaMethod("Init", string.Empty);
    }
    public override void Login()
    {
        base.Login();
        ExternalInterface.GetInst().callJavaMethod("Login", string.Empty);
    }
    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent sc = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        // An unknown shopID stops here, after base.Pay has run, so no Pay request reaches Android.
        if (sc == null) return;
        ExternalInterface.GetInst().callJavaMethod("Pay", "hx" + sc.Key);
    }
    public override void Quit()
    {
        ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
    }
}
