/*
 * Runs a pay-and-verify cycle as a state machine that Update advances. Pay either resumes a stored
 * order or asks an HTTP server for a new order id. The HTTP callbacks only store results and
 * change m_state, and Update does the follow-up work. Update saves the order, starts native
 * payment and re-queries the order's status whenever m_checkTimer expires. When a status reply
 * arrives, Update acts on it, clears the stored order and returns to NotStart. Login resumes
 * checking a stored order.
 */
using System;
using System.Text;
using UnityEngine;
public class YywhfSDK : BaseSDK
{
    private string CURRENT_ORDER = string.Empty;
    /// <summary>
    /// Order id from the server; it is saved together with the shop id as "order~shopID".
    /// </summary>
    private string m_currOrder;
    /// <summary>
    /// Current step of the cycle; the callbacks set it and Update acts on it.
    /// </summary>
    private eYywhfState m_state;
    private Timer m_checkTimer;
    int m_nDelayShopID;
    private string m_checkOrderResult;
    public YywhfSDK()
    {
        m_checkTimer = new Timer();
        m_state = eYywhfState.NotStart;
    }
    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (content == null)
            return;
        // A stored order is resumed: the PayResponse state makes Update run native payment for it
        // again. A stored value with fewer than two fields does nothing.
        if (MyPlayerPref.HasKey(CURRENT_ORDER))
        {
            string value = MyPlayerPref.GetString(CURRENT_ORDER);
            string[] strs = value.Split('~');
            if (strs.Length >= 2)
            {
                m_currOrder = strs[0];
                m_state = eYywhfState.PayResponse;
            }
        }
        else
        {
            m_currOrder = string.Empty;
            m_state = eYywhfState.RequestPay;
            // Requests a new order id; the reply goes to PayResponse.
            string s = "http://203.0.113.10/?";
            s += "cmd=order&";
            s += "itemid=" + content.Key + "&";
            s += "title=" + Common.GetText(content.Name) + "&";
            s += "channel=" + SingletonBehaviour<ClientMain>.GetInst().ThirdChannelID + "&";
            s += "regtime=2018-01-01 00:00:00&";
            s += "bindphone=0&";
            s += "gameuserid=0&";
            s += "serverid=0&";
            s += "phone=0&";
            s += "redirecturl=";
            Debug.Log("Pay:" + s);
            HttpRequest.Request(s, string.Empty, PayResponse,true);
        }        
    }
    private void PayResponse(string result, string arg)
    {
        Debug.Log("PayResponse:" + result);
        if (!string.IsNullOrEmpty(result))
        {
            // A reply containing "false" drops the order and leaves the state at RequestPay, so no
            // payment starts.
            if (!result.Contains("false"))
            {
                m_currOrder = result;
                m_state = eYywhfState.PayResponse;
            }
            else
            {
                m_currOrder = string.Empty;
            }
        }
    }
    public void PaySuccess(string arg)
    {
        Debug.Log("PaySuccess:" + arg);
        // Queries at once; until a reply arrives, Update re-queries each time the timer set to 5
        // expires.
        m_checkTimer.SetTimer(5);
        CheckOrder(string.Empty);
    }
    public override void Login()
    {
        base.Login();
        if (MyPlayerPref.HasKey(CURRENT_ORDER))
        {
            string value = MyPlayerPref.GetString(CURRENT_ORDER);
            Debug.Log("arg============" + value);
            string[] strs = value.Split('~');
            // Fewer than two fields leaves nothing to resume.
            if (strs.Length < 2)
                return;
            m_currOrder = strs[0];
            m_nShopID = MyConvert_Convert.ToInt32(strs[1]);
            CheckOrder(string.Empty);
        }
    }
    public override void DelayCheckOrder()
    {
        base.DelayCheckOrder();
        if (m_nDelayShopID != 0)
        {
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nDelayShopID);
            if (m_payCallback != null)
                m_payCallback();
            m_nDelayShopID = 0;
        }
    }
    public void CheckOrder(string arg)
    {
        m_state = eYywhfState.CheckOrder;
        Debug.Log("CheckOrder:" + m_currOrder);
        string s = "http://203.0.113.10/?";
        s += "cmd=queryorder&";
        s += "outtradeno=" + m_currOrder;
        HttpRequest.Request(s, m_currOrder, CheckOrderResponse, true);
    }
    private void CheckOrderResponse(string result, string arg)
    {
        Debug.Log("CheckOrderResponse:" + result + "....shopId:" +m_nShopID);
        // Only stores the reply; Update interprets it on its next call.
        m_checkOrderResult = result;
        m_state = eYywhfState.CheckOrderOver;
    }
    public override void Update()
    {
        base.Update();
        switch (m_state)
        {
            case eYywhfState.PayResponse:
                m_state = eYywhfState.Paying;
                // Saving before the native call lets Login or the next Pay resume this order.
                MyPlayerPref.SetString(CURRENT_ORDER, m_currOrder + "~" + m_nShopID, true);
                Debug.Log("PayResponse: CURRENT_ORDER" + m_currOrder + "~" + m_nShopID);
                ExternalInterface.GetInst().callJavaMethod("Pay", m_currOrder);
                m_checkTimer.SetTimer(2);
                break;
            case eYywhfState.Paying:
                if (m_checkTimer.IsExpired(true))
                {
                    CheckOrder(string.Empty);
                }
                break;
            case eYywhfState.CheckOrder:
                if (m_checkTimer.IsExpired(true))
                {
                    CheckOrder(string.Empty);
                }
                break;
            case eYywhfState.CheckOrderOver:
                Debug.Log("m_checkOrderResult:" + m_checkOrderResult);
                // Checks "0", then "1", then "2", so a reply such as "10" matches "0" first and
                // clears the order without a grant.
                if (m_checkOrderResult.Contains("0"))
                {
                    m_currOrder = string.Empty;
                }
                else if (m_checkOrderResult.Contains("1"))
                {
                    PayResult("1");
                }
                else if (m_checkOrderResult.Contains("2"))
                {

                }
                // Every outcome clears the stored order and returns to NotStart.
                MyPlayerPref.DeleteKey(CURRENT_ORDER);
                m_state = eYywhfState.NotStart;
                break;
        }
    }
    public override void Quit()
    {        
        PopQuit();
    }
}
