/*
 * Forwards init, pay and quit to the Java side through ExternalInterface. Pay sends the shop
 * entry's name, price and key joined by '~', and stops after base.Pay if the ID has no entry.
 */
using UnityEngine;

//亿享SDK
public class AliSDK_Dalratix : BaseSDK 
{
	public AliSDK_Dalratix()
	{
		
	}
	
	public override void Init()
	{
		base.Init();
		ExternalInterface.GetInst().callJavaMethod("Init", "");
	}
	
	public override void Pay(int shopID, System.Action callback)
	{
		base.Pay(shopID, callback);
		ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopInfo == null)
		{
			return ;
		}
		ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetText(shopInfo.Name) + "~" + Common.GetShopPrice(shopInfo) + "~" + shopInfo.Key);
	}

	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", "");
	}

}
