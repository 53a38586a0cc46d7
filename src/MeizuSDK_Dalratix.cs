/*
 * Sends init and pay to the Java side. Quit first shows an OK/Cancel pop-up and asks the Java SDK
 * to quit only on OK. Loginout ignores its argument and closes the application.
 */
using UnityEngine;

//魅族SDK
public class MeizuSDK_Dalratix : BaseSDK 
{
	public MeizuSDK_Dalratix()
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
		// The literal ".00" is appended to the price, so a price of 6 goes out as "6.00~name~key".
		ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetShopPrice(shopInfo) + ".00~" + Common.GetText(shopInfo.Name) + "~" + shopInfo.Key);
	}

	public override void Quit()
	{
		// 弹出框
		SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000008), delegate(PopFrameMediator.ClickType clickType) {
			if (clickType == PopFrameMediator.ClickType.clickOk)
			{
				// SDK退出
				ExternalInterface.GetInst().callJavaMethod("Quit", "");
			}
		}, true);
	}

	public void Loginout(string arg)
	{
		// 游戏退出
		Application.Quit();
	}

}
