/*
 * Android channel bridge whose Pay and Quit are forwarded to Java; Pay runs the base bookkeeping
 * first.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class AnzhiSDK : BaseSDK
{
	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);

		var shopContent = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        
		if (shopContent == null)
		{
			return;
		}

        // The price is multiplied by 100 before sending, so an item priced 6 is sent as
        // "Name~600".
        ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetText(shopContent.Name) + "~" + Common.GetShopPrice(shopContent) * 100);
	}

	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
	}
}
