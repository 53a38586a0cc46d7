/*
 * Sends purchases to the native side as the display name, '~' and the price, such as 'Gold~6', and
 * uses the base PopQuit for exit.
 */
using UnityEngine;

public class X7sySDK : BaseSDK
{
    public X7sySDK()
	{
	}

    public override void Pay(int shopID, System.Action callback)
    {
        base.Pay(shopID, callback);

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (content == null) return;

        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetText(content.Name) + "~" + Common.GetShopPrice(content));
    }

    public override void Quit()
    {
        PopQuit();
    }
}
