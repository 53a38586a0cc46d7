/*
 * Forwards purchases and quit to the native side. Pay sends the item's display text and price
 * joined by '~', for example 'Gold~6'.
 */
using UnityEngine;

public class SougouSDK : BaseSDK
{
    public SougouSDK()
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
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }
}
