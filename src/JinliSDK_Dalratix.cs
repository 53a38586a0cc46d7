/*
 * Init does only BaseSDK's work, while pay and quit go to the Java side. Pay sends the name
 * followed by the price twice, '~'-joined, and returns early for unknown shop IDs.
 */
using UnityEngine;

//义乌金立SDK
public class JinliSDK_Dalratix : BaseSDK 
{
	public JinliSDK_Dalratix()
	{
		
	}

	public override void Init()
	{
		base.Init();
	}
	
	public override void Pay(int shopID, System.Action callback)
	{
		base.Pay(shopID, callback);
		ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopInfo == null)
		{
			return ;
		}
		ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetText(shopInfo.Name) + "~" + Common.GetShopPrice(shopInfo) + "~" + Common.GetShopPrice(shopInfo));
	}


	public override void Quit()
	{
		ExternalInterface.GetInst().callJavaMethod("Quit", "");
	}
}
