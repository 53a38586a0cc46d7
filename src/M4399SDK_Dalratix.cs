/*
 * Sends init and pay to the Java side through ExternalInterface, with Pay passing price and name
 * joined by '~'. Quitting goes through BaseSDK's PopQuit, not a Java call.
 */
using UnityEngine;

//4399SDK
public class M4399SDK_Dalratix : BaseSDK 
{
	public M4399SDK_Dalratix()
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
		ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetShopPrice(shopInfo) + "~" + Common.GetText(shopInfo.Name));
	}

	public override void Quit()
	{
		PopQuit();
	}

}
