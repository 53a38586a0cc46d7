/*
 * Chooses one payment and advertising adapter from the SDK type set on ClientMain, attaches it as
 * a component to ClientMain's GameObject, and then routes login, payment, ad, reward, order-check,
 * quit and per-frame calls to it. Init must run first. Until it assigns an adapter, the forwarding
 * methods return false or 0, or do nothing. Pay adds its own gate, and it handles the Appstore
 * type and any type without a case itself rather than through the adapter. When there is no
 * adapter, QuitGame runs a local exit flow whose state lives in the click and flag fields, and
 * CheckPressExit reports that flow to callers.
 */
using System;
using UnityEngine;

public class SDKManager : SingletonObject<SDKManager>
{
    /// <summary>
    /// Window in seconds, compared against Time.realtimeSinceStartup differences, within which a
    /// second back press in QuitGame quits the application.
    /// </summary>
    private const float EXIT_TIME = 2;
    /// <summary>
    /// Adapter chosen by Init. It stays null for any SDK type without a case there, and every
    /// forwarding method checks it except the adapter branches of Pay.
    /// </summary>
    private BaseSDK m_currSDk = null;
    private eSDKType m_sdkType;
    /// <summary>
    /// Selects the exit flow QuitGame uses when there is no adapter: true counts back presses,
    /// false shows a confirmation dialog.
    /// </summary>
    private bool m_bshowTips = false;
    /// <summary>
    /// Counts presses in the current window: 0 when idle, 1 after the first press, 2 once the
    /// second press is recorded. It resets to 0 when the window lapses or the game quits.
    /// </summary>
    private int m_clickBackTimes = 0;//双击返回退出
    private float m_startClickTime = 0;
    private float m_endClickTime = 0;
    /// <summary>
    /// Set when QuitGame opens the confirmation dialog and cleared by the next CheckPressExit call.
    /// </summary>
    private bool m_bPressExit = false;

    public eSDKType SDKType
    {
        get { return m_sdkType; }
    }

    /// <summary>
    /// Reads the SDK type from ClientMain and adds the matching BaseSDK subclass to ClientMain's
    /// GameObject. It hands that component a key constant and a channel string through SetGA, then
    /// calls its Init. Several enum values map to the same component type and differ only in that
    /// string. Each call adds a new component, so calling Init twice leaves two adapters on the
    /// GameObject, with only the latest one referenced.
    /// </summary>
    public void Init()
	{
		m_sdkType = ClientMain.GetInst().SdkType;
		m_currSDk = null;
		// Any enum value not listed, such as Appstore, matches no case and leaves m_currSDk null,
		// so the null check below skips Init.
		switch (m_sdkType)
		{
			case eSDKType.Yijie:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<YijieSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "1000");
				break;
			case eSDKType.Oppo:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<OppoSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "1000");
				break;
			case eSDKType.Jinli:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<JinliSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "2000");
				break;
			case eSDKType.vivo:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<VivoSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "3000");
				break;
			case eSDKType.qihu360:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<Qihu360SDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "5000");
				break;
			case eSDKType.Meizu:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<MeizuSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "6000");
				break;
			case eSDKType.Huawei:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<HuaweiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "4000");
				break;
			case eSDKType.Xiaomi:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<XiaomiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "7000");
				break;
            case eSDKType.Xiaomi_zhiqu:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<XiaomiZhiQuSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "16000");
                break;
			case eSDKType.QQ:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<QQSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "9000");
				break;
			case eSDKType.M4399:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<M4399SDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "8000");
				break;
			case eSDKType.Sougou:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<SougouSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "10000");
				break;
			case eSDKType.Ali:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<AliSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "11000");
				break;
			case eSDKType.Samsung:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<SamsungSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "12000");
				break;
			case eSDKType.Lianxiang:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<LianxiangSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "13000");
				break;
			case eSDKType.MM:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<MMSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "14000");
				break;
			case eSDKType.Yywhf:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<YywhfSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "15000");
				break;
			case eSDKType.ChongChong:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<ChongChongSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "16000");
				break;
			case eSDKType.LeHaihai:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<LehaihaiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "17000");
				break;
			case eSDKType.Jifeng:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<JifengSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "18000");
				break;
			case eSDKType.LeHaihaiHaiwai:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<LehaihaiHaiwaiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "17000");
				break;
			case eSDKType.X7sy:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<X7sySDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "19000");
				break;
			case eSDKType.Anzhi:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<AnzhiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "20000");
				break;
			case eSDKType.Baidu:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<BaiduSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "21000");
				break;
			case eSDKType.KuPai:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<KupaiSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "22000");
				break;
			case eSDKType.Jiuyao:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<JiuyaoSDK>();
                m_currSDk.SetGA(BaseSDK.HXXYS_GA_KEY, "23000");
				break;
			case eSDKType.Meizu_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<MeizuSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_Meizu_KJ_1");
				break;
			case eSDKType.Oppo_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<OppoSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_OPPO_KJ_1");
				break;
			case eSDKType.M4399_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<M4399SDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_4399_KJ_1");
				break;
			case eSDKType.Qihu360_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<Qihu360SDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_360_KJ_1");
				break;
			case eSDKType.Huawei_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<HuaweiSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_Huawei_KJ_1");
				break;
			case eSDKType.Jinli_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<JinliSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_Jinli_KJ_1");
				break;
			case eSDKType.Vivo_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<VivoSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_VIVO_KJ_1");
				break;
			case eSDKType.Ali_dalratix:
                m_currSDk = ClientMain.GetInst().gameObject.AddComponent<AliSDK_Dalratix>();
                m_currSDk.SetGA(BaseSDK.DALRATIX_GA_KEY, "1000_JY_KJ_1");
				break;
			case eSDKType.WeiXin:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<WeiXinSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "1");
				break;
			case eSDKType.WeiXin_21:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<WeiXinSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "21");
				break;
			case eSDKType.WeiXin_31:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<WeiXinSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "31");
				break;
			case eSDKType.WeiXin_32:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<WeiXinSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "32");
				break;
			case eSDKType.Google:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<GoogleSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "1000");
				break;
			case eSDKType.Google2:
				m_currSDk = ClientMain.GetInst().gameObject.AddComponent<GoogleSDK>();
                m_currSDk.SetGA(BaseSDK.THIRD_GA_KEY, "2000");
				break;
		}

		if (m_currSDk != null)
		{
			m_currSDk.Init();
		}
	}

    /// <summary>
    /// Forwards to the adapter; with none attached, the call does nothing.
    /// </summary>
    public void Login()
    {
        if (m_currSDk != null)
        {
            m_currSDk.Login();
        }
    }

    /// <summary>
    /// Returns false when no adapter is attached, so callers cannot tell a missing SDK from a user
    /// who is not logged in.
    /// </summary>
    public bool isLogined()
    {
        if (m_currSDk != null)
        {
            return m_currSDk.isLogined();
        }

        return false;
    }

	/// <summary>
	/// Both ad-availability checks report false without an adapter. This matches ShowItemAd and
	/// ShowReviveAd, which then pass nothing on.
	/// </summary>
	public bool IsCanPlayItemAd()
	{
		if (m_currSDk != null)
		{
			return m_currSDk.IsCanPlayItemAd();
		}

		return false;
	}

	public bool IsCanPlayReviveAd()
    {
        if (m_currSDk != null)
        {
            return m_currSDk.IsCanPlayReviveAd();
        }

        return false;
    }

    /// <summary>
    /// Starts a purchase of the given shop entry. A false CDNData.AllowPay stops everything with a
    /// tip, before any logging or SDK call. Otherwise the SDK type picks the route: adapter-backed
    /// types call the adapter's Pay with the callback, Appstore asks AppstoreSDK for product info,
    /// and every other type grants the item at once.
    /// </summary>
    public void Pay(int shopID, Action callback = null)
    {
        if (!CDNData.AllowPay)
        {
            Common.ShowTip(9000095, Color.white);
            return;
        }

        Debug.Log("Pay:" + shopID);

        // The three adapter groups make the same call. Those branches dereference m_currSDk
        // directly, so Init must have assigned it for these types.
        switch(m_sdkType)
        {
            //Chinese sdk
            case eSDKType.Yijie:
            case eSDKType.Oppo:
            case eSDKType.Jinli:
            case eSDKType.vivo:
            case eSDKType.qihu360:
            case eSDKType.Meizu:
            case eSDKType.Huawei:
            case eSDKType.Xiaomi:
            case eSDKType.QQ:
            case eSDKType.M4399:
            case eSDKType.Sougou:
            case eSDKType.Ali:
			case eSDKType.Samsung:
			case eSDKType.Lianxiang:
			case eSDKType.MM:
			case eSDKType.Yywhf:
            case eSDKType.Xiaomi_zhiqu:
			case eSDKType.ChongChong:
			case eSDKType.LeHaihai:
			case eSDKType.Jifeng:
			case eSDKType.LeHaihaiHaiwai:
			case eSDKType.X7sy:
			case eSDKType.Anzhi:
			case eSDKType.Baidu:
			case eSDKType.KuPai:
			case eSDKType.Jiuyao:
            case eSDKType.Meizu_dalratix:
            case eSDKType.Oppo_dalratix:
            case eSDKType.M4399_dalratix:
            case eSDKType.Qihu360_dalratix:
            case eSDKType.Huawei_dalratix:
            case eSDKType.Jinli_dalratix:
            case eSDKType.Vivo_dalratix:
            case eSDKType.Ali_dalratix:
                m_currSDk.Pay(shopID, callback);
                break;
            case eSDKType.WeiXin:
            case eSDKType.WeiXin_21:
            case eSDKType.WeiXin_31:
            case eSDKType.WeiXin_32:
                m_currSDk.Pay(shopID, callback);
                break;
            case eSDKType.Google:
            case eSDKType.Google2:
                m_currSDk.Pay(shopID, callback);
                break;
            // Appstore has no case in Init, so it uses the AppstoreSDK singleton behaviour instead
            // of m_currSDk. The waiting view opens before the request goes out.
            case eSDKType.Appstore:
                SingletonObject<WaitingMediator>.GetInst().Open(null);
                SingletonBehaviour<AppstoreSDK>.GetInst().RequstProductInfo(shopID, callback);
                break;
            // Types with no payment route, including any value added to the enum without a case
            // here, call AvatarDataManager.PayCallBack and the callback directly, with no payment
            // step.
            default:
                SingletonObject<AvatarDataManager>.GetInst().PayCallBack(shopID);
                if (callback != null)
                {
                    callback();
                }
                break;
        }
    }
    
    /// <summary>
    /// Lets the adapter deliver purchases it held back; WeiXinSDK, for example, grants its held
    /// shop item here.
    /// </summary>
    public void DelayCheckOrder()
    {
        if (m_currSDk != null)
        {
            m_currSDk.DelayCheckOrder();
        }
    }

	/// <summary>
	/// Returns -1 without contacting the adapter when Unity reports no network reachability, and 0
	/// otherwise. It returns 0 even when no adapter is attached and the action is never passed on.
	/// ShowReviveAd follows the same rules.
	/// </summary>
	public int ShowItemAd(Action action)
	{
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return -1;
        }

		if (m_currSDk != null)
		{
			m_currSDk.ShowItemAd(action);
		}

		return 0;
	}

    public int ShowReviveAd(Action action)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return -1;
        }

        if (m_currSDk != null)
        {
            m_currSDk.ShowReviveAd(action);
        }

        return 0;
    }

	/// <summary>
	/// Reward amounts come from the adapter, and both methods return 0 when none is attached.
	/// </summary>
	public int GetAwardGold()
	{
		if (m_currSDk != null)
		{
			return m_currSDk.GetAwardGold();
		}

		return 0;
	}

	public int GetAwardDiamond()
	{
		if (m_currSDk != null)
		{
			return m_currSDk.GetAwardDiamond();
		}

		return 0;
	}

	/// <summary>
	/// Returns true once after QuitGame has opened the confirmation dialog, clearing the flag in
	/// the same call. A second call without another QuitGame returns false.
	/// </summary>
	public bool CheckPressExit()
	{
		if (m_bPressExit)
		{
			m_bPressExit = !m_bPressExit;
			return true;
		}

		return false;
	}

    /// <summary>
    /// Handles a back or exit request. With an adapter, the adapter's Quit decides what happens.
    /// Without one, either a confirmation dialog opens whose OK button quits the application, or,
    /// when m_bshowTips is true, presses are counted and two presses within EXIT_TIME seconds quit.
    /// </summary>
    public void QuitGame()
    {
        if (m_currSDk != null)
        {
            m_currSDk.Quit();
        }
        else
        {
            if (m_bshowTips)
            {
                if (m_clickBackTimes == 0)
                {
                    // The first press only starts the window. The second press stamps its own time
                    // so the check below can compare the two.
                    m_startClickTime = Time.realtimeSinceStartup;
                    m_clickBackTimes = 1;
                }
                else if (m_clickBackTimes == 1)
                {
                    m_clickBackTimes = 2;
                    m_endClickTime = Time.realtimeSinceStartup;
                }
            }
            else
            {
				m_bPressExit = true;
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000008),
                    (PopFrameMediator.ClickType clickType) =>
                    {
                        if (clickType == PopFrameMediator.ClickType.clickOk)
                        {
                            Application.Quit();
                        }
                    }, true);
            }

            // Runs after every press in the counting flow. Example with EXIT_TIME 2: a first press
            // at 10.0 s and a second at 11.5 s give 1.5, which is inside the window with a count
            // of 2, so the counters reset and the game quits. A second press at 12.5 s gives 2.5 >
            // 2, so the counters reset and the next press starts a new window.
            if (m_clickBackTimes != 0)
            {
                if ((Time.realtimeSinceStartup - m_startClickTime) > EXIT_TIME)
                {
                    m_clickBackTimes = 0;
                    m_startClickTime = 0;
                    m_endClickTime = 0;
                }
                else if (m_endClickTime - m_startClickTime <= EXIT_TIME && m_clickBackTimes == 2)
                {
                    m_clickBackTimes = 0;
                    m_startClickTime = 0;
                    m_endClickTime = 0;

                    Application.Quit();
                }
            }
        }
    }

    /// <summary>
    /// Adapters that poll, such as WeiXinSDK's payment state machine, only advance when this is
    /// called; without an adapter it does nothing.
    /// </summary>
    public void Update()
    {
        if (m_currSDk != null)
        {
            m_currSDk.Update();
        }
    }
}
