/*
 * Android bridge that pays by sending an item's GoogleArg to Java. PurchaseResult receives the
 * outcome as a '~'-separated string and passes the status on to the base PayResult.
 * DelayCheckOrder credits a pending shop ID once and then resets it to 0. Quit asks for
 * confirmation first.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class GoogleSDK : BaseSDK
{
    int m_nDelayShopID;

    public override void DelayCheckOrder()
    {
        base.DelayCheckOrder();
        if (m_nDelayShopID != 0)
        {
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nDelayShopID);
            if (m_payCallback != null)
            {
                m_payCallback();
            }
            m_nDelayShopID = 0;
        }
    }
    public override void Pay(int shopID, Action callback)
	{
        Debug.Log("oppo Pay:" + shopID);
        base.Pay(shopID, callback);

		var shopContent = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopContent == null)
		{
			return;
		}

		ExternalInterface.GetInst().callJavaMethod("Pay", shopContent.GoogleArg);
	}

	public void PurchaseResult(string arg)
	{
        // Expects "orderId~status"; for example, "A1~1" yields the status "1". An argument with
        // fewer than two fields throws.
        string[] split = arg.Split(new char[]{ '~' });
        string orderId = split[0];
        string strStatus = split[1];
        PayResult(strStatus);
    }

    int FindShopID(string purchase)
    {
        var dict = HolderManager.m_ShopHolder.GetDict();
        // Linear search that returns the key of the first entry whose GoogleArg matches, or 0 when
        // none does.
        foreach (var kv in dict)
        {
            if (kv.Value.GoogleArg.Equals(purchase))
            {
                return kv.Key;
            }
        }
        return 0;
    }

    public override void Quit()
    {
        PopQuit();
    }
}
