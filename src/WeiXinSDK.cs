/*
 * Runs a payment through a server-side order service and a native payment call, driven as a state
 * machine in Update. Pay asks the server to create an order, and MakeOrderResult stores the
 * returned payment parameters and moves to PayResponse. Update then saves the order number with
 * the shop ID, launches the native payment, and polls the server with CheckOrder on a timer. Once
 * a completed response moves the state to CheckOrderOver, the item is granted or dropped and the
 * saved order is removed. Login resumes a saved order from an earlier run, and DelayCheckOrder
 * delivers items whose grant was held back.
 */
using System;
using UnityEngine;
using LitJson;

public class WeiXinSDK : BaseSDK
{
    static string URL = "https://pay.example/";
    /// <summary>
    /// Preference key for the pending order, stored as order number, '~', shop ID. It is written
    /// when the payment launches and deleted on failure or once a check finishes.
    /// </summary>
    private string CURRENT_ORDER = "WxOrder";
    private string m_currOrder;
    private eWxState m_state;
    /// <summary>
    /// True when the current check follows a payment in this session, and false when it resumes a
    /// saved order from Login. This changes how CheckOrderOver grants the item.
    /// </summary>
    private bool m_paySuccess;
    /// <summary>
    /// Shop ID held back for DelayCheckOrder; 0 means nothing is pending.
    /// </summary>
    private int m_nDelayShopID;
    private Timer m_checkTimer;
    private string m_checkOrderResult;
    private string m_app_response;

    public WeiXinSDK()
    {
        m_checkTimer = new Timer();
        m_state = eWxState.NotStart;
    }

    /// <summary>
    /// Unknown shop IDs stop after the base call. The fee is the price multiplied by 100, so a
    /// price of 6 sends fee=600 along with the item's display name.
    /// </summary>
    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (content == null) return;

        m_currOrder = string.Empty;
        m_state = eWxState.RequestPay;
        Common.ShowTip(9000120, Color.white);
        RequestMakeOrder(Common.GetShopPrice(content) * 100, Common.GetText(content.Name));
    }

    //参数 商品金额= fee;备注=itemname
    private void RequestMakeOrder(int fee, string name)
    {
        string url = URL + "weixin/order.php?";
        url += "gameuseid=" + SingletonBehaviour<ExternalInterface>.GetInst().GetID() + "&";
        url += "channel=weixin" + ClientMain.GetInst().ThirdChannelID + "&";
        url += "fee=" + fee + "&";
        url += "itemname=" + name;

        Debug.Log("RequestMakeOrder:" + url);

        HttpMgr.RequestUrl(url, string.Empty, MakeOrderResult, eHttpType.Get);
    }

    /// <summary>
    /// Only a completed request with errorCode 0 advances to PayResponse, keeping
    /// responseData.app_response as a JSON string for Update to parse. Any other error code, or a
    /// request that did not complete, resets to NotStart and passes "0" to PayResult.
    /// </summary>
    private void MakeOrderResult(int id, eHttpState state, string arg)
    {
        Debug.Log("MakeOrderResult:" + arg);

        if (state == eHttpState.Complete)
        {
            JsonData jd = JsonMapper.ToObject(arg);
            int errorCode = (int)jd["errorCode"];
            if (errorCode == 0)
            {
                JsonData responseData = jd["responseData"];
                JsonData _app_response = responseData["app_response"];
                m_app_response = _app_response.ToJson();

                m_state = eWxState.PayResponse;
            }
            else
            {
                m_currOrder = string.Empty;
                string errorMsg = (string)jd["errorMsg"];
                Common.ShowTip("拉取订单失败:" + errorMsg, Color.red);
                m_state = eWxState.NotStart;
                PayResult("0");
            }
        }
        else
        {
            m_state = eWxState.NotStart;
            PayResult("0");
        }
    }

    /// <summary>
    /// Called with the native result. It arms the timer for 5 seconds and queries the order at
    /// once; if that query does not complete, the CheckOrder state in Update repeats it when the
    /// timer expires.
    /// </summary>
    public void PaySuccess(string result)
    {
        Debug.Log("PaySuccess");

		//支付成功回报得慢，主动轮询检测
		m_checkTimer.SetTimer(5);	//直接5秒后检查
		CheckOrder(true);
	}

    public void PayFailed(string result)
    {
        // Dropping the saved order stops the next Login from checking it again.
        MyPlayerPref.DeleteKey(CURRENT_ORDER);
        m_state = eWxState.NotStart;
        PayResult("0");
    }

    public override void Login()
    {
        base.Login();

        // A saved order means an earlier payment was never confirmed; an entry without a '~'
        // separator is ignored. For example, 'abc~1001' restores order abc and shop 1001 and
        // checks it with paySuccess false.
        if (MyPlayerPref.HasKey(CURRENT_ORDER))
        {
            string arg = MyPlayerPref.GetString(CURRENT_ORDER);
            Debug.Log("arg============" + arg);
            string[] param = arg.Split('~');
            if (param.Length < 2) return;
            m_currOrder = param[0];
            m_nShopID = Convert.ToInt32(param[1]);

            CheckOrder(false);
        }
    }

    /// <summary>
    /// Grants the held shop item once and clears the hold, so repeated calls do nothing until
    /// CheckOrderOver sets another.
    /// </summary>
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

    //输入参数：OuttradeNo
    //输出参数：1 已成功， 0 未知 或者未成功
    private void CheckOrder(bool paySuccess)
    {
        Debug.Log("CheckOrder:" + m_currOrder);

        // Entering CheckOrder before the request makes Update keep polling on the timer until
        // CheckOrderResult sees a completed response.
        m_state = eWxState.CheckOrder;
        m_paySuccess = paySuccess;

        string url = URL + "?";
        url += "cmd=queryorder&";
        url += "outtradeno=" + m_currOrder;

        HttpMgr.RequestUrl(url, string.Empty, CheckOrderResult, eHttpType.Get);
    }

    private void CheckOrderResult(int id, eHttpState state, string arg)
    {
        Debug.Log("CheckOrderResult:" + arg);

        // A failed or incomplete request leaves the state at CheckOrder, so the next timer expiry
        // in Update queries again.
        if (state == eHttpState.Complete)
        {
            m_checkOrderResult = arg; //注意这里的判断本不应该这样子做，投机在始终只返回1上
            m_state = eWxState.CheckOrderOver;
        }
    }

    public override void Quit()
    {
        PopQuit();
    }

    public override void Update()
    {
        base.Update();

        // The server callbacks only set fields and state; the work that follows them happens here,
        // one state per call.
        switch (m_state)
        {
            case eWxState.PayResponse:  //拉起微信支付
                // Switching to Paying first means the native payment launches only once for this
                // response.
                m_state = eWxState.Paying;
                Debug.Log("PayResponse: CURRENT_ORDER" + m_app_response + "~" + m_nShopID);
                JsonData _app_response = JsonMapper.ToObject(m_app_response);
                //jd means: appid;noncestr;package;partnerid;prepayid;timestamp;sign;packagestr

                string appid = (string)_app_response["appid"];
                string noncestr = (string)_app_response["noncestr"];
                string package = (string)_app_response["package"];
                string partnerid = (string)_app_response["partnerid"];
                string prepayid = (string)_app_response["prepayid"];
                int timestamp = (int)_app_response["timestamp"];
                string sign = (string)_app_response["sign"];
                string packagestr = (string)_app_response["packagestr"];

                // Saving 'order~shop' before the launch lets Login resume the check if the app
                // stops mid-payment; an empty order number is not saved.
                m_currOrder = (string)_app_response["out_trade_no"];
                if (!string.IsNullOrEmpty(m_currOrder))
                {
                    MyPlayerPref.SetString(CURRENT_ORDER, m_currOrder + "~" + m_nShopID, true);
                }

                // The native side receives these eight values joined with '~' in this fixed order,
                // so any change on either side must keep that order.
                SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", appid + "~" + noncestr + "~" + package + "~" + partnerid + "~" + prepayid + "~" + timestamp + "~" + sign + "~" + packagestr);

                //支付成功回报得慢，主动轮询检测
                m_checkTimer.SetTimer(2);
                break;
            // Paying and CheckOrder both query again whenever the timer reports expiry, so polling
            // continues until a completed response arrives.
            case eWxState.Paying:
                //支付成功回报得慢，主动轮询检测
                if (m_checkTimer.IsExpired(true))
                {
                    CheckOrder(true);
                }
                break;
            case eWxState.CheckOrder:
                //支付成功回报得慢，主动轮询检测
                if (m_checkTimer.IsExpired(true))
                {
                    CheckOrder(true);
                }
                break;
            case eWxState.CheckOrderOver:
                Debug.Log("m_checkOrderResult:" + m_checkOrderResult);
                // The result is matched by substring and '0' is tested first, so a reply such as
                // '10' takes this branch and clears the order without granting anything.
                if (m_checkOrderResult.Contains("0"))
                {
                    m_currOrder = string.Empty;
                }
                else if (m_checkOrderResult.Contains("1"))
                {
                    // A '1' result closes the waiting view. After a payment in this session the
                    // item is granted. A resumed order grants item types 1, 11, 12 and 15
                    // immediately, holds types 9 and 14 for DelayCheckOrder, and grants nothing
                    // for other types.
                    SingletonObject<WaitingMediator>.GetInst().Close(null);

                    //回报客户端成功
                    if (m_paySuccess)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
                        if (m_payCallback != null)
                        {
                            m_payCallback();
                        }
                    }
                    else
                    {
                        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);
                        //有大额返回1的情况
                        if (content != null)
                        {
                            if (content.ItemType == 1 ||
                                content.ItemType == 12 ||
                                content.ItemType == 11 ||
                                content.ItemType == 15)
                            {
                                SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
                                if (m_payCallback != null)
                                {
                                    m_payCallback();
                                }
                            }
                            else if (content.ItemType == 14 ||
                                     content.ItemType == 9)
                            {
                                m_nDelayShopID = m_nShopID;
                            }
                        }
                    }
                }
                else if (m_checkOrderResult.Contains("2"))   //微信提计费别的没检测了
                {
                }

                // Whatever the result, the saved order is removed and the state returns to
                // NotStart, so a later Login does not check it again.
                MyPlayerPref.DeleteKey(CURRENT_ORDER);
                m_state = eWxState.NotStart;
                break;
        }
    }
}
