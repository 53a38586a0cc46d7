/*
 * Android channel bridge: Pay sends the item's BaiduPayarg, name and price to Java joined by '~',
 * and Quit is handled on the Java side.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class BaiduSDK : BaseSDK
{
	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);

		var shopContent = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopContent == null)
		{
			return;
		}

		ExternalInterface.GetInst().callJavaMethod("Pay", shopContent.BaiduPayarg + "~" + Common.GetText(shopContent.Name) + "~" + Common.GetShopPrice(shopContent));
	}

	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
	}
}
