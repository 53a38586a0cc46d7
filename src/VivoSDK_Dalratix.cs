/*
 * Runs Vivo payments and later checks orders that may not have finished. Pay sends the order to
 * Java. RecordRequestID stores a "vivoOrder~storeOrder~shopID" record in PlayerPrefs. On the next
 * Login, CheckOrder turns that record into a VivoOrderData_Dalratix and asks Java for a signature.
 * SetSignature then queries the order URL, and SendSuccess grants the item either at once or
 * through DelayCheckOrder. The query fields live in m_orderData, and the shop IDs in m_nShopID and
 * m_nDelayShopID.
 */
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// VivoSDK SDK
/// </summary>
[System.Serializable]
public class VivoOrderData_Dalratix
{
    public const string URL = "https://pay.vivo.com.cn/vivoPay/queryVivoOrderV2?";
    public const string VERSION = "1.0.0";
    public const string CP_ID = "YOUR_VIVO_CP_ID";
    public const string App_ID = "YOUR_VIVO_APP_ID";

	/// <summary>
	/// These fields hold the query parameters that GetString writes into the order query URL.
	/// </summary>
	public string version;
	public string signMethod;
	public string signature;
	public string appId;
	public string storeOrder;
	public string vivoOrder;
	public string orderAmount;

	public Hashtable ToHash()
	{
		Hashtable t = new Hashtable ();
		t ["version"] = version;
		t ["signMethod"] = signMethod;
		t ["signature"] = signature;
		t ["appId"] = appId;
		t ["storeOrder"] = storeOrder;
		t ["vivoOrder"] = vivoOrder;
		t ["orderAmount"] = orderAmount;
		return t;
	}


	public string GetString()
	{
		Hashtable t = ToHash ();
		if(t != null && t.Count > 0)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			foreach(DictionaryEntry de in t)
			{
				sb.AppendFormat ("{0}={1}&", de.Key, de.Value);
			}
			// Removes the trailing '&', e.g. "a=1&b=2&" becomes "a=1&b=2"; Hashtable order is not
			// fixed, so parameter order may vary.
			sb = sb.Remove (sb.Length -1, 1);
			return sb.ToString ();
		}
		return null;
	}

}
public class VivoSDK_Dalratix : BaseSDK
{
    private const string VivoOrder = "VivoOrder";
	/// <summary>
	/// Zero means no deferred grant is pending.
	/// </summary>
	private int m_nDelayShopID ;
    private VivoOrderData_Dalratix m_orderData;
    public VivoSDK_Dalratix()
    {

    }

    public override void Init ()
    {
        base.Init ();
        UnityEngine.Debug.Log("InitVivoSDK");
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);
    }

    public override void Login ()
    {
        base.Login ();
        // Each login checks whether an order record was saved before.
        CheckOrder();
    }

    public override void Pay(int shopID, System.Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (cont == null)
            return;
        // The argument is "price.00~name~name~key", e.g. price 6 gives "6.00~Name~Name~Key".
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetShopPrice(cont) + ".00~" + Common.GetText(cont.Name) + "~" + Common.GetText(cont.Name) + "~" + cont.Key);
    }
    public void RecordRequestID(string arg)
    {
        Debug.Log("RecordRequestID:" + arg);
        // Overwrites any earlier record, so only the latest order is checked.
        PlayerPrefs.SetString(VivoOrder, arg);
    }

	public override void DelayCheckOrder ()
	{
		base.DelayCheckOrder ();
		if (m_nDelayShopID != 0) {
			SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nDelayShopID);
			if(m_payCallback!= null)
				m_payCallback ();
			// Resetting to zero makes sure the deferred item is granted only once.
			m_nDelayShopID = 0;
		}
	}

    private void CheckOrder()
    {
        if (PlayerPrefs.HasKey(VivoOrder))
        {
            string vivoOrder = PlayerPrefs.GetString(VivoOrder);
			// E.g. "V1~S2~7" gives vivoOrder "V1", storeOrder "S2" and shop 7.
			string[] order = vivoOrder.Split('~');
			// Records with fewer than three parts are dropped without a query.
			if(order.Length >= 3)
			{
				string storeOrder = order[1];
				m_nShopID = MyConvert_Convert.ToInt32(order[2]);
				ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
				if(cont != null)
				{
					m_orderData = new VivoOrderData_Dalratix();
					m_orderData.version = VivoOrderData_Dalratix.VERSION;
					m_orderData.signMethod = "MD5";
					m_orderData.appId = VivoOrderData_Dalratix.App_ID;
					m_orderData.storeOrder = storeOrder;
					// Uses the same "price.00" form as the amount sent by Pay.
					m_orderData.orderAmount = Common.GetShopPrice(cont) + ".00";
					m_orderData.vivoOrder = order[0];
					GetSignature();
				}
			}
            // The key is deleted whether or not the record was usable, so each saved record is
            // checked once.
            PlayerPrefs.DeleteKey(VivoOrder);
        }
    }
    public void GetSignature()
    {
        string sign = string.Empty;
        // The text to sign lists the keys alphabetically and leaves out signature and signMethod.
        sign += "appId=" + m_orderData.appId + "&";
        sign += "orderAmount=" + m_orderData.orderAmount + "&";
        sign += "storeOrder=" + m_orderData.storeOrder + "&";
        sign += "version=" + m_orderData.version + "&";
        sign += "vivoOrder=" + m_orderData.vivoOrder;
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("getVivoSign", sign);
        Debug.Log("GetSignature:" + sign);
    }
    public void SetSignature(string sign)
    {
        // Must come after GetSignature, because it writes into the m_orderData that CheckOrder
        // built.
        m_orderData.signature = sign;
        string url = VivoOrderData_Dalratix.URL + m_orderData.GetString();
        Debug.Log("CheckOrder:" + url);
        HttpRequest.Request(url, string.Empty, SendSuccess, true, (int)EProcotol.P_CheckOrder);
    }

    void SendSuccess(string result, string arg)
    {
		
		Debug.Log("SendSuccess:" + result + "..." + arg);
		JsonData json = JsonMapper.ToObject(result);
		// Only respCode 200 with orderStatus "0" counts as paid; anything else grants nothing.
		int respCode = (int)json["respCode"];
		if(respCode == 200)
		{
			string orderStatus = (string)json["orderStatus"];
			if(orderStatus.Equals("0"))
			{
				ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
				if(cont != null)
				{
					// Gold, Charge2 and Gift2/Gift1 items are granted now; VIP gifts and month
					// items wait for DelayCheckOrder; other types get nothing.
					if (cont.ItemType==(int)EPayItemType.Gold||cont.ItemType == (int)EPayItemType.Charge2
						|| cont.ItemType == (int)EPayItemType.Gift2 ||cont.ItemType == (int)EPayItemType.Gift1)
					{
						SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
						if(m_payCallback!= null)
							m_payCallback ();
					}
					else if(cont.ItemType == (int)EPayItemType.VIPGift || cont.ItemType == (int)EPayItemType.MonthItem)
					{
						m_nDelayShopID = m_nShopID;
					}
				}
			}
		}
    }

	public override void PayResult (string result)
	{
		base.PayResult (result);
	}

    public override void Quit()
    {
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }

}
