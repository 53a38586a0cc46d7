/*
 * Routes game actions for one Android channel to Java through ExternalInterface, calling methods
 * by name with one string argument. Init starts analytics in the base class before the Java Init
 * call. Item ads are always reported as playable.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class AliSDK : BaseSDK
{
	public override void Init()
	{
		base.Init();

		ExternalInterface.GetInst().callJavaMethod("Init", string.Empty);
	}

	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);

		var shopContent = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopContent == null)
		{
			return;
		}

		// The three fields are joined by '~'. For example, an item named A priced 6 with key k is
		// sent as "A~6~k".
		ExternalInterface.GetInst().callJavaMethod("Pay",Common.GetText( shopContent.Name) + "~" + Common.GetShopPrice(shopContent) + "~" +  shopContent.Key);
	}

	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
	}

	public override void ShowItemAd(Action action)
	{
		base.ShowItemAd(action);
        Debug.Log("ShowItemAd");
        ExternalInterface.GetInst().callJavaMethod("PlayPlasterVideo", string.Empty);
    }

    public override bool IsCanPlayItemAd()
    {
        return true;
    }
}
