/*
 * Sends login, pay and quit to the Java side through ExternalInterface. Pay passes only price and
 * name joined by '~', and stops after base.Pay when the shop ID has no entry.
 */
using UnityEngine;

//极峰SDK
public class JifengSDK : BaseSDK 
{
	public JifengSDK()
	{
		
	}

	public override void Login()
	{
		base.Login();
		ExternalInterface.GetInst().callJavaMethod("Login", "");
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
		ExternalInterface.GetInst().callJavaMethod("Quit", "");
	}

}
