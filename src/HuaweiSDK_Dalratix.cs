/*
 * Drives the Java-side SDK through ExternalInterface for init, login and pay. RecordRequestID
 * stores a '~'-joined entry in PlayerPrefs. After LoginSuccess, CheckOrder sets m_nShopID from the
 * entry's second part, sends the first part to Java's CheckOrder, and removes the key. PayResult
 * reads m_nShopID to credit the purchase and invoke m_payCallback, or defers it to
 * DelayCheckOrder.
 */
using UnityEngine;
using LitJson;
using System;

public class HuaweiSDK_Dalratix : BaseSDK
{
	/// <summary>
	/// Nonzero only while a payment for item type 9 or 14 waits for DelayCheckOrder, which credits
	/// it and sets it back to zero.
	/// </summary>
	int m_nDelayShopID = 0;
	readonly string OrderAddress = "HuaweiRequestID";

	public HuaweiSDK_Dalratix ()
	{

	}

	public override void Init()
	{
		base.Init();
		ExternalInterface.GetInst().callJavaMethod("Init", "");
	}

	public override void Login()
	{
		base.Login();
		ExternalInterface.GetInst().callJavaMethod("Login", "");
	}

	public void LoginSuccess(string arg)
	{
		CheckOrder();
	}

	public void RecordRequestID(string arg)
	{
		PlayerPrefs.SetString(OrderAddress, arg);
	}

	void CheckOrder()
	{
		Debug.Log ("PlayerPrefs.GetString(OrderAddress) = " + PlayerPrefs.GetString(OrderAddress));
		if (PlayerPrefs.HasKey(OrderAddress))
		{
			string text = PlayerPrefs.GetString(OrderAddress);
			string[] data = text.Split('~');
			if (data.Length >= 2)
			{
				m_nShopID = MyConvert_Convert.ToInt32(data[1]);
				ExternalInterface.GetInst().callJavaMethod("CheckOrder", data[0]);
			}
			// The key is deleted even when the entry has fewer than two parts, so a malformed
			// entry is dropped, not retried.
			PlayerPrefs.DeleteKey(OrderAddress);
		}
	}

	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);
		ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (shopInfo == null)
		{
			return ;
		}
		//支付时具体的参数传递方式由游戏决定，如下为示例，具体的支付方式请参照华为游戏SDK文档。
		ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetShopPrice(shopInfo) + "~" + Common.GetText(shopInfo.Name) + "~" + shopInfo.Key);
	}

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

	public override void PayResult(string result)
	{
		SingletonObject<WaitingMediator>.GetInst().Close(null);
		ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
		if (shopInfo == null)
		{
			return ;
		}

		// "1" credits every item type. "2" credits at once only types 1, 11, 12 and 15, and parks
		// types 9 and 14. Anything else credits nothing, yet the Umeng report below still runs.
		if (result.Equals("1"))
		{
			SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
			if (m_payCallback != null)
			{
				m_payCallback();
			}
		}
		else if (result.Equals("2"))
		{
			if (shopInfo.ItemType == 1 || shopInfo.ItemType == 12 || shopInfo.ItemType == 11 || shopInfo.ItemType == 15)
			{
				SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
				if (m_payCallback != null)
				{
					m_payCallback();
				}
			}
			else if (shopInfo.ItemType == 14 || shopInfo.ItemType == 9)
			{
				m_nDelayShopID = m_nShopID;
			}
		}

		Umeng.GA.Pay((double)Common.GetShopPrice(shopInfo), Umeng.GA.PaySource.支付宝, shopInfo.GetItem[0].list[0]);
	}

	public override void Quit()
	{
		PopQuit();
	}
}
