/*
 * Drives vivo payments through a Java bridge: Init, Login, Pay and Quit each forward to a native
 * call. The native side reports an order through RecordRequestID, which stores it in PlayerPrefs
 * as "vivoOrder~storeOrder~shopID". CheckOrder reads that record into VivoOrderData, and
 * GetSignature sends its fields to the native "getVivoSign" call. SetSignature adds the signature
 * and queries the payment service over HTTP. SendSuccess then grants the item at once, or queues
 * it for DelayCheckOrder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class VivoSDK : BaseSDK
{
    /// <summary>
    /// PlayerPrefs key for the pending order record; RecordRequestID writes it, and CheckOrder and
    /// PayResult delete it.
    /// </summary>
    private const string VivoOrder = "VivoOrder";
    /// <summary>
    /// Shop id whose grant waits for DelayCheckOrder; zero means nothing is pending.
    /// </summary>
    int m_nDelayShopID;
    /// <summary>
    /// Order being verified; CheckOrder builds it, and SetSignature needs it to be set first.
    /// </summary>
    VivoOrderData m_orderData;
    public VivoSDK()
    {

    }
    public override void Init()
    {
        base.Init();
        Debug.Log("InitVivoSDK");
        ExternalInterface.GetInst().callJavaMethod("Init", string.Empty);
    }
    public override void Login()
    {
        base.Login();
        ExternalInterface.GetInst().callJavaMethod("Login", string.Empty);
    }
    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (content == null)
            return;
        // Sends "amount~name~name~key"; the amount is the shop price times 100, so a price of 6 is
        // sent as 600.
        ExternalInterface.GetInst().callJavaMethod("Pay", Common.GetShopPrice(content) * 100 + "~" + Common.GetText(content.Name) + "~" + Common.GetText(content.Name) + "~" + content.Key);
    }
    public void RecordRequestID(string arg)
    {
        Debug.Log("RecordRequestID:" + arg);
        PlayerPrefs.SetString(VivoOrder, arg);
    }
    public override void DelayCheckOrder()
    {
        base.DelayCheckOrder();
        // Only Gift and Resource purchases queued by SendSuccess reach here; the reset to zero
        // stops a second grant.
        if (m_nDelayShopID != 0)
        {
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nDelayShopID);
            if (m_payCallback != null)
                m_payCallback();
            m_nDelayShopID = 0;
        }
    }
    public void CheckOrder(string s)
    {
        if (PlayerPrefs.HasKey(VivoOrder))
        {
            string key = PlayerPrefs.GetString(VivoOrder);
            string[] strs = key.Split('~');
            // Fewer than three fields skips verification, but the key is still deleted below.
            if (strs.Length >= 3)
            {
                string storeOrder = strs[1];
                m_nShopID = MyConvert_Convert.ToInt32(strs[2]);
                ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
                if (content != null)
                {
                    m_orderData = new VivoOrderData();
                    m_orderData.version = VivoOrderData.VERSION;
                    m_orderData.signMethod = "MD5";
                    m_orderData.appId = VivoOrderData.App_ID;
                    m_orderData.storeOrder = storeOrder;
                    // Uses the same times-100 amount that Pay sent.
                    m_orderData.orderAmount = Common.GetShopPrice(content) * 100 + "";
                    m_orderData.vivoOrder = strs[0];
                    GetSignature();
                }
            }
            // The key is removed whether or not a check started, so each stored record is checked
            // at most once.
            PlayerPrefs.DeleteKey(VivoOrder);
        }

    }
    public void GetSignature()
    {
        // Joins the fields in a fixed order with '&', giving e.g.
        // "appId=..&cpId=..&orderAmount=600&...&orderNumber=..", and this text is what gets
        // signed.
        string str = string.Empty;
        str += "appId=" + m_orderData.appId + "&";
        str += "cpId=" + VivoOrderData.CP_ID + "&";
        str += "orderAmount=" + m_orderData.orderAmount + "&";
        str += "cpOrderNumber=" + m_orderData.storeOrder + "&";
        str += "version=" + m_orderData.version + "&";
        str += "orderNumber=" + m_orderData.vivoOrder;
        ExternalInterface.GetInst().callJavaMethod("getVivoSign", str);
        Debug.Log("GetSignature:" + str);
    }
    public void SetSignature(string sign)
    {
        m_orderData.signature = sign;
        // Appends every VivoOrderData field as query parameters to the service URL; the reply goes
        // to SendSuccess.
        string s = VivoOrderData.URL + m_orderData.GetString();
        Debug.Log("CheckOrder:" + s);
        HttpRequest.Request(s, string.Empty, SendSuccess, true);
    }
    private void SendSuccess(string result, string arg)
    {
        Debug.Log("SendSuccess:" + result + "..." + arg);
        // Grants only when the reply text contains both response code 200 and trade status 0000;
        // any other reply is ignored.
        if (result.Contains("\"respCode\":\"200\"") && result.Contains("\"tradeStatus\":\"0000\""))
        {
            ShopContent templet = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
            if (templet != null)
            {
                // Avatar, Expression, Image and Icon items are granted at once; Gift and Resource
                // are deferred to DelayCheckOrder.
                if ((eItemType)templet.ItemType == eItemType.Avatar || (eItemType)templet.ItemType == eItemType.Expression
                    || (eItemType)templet.ItemType == eItemType.Image || (eItemType)templet.ItemType == eItemType.Icon)
                {
                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
                    if (m_payCallback != null)
                        m_payCallback();
                }
                else if ((eItemType)templet.ItemType == eItemType.Gift || (eItemType)templet.ItemType == eItemType.Resource)
                {
                    m_nDelayShopID = m_nShopID;
                }
            }
        }
    }
    public override void PayResult(string result)
    {
        base.PayResult(result);
        if (result == "1")
        {
            // A result of "1" discards the stored record, so CheckOrder will not verify it.
            string value = PlayerPrefs.GetString(VivoOrder);
            PlayerPrefs.DeleteKey(VivoOrder);
        }
    }
    public override void Quit()
    {
        ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
    }
}

[Serializable]
public class VivoOrderData
{
    public string version;
    public string signMethod;
    public string signature;
    public string appId;
    public string storeOrder;
    public string vivoOrder;
    public string orderAmount;
    public const String URL = "https://pay.vivo.com.cn/vcoin/queryv2?";
    public const String VERSION = "1.0.0";
    public const String CP_ID = "YOUR_CP_ID";
    public const String App_ID = "YOUR_APP_ID";
    /// <summary>
    /// Maps fields to query parameter names: storeOrder becomes cpOrderNumber and vivoOrder becomes
    /// orderNumber.
    /// </summary>
    public Hashtable ToHash()
    {
        Hashtable hash = new Hashtable();
        hash["version"] = version;
        hash["signMethod"] = signMethod;
        hash["signature"] = signature;
        hash["appId"] = appId;
        hash["cpOrderNumber"] = storeOrder;
        hash["orderNumber"] = vivoOrder;
        hash["orderAmount"] = orderAmount;
        hash["cpId"] = CP_ID;
        return hash;
    }
    public string GetString()
    {
        Hashtable hash = ToHash();
        if (hash != null && hash.Count > 0)
        {
            StringBuilder result = new StringBuilder();
            foreach (DictionaryEntry de in hash)
            {
                result.AppendFormat("{0}={1}&", de.Key, de.Value);
            }
            // Drops the trailing '&' left by the loop.
            result = result.Remove(result.Length - 1, 1);
            return result.ToString();
        }
        return null;
    }

}
