/*
 * Receives iOS purchase messages by method name and validates receipts with a payment server.
 * ProvideContent URL-encodes the receipt and posts it with sandbox=0. ProvideResult reads the JSON
 * status: 0 credits the purchase, 21007 re-posts the same stored receipt with sandbox=1, and any
 * other status closes the waiting screen and shows an error tip. RestoreBuy credits directly
 * without server validation, and PaymentQueue collects product IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using LitJson;
using System.Web;

public class AppstoreSDK : SingletonBehaviour<AppstoreSDK>
{
    string currRequestShopID;
    Action buyCallback;
    //productId
    public List<string> productInfo = new List<string>();
    string m_receipt_data = string.Empty;
    private string ProvideResultArg = string.Empty;
    

    private void IOSToU(string s)
    {
        UnityEngine.Debug.Log("[MsgFrom ios]" + s);
    }

    void ShowProductList(string s)
    {
    }

    void ProvideContent(string s)
    {
        UnityEngine.Debug.Log("[MsgFrom ios]proivideContent : " + s);
        // Kept in a field so that a sandbox=1 retry can resend the same receipt without another
        // message from iOS. Encoding keeps characters such as '+' and '&' from breaking the form
        // body.
        m_receipt_data = HttpUtility.UrlEncode(s, Encoding.UTF8);
        RequestServerValidate(0);
    }

    void RequestServerValidate(int sandbox)
    {
        string sendString = "sandbox=" + sandbox + "&";
        sendString += "receipt_data=" + m_receipt_data;
        HttpMgr.RequestUrl("https://pay.example/iospay.php", sendString, ProvideResult, eHttpType.Post, false, false);
    }

    void ProvideResult(int id, eHttpState state, string arg)
    {
        Debug.Log("ProvideResult:" + arg);
        ProvideResultArg = arg;
        // Only a completed response is parsed; other states do nothing here.
        if (state == eHttpState.Complete)
        {
            JsonData jsonData = JsonMapper.ToObject(arg);
            int nStatus = (int)jsonData["status"];

            if (nStatus == 0)
            {
                BuySuccess();
                return;
            }

            if (nStatus == 21007)
            {
                RequestServerValidate(1);
                return;
            }

            CancelBuy(string.Empty);

            Common.ShowTip(Common.GetTextS(2000221, nStatus), Color.red);
        }
    }

    void BuySuccess()
    {
        int shopID = Convert.ToInt32(currRequestShopID);
        SingletonObject<AvatarDataManager>.GetInst().PayCallBack(shopID);
        SingletonObject<WaitingMediator>.GetInst().Close(null);

        if (buyCallback != null)
        {
            buyCallback();
        }
    }

    void CancelBuy(string s)
    {
        SingletonObject<WaitingMediator>.GetInst().Close(null);
    }

    void RestoreBuy(string s)
    {
        UnityEngine.Debug.Log("[MsgFrom ios]RestoreBuy : " + s);
        BuySuccess();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void RequstProductInfo(int shopID, Action callback)
    {
        // Stores the callback that BuySuccess invokes after the purchase is credited.
        buyCallback = callback;
    }

    void PaymentQueue(string productID)
    {
        UnityEngine.Debug.Log("[MsgFrom ios]PaymentQueue : " + productID);
        // Duplicate IDs are skipped, so each product appears in the list once.
        if (!productInfo.Contains(productID))
        {
            productInfo.Add(productID);
        }
    }
}
