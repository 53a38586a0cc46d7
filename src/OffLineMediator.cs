/*
 * Runs the offline-reward panel: AddEvent binds the widgets and creates two timers, and
 * UpdatePanel then sets up each opening by loading the background, adding a blur, filling the
 * award list through InitData and starting the timers. A nonzero ForverData.OfflinePlayerID marks
 * an offline session in progress, and CheckState redraws the buttons and the pay or no-pay section
 * from that state. The start/stop button calls OfflineManager's StartHook or StopHook, the pay
 * button buys shop entry 4006, and Update polls both timers to refresh network time and rebuild
 * the award list. Close removes the blur and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OfflineMediator : BaseMediator
{
    private CLabel lab_tip;
    private CLabel lab_time;
    private CLabel lab_time2;
    private CButton btn_offline;
    private CButton btn_pay;
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_awardComponent;
    private UIScrollView m_scrollview;
    private CButton btn_explain;
    private GameObject obj_noPay;
    private GameObject obj_pay;

    /// <summary>
    /// Refresh timer: set to 10 seconds while a session runs, and Update calls InitData when it
    /// expires; released when the session ends, which stops the rebuilds.
    /// </summary>
    private Timer m_pTimer;
    /// <summary>
    /// Set to 5 seconds when the panel opens; Update requests network time when it expires.
    /// </summary>
    private Timer m_pNetTimer;

    public OfflineMediator()
        : base("panel_ui_offline", new string[] { "(Button)offline_award" })
    {
    }

    /// <summary>
    /// Must run before UpdatePanel or any click, since every other method uses these fields. The
    /// element names must match the panel's children, because the results of the `as` casts are
    /// used without null checks.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        lab_time2 = panel.GetElementBase("(Label)time2") as CLabel;
        btn_offline = panel.GetElementBase("(Button)begin") as CButton;
        btn_offline.SetClickDelegate(OnClickOffline);
        btn_pay = panel.GetElementBase("(Button)pay") as CButton;
        btn_pay.SetClickDelegate(OnClickPay);
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        btn_explain = panel.GetElementBase("(Button)explain") as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_awardComponent = panel.GetElementBase("(DynamicComponent)itemaward") as CDynamicComponent;
        // The scroll view is taken from the parent of the award component's own object.
        m_scrollview = m_awardComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();

        obj_noPay = panel.FindChild("center/nopay");
        obj_pay = panel.FindChild("center/pay");

        m_pTimer = new Timer();
        m_pNetTimer = new Timer();
    }

    private void OnClickOffline(CButton button)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        // A nonzero ID means a session is running, so the click asks to stop it; zero starts one
        // directly.
        if (forverData.OfflinePlayerID != 0)
        {
            //挂机没有结束
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(6300008),
                (PopFrameMediator.ClickType clickType) =>
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        // StopHook returns a status code. 0: redraw the state, empty the list and
                        // release the refresh timer. -2: show tip 6300012, the same text
                        // UpdatePanel shows when network time is not positive. -1: empty the list,
                        // release the timer, show the back button and clear the avatar's offline
                        // data, without calling CheckState. Other values do nothing.
                        int result = SingletonObject<OfflineManager>.GetInst().StopHook();
                        if (result == 0)
                        {
                            //领取成功
                            CheckState();
                            m_awardComponent.ClearItem();
                            m_pTimer.Release();
                        }
                        else if (result == -2)
                        {
                            //时间被改
                            Common.ShowTip(6300012, Color.red);
                        }
                        else if (result == -1)
                        {
                            m_awardComponent.ClearItem();
                            m_pTimer.Release();
                            btn_back.SetActive(true);
                            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ClearOffline();
                        }
                    }
                }, true);
        }
        else
        {
            // On 0, the state is redrawn, network time is requested and the 10-second refresh
            // starts. -2 shows the same tip as the stop path, and other values are ignored.
            int result = SingletonObject<OfflineManager>.GetInst().StartHook();
            if (result == 0)
            {
                CheckState();
                MyNetTime.GetNetTime(null);
                m_pTimer.SetTimer(10.0f);
            }
            else if (result == -2)
            {
                Common.ShowTip(6300012, Color.red);
            }
        }
    }

    private void OnClickPay(CButton button)
    {
        // The prompt text is filled with 16 and the string "100%", because 100.0f + "%"
        // concatenates to "100%". SDKManager.Pay only runs after the player confirms, and its
        // callback redraws the pay or no-pay section through CheckState.
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(6300009,16,(100.0f+"%")),
            (PopFrameMediator.ClickType clickType) =>
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    // 4006 is also the shop entry whose price UpdatePanel puts on this button.
                    SingletonObject<SDKManager>.GetInst().Pay(4006, () =>
                    {
                        CheckState();
                    }
                    );
                }
            }, true);
    }

    private void OnClickBack(CButton button)
    {
        Close();
    }

    private void OnClickExplain(CButton button)
    {
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(6300007));
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 6300001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);

        OpenEffect();

        InitData();

        // The network-time poll starts on every opening. The refresh timer starts only when a
        // session is already running, matching the start path in OnClickOffline.
        m_pNetTimer.SetTimer(5.0f);

        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID != 0)
        {
             m_pTimer.SetTimer(10.0f);
        }

        // A tick count of zero or less is treated as network time not being available yet, and the
        // player is warned with a single-button popup.
        long netTime = SingletonBehaviour<ClientMain>.GetInst().NetTime.Ticks;
        if (netTime <= 0)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6300012), null, true);
        }

        // The price gets a ¥ prefix for Simplified Chinese and a $ prefix for English. For any
        // other language, or if the shop entry is missing, the button keeps its current text.
        ShopContent shopCfgLocal = HolderManager.m_ShopHolder.GetStaticInfo(4006);
        if (shopCfgLocal != null)
        {
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                btn_pay.Text = Common.GetText(6300010) + " ¥ " + Common.GetShopPrice(shopCfgLocal);
            }
            else if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
            {
                btn_pay.Text = Common.GetText(6300010) + " $ " + Common.GetShopPrice(shopCfgLocal);
            }
        }
    }

    /// <summary>
    /// Rebuilds the list from scratch, so repeated timer calls never duplicate entries. CheckState
    /// first resets the tip to 0 hours 0 minutes, and the real elapsed time overwrites it only
    /// while a session is running.
    /// </summary>
    public void InitData()
    {
        m_awardComponent.ClearItem();

        CheckState();

        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID != 0)
        {
            int hours = 0;
            int minus = 0;
            SingletonObject<OfflineManager>.GetInst().GetOfflineTime(ref hours, ref minus);

            lab_tip.Text = Common.GetTextS(6300004, hours, minus);

            // Called before the offline item list is read. Each OfflineAward adds its own row to
            // the component, and RepositionNow lays out the rows once all of them exist.
            SingletonObject<OfflineManager>.GetInst().CheckOnlineAward();
            List<ItemData> itemlist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetOffItemList();
            for (int i = 0; i < itemlist.Count; i++)
            {
                OfflineAward award = new OfflineAward(m_awardComponent);
                award.SetItemInfo(itemlist[i]);
            }
            m_awardComponent.RepositionNow();
        }
    }

    /// <summary>
    /// Toggles the start/stop button between text 6300003 with a red sprite and 6300002 with a blue
    /// sprite. The back button is hidden while a session runs.
    /// </summary>
    private void CheckState()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData.OfflinePlayerID != 0)
        {
            btn_back.SetActive(false);
            btn_offline.Text = Common.GetText(6300003);
            btn_offline.MySprite.spriteName = "btn_red";
        }
        else
        {
            btn_back.SetActive(true);
            btn_offline.Text = Common.GetText(6300002);
            btn_offline.MySprite.spriteName = "btn_blue2";
        }

        lab_tip.Text = Common.GetTextS(6300004, 0, 0);

        // There are three cases: with the activity open and ExtraOfflineAward == 1, the pay
        // section shows 16; with the activity open and no purchase, the no-pay section shows 8;
        // with the activity closed, the pay section shows 8. lab_time lives in the no-pay section
        // and lab_time2 in the pay section.
        if (CDNData.OpenActivity)
        {
            if (forverData.ExtraOfflineAward == 1)
            {
                obj_noPay.SetActive(false);
                obj_pay.SetActive(true);
                lab_time2.Text = Common.GetTextS(6300005, 16);
            }
            else
            {
                obj_noPay.SetActive(true);
                obj_pay.SetActive(false);
                lab_time.Text = Common.GetTextS(6300005, 8);
            }
        }
        else
        {
            obj_noPay.SetActive(false);
            obj_pay.SetActive(true);
            lab_time2.Text = Common.GetTextS(6300005, 8);
        }
    }

    public override void OpenEffect()
    {
        Camera perspective1Cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.PerspectiveOne);
        // The blur is only added when the perspective camera exists. Close removes it by type,
        // FastBlur.
        if (perspective1Cam != null)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                 new ImageEffectParamFastBlur(perspective1Cam, 1, 3, 0.25f, false),
                 (int)eImageEffectLayer.layer19);
        }
    }

    public override void Close(CButton source=null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        m_awardComponent.ClearItem();
    }

    /// <summary>
    /// Both timers are checked every frame, but each acts only when it reports expiry.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (m_pNetTimer.IsExpired(true))
        {
            MyNetTime.GetNetTime(null);
        }

        if (m_pTimer.IsExpired(true))
        {
            InitData();
        }
    }
}
