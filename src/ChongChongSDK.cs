/*
 * Android channel bridge: after the base Pay bookkeeping it sends "Name~ChongChongPayarg" to Java,
 * and Quit also goes to Java.
 */
using System;
using UnityEngine;

public class ChongChongSDK : BaseSDK  
{
	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);

		var shopContent = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopContent == null)
		{
			return;
		}

		ExternalInterface.GetInst().callJavaMethod("Pay",Common.GetText(shopContent.Name) + "~" + shopContent.ChongChongPayarg);
	}

	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
	}
}
