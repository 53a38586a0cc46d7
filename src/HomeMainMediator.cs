/*
 * Drives the home screen panel. AddEvent looks up each button, badge sprite, the two layout grids
 * and the joystick, and wires each button to a click handler. ResetLabelLanguage fills in
 * localized captions, UpdatePanel decides which buttons are shown and which badges are lit, and
 * Update runs every frame to show the ad cooldown. Most feature handlers close this panel before
 * opening their own mediator singleton. The fields stay null until AddEvent has run;
 * ResetLabelLanguage null-checks them, while CheckOpen, the badge methods and Update use them
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void HomeMainUiCallBack(CPanel panel);

public class HomeMainMediator : ResourceMediator
{
    /// <summary>
    /// Shared HomeRoleMediator instance that AddEvent attaches to this panel and that UpdatePanel
    /// and Update forward to.
    /// </summary>
    HomeRoleMediator roleBattleInfo;

    CButton pauseButton;
    CButton achieveButton;
    CButton missionButton;
    CButton mercenaryButton;
    CButton godRoadButton;
    CButton collectButton;
    CButton reliceButton;
    CButton tarotButton;
    CButton crystalsButton;
    CButton offlineButton;
    CButton tanxianButton;
    CButton signButton;
    CButton payButton;
    CButton sponsorButton;
    CButton advertisingButton;
    CButton wenshenButton;

    /// <summary>
    /// Badge sprites, one per feature, switched on and off by the *Red methods and, for
    /// advertising, by CheckAdvertisingState.
    /// </summary>
    CSprite spr_missionNew;
    CSprite spr_tarotNew;
    CSprite spr_achieveNew;
    CSprite spr_mercenaryNew;
    CSprite spr_godRoadNew;
    CSprite spr_reliceNew;
    CSprite spr_signNew;
    CSprite spr_collectNew;
    CSprite spr_advertisingNew;
    CSprite spr_wenshenNew;

    /// <summary>
    /// Grids that hold the button rows; taken from the parents of the sign and achieve buttons and
    /// laid out again at the end of CheckOpen.
    /// </summary>
    UIGrid m_activityGrid;
    UIGrid m_bottomGrid;

    /// <summary>
    /// Sprites handed to the Joystick component as its background and thumb.
    /// </summary>
    CSprite spr_joyStick_area;
    CSprite spr_joyStick_touch;
    Joystick m_joyStick;

    /// <summary>
    /// Passes the panel prefab name, three flags and an extra component name to ResourceMediator,
    /// which interprets them.
    /// </summary>
    public HomeMainMediator()
        : base("panel_ui_home", true, true, false, "component_timegift_buff")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        roleBattleInfo = SingletonObject<HomeRoleMediator>.GetInst();
        // The role mediator is given this mediator and the same panel, so it can find its own
        // elements before this class looks up its buttons.
        roleBattleInfo.AddEvent(this, panel);
	
        // Each lookup uses a "(Button)name" key with an as-cast, so a missing or differently typed
        // element leaves the field null and the SetClickDelegate call after it throws.
        pauseButton = panel.GetElementBase("(Button)pause") as CButton;
        pauseButton.SetClickDelegate(OnClickPause);

        achieveButton = panel.GetElementBase("(Button)achieve") as CButton;
        achieveButton.SetClickDelegate(OnClickAchieve);

        tarotButton = panel.GetElementBase("(Button)tarot") as CButton;
        tarotButton.SetClickDelegate(OnClickTarot);

        missionButton = panel.GetElementBase("(Button)mission") as CButton;
        missionButton.SetClickDelegate(OnClickMission);

        mercenaryButton = panel.GetElementBase("(Button)mercenary") as CButton;
        mercenaryButton.SetClickDelegate(OnClickMercenary);

        godRoadButton = panel.GetElementBase("(Button)godroad") as CButton;
        godRoadButton.SetClickDelegate(OnClickGodRoad);

        reliceButton = panel.GetElementBase("(Button)shenqi") as CButton;
        reliceButton.SetClickDelegate(OnClickRelice);

        crystalsButton = panel.GetElementBase("(Button)crystals") as CButton;
        crystalsButton.SetClickDelegate(OnClickCrystals);

        tanxianButton = panel.GetElementBase("(Button)tanxian") as CButton;
        tanxianButton.SetClickDelegate(OnClickTanxian);

        payButton = panel.GetElementBase("(Button)pay") as CButton;
        payButton.SetClickDelegate(OnClickPay);

        signButton = panel.GetElementBase("(Button)sign") as CButton;
        signButton.SetClickDelegate(OnClickSign);

        sponsorButton = panel.GetElementBase("(Button)diamondshop") as CButton;
        sponsorButton.SetClickDelegate(OnClickSponsor);

        collectButton = panel.GetElementBase("(Button)collect") as CButton;
        collectButton.SetClickDelegate(OnClickCollect);

        advertisingButton = panel.GetElementBase("(Button)advertising") as CButton;
        advertisingButton.SetClickDelegate(OnClickAdvertising);

        offlineButton = panel.GetElementBase("(Button)offline") as CButton;
        offlineButton.SetClickDelegate(OnClickOffline);

        wenshenButton = panel.GetElementBase("(Button)wenshen") as CButton;
        wenshenButton.SetClickDelegate(OnClickWenshen);
		
        // The badges are only stored here; whether each one shows is decided later by
        // CheckRedPoint and CheckAdvertisingState.
        spr_missionNew = panel.GetElementBase("(Sprite)missionnew") as CSprite;
        spr_tarotNew = panel.GetElementBase("(Sprite)tarotnew") as CSprite;

        spr_achieveNew = panel.GetElementBase("(Sprite)achievenew") as CSprite;
        spr_mercenaryNew = panel.GetElementBase("(Sprite)mercenarynew") as CSprite;
        spr_godRoadNew = panel.GetElementBase("(Sprite)godroadnew") as CSprite;
        spr_reliceNew = panel.GetElementBase("(Sprite)shenqinew") as CSprite;
        spr_signNew = panel.GetElementBase("(Sprite)signnew") as CSprite;
        spr_collectNew = panel.GetElementBase("(Sprite)collectnew") as CSprite;
        spr_advertisingNew = panel.GetElementBase("(Sprite)advertisingnew") as CSprite;
        spr_wenshenNew = panel.GetElementBase("(Sprite)wenshennew") as CSprite;

        // The grids are the direct parents of the sign and achieve buttons; if a parent has no
        // UIGrid the field stays null and CheckOpen skips that re-layout.
        m_activityGrid = signButton.ElementObj.transform.parent.gameObject.GetComponent<UIGrid>();
        m_bottomGrid = achieveButton.ElementObj.transform.parent.gameObject.GetComponent<UIGrid>();

        // The joystick object is switched on and given a new Joystick component built from the
        // area and touch sprites.
        GameObject obj = panel.FindChild("bottomleft/NguiJoystick");
        obj.SetActive(true);

        spr_joyStick_area = panel.GetElementBase("(Sprite)area") as CSprite;
        spr_joyStick_touch = panel.GetElementBase("(Sprite)touch") as CSprite;
        m_joyStick = obj.AddComponent<Joystick>();
        m_joyStick.MinAlpha = 1;
        m_joyStick.Bg = spr_joyStick_area.MySprite;
        m_joyStick.Thumb = spr_joyStick_touch.MySprite;
        m_joyStick.Radius = 65;
    }

    /// <summary>
    /// Each button is null-checked, so a call before AddEvent or with a missing element just skips
    /// that caption; the pause and advertising buttons get no caption here, and the advertising
    /// text is set every frame in Update.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (achieveButton != null)
        {
            achieveButton.Text = Common.GetText(2300001);
        }

        if (tarotButton != null)
        {
            tarotButton.Text = Common.GetText(2500001);
        }

        if (missionButton != null)
        {
            missionButton.Text = Common.GetText(3100001);
        }

        if (mercenaryButton != null)
        {
            mercenaryButton.Text = Common.GetText(3800008);
        }

        if (godRoadButton != null)
        {
            godRoadButton.Text = Common.GetText(4200014);
        }

        if (reliceButton != null)
        {
            reliceButton.Text = Common.GetText(4400012);
        }

        if (crystalsButton != null)
        {
            crystalsButton.Text = Common.GetText(2930001);
        }

        if (tanxianButton != null)
        {
            tanxianButton.Text = Common.GetText(4800001);
        }

        if (signButton != null)
        {
            signButton.Text = Common.GetText(5000001);
        }

        if (payButton != null)
        {
            payButton.Text = Common.GetText(4900007);
        }

        if (collectButton != null)
        {
            collectButton.Text = Common.GetText(5200003);
        }

        if (offlineButton != null)
        {
            offlineButton.Text = Common.GetText(6300001);
        }

        if (sponsorButton != null)
        {
            sponsorButton.Text = Common.GetText(4900036);
        }

        if (wenshenButton != null)
        {
            wenshenButton.Text = Common.GetText(7300001);
        }
    }

    /// <summary>
    /// Pause opens on top without closing the home panel.
    /// </summary>
    void OnClickPause(CButton button = null)
    {
        SingletonObject<PauseGameMediator>.GetInst().Open(true);
    }

    void OnClickAchieve(CButton button = null)
    {
        // Closing comes first, then the target mediator opens; the same two-step order is used by
        // most handlers below.
        Close();
        SingletonObject<AchieveMediator>.GetInst().Open();
    }

    void OnClickMission(CButton button = null)
    {
        Close();
        SingletonObject<MissionMediator>.GetInst().Open();
    }

    void OnClickTarot(CButton button = null)
    {
        Close();
        SingletonObject<TarotMediator>.GetInst().Open();
    }

    void OnClickMercenary(CButton button = null)
    {
        Close();
        // FromShop is set to false before Open, so a true value left by another caller does not
        // carry into this opening.
        SingletonObject<MercenaryMediator>.GetInst().FromShop = false;
        SingletonObject<MercenaryMediator>.GetInst().Open();
    }

    void OnClickGodRoad(CButton button = null)
    {
        Close();
        SingletonObject<GodRoadMediator>.GetInst().Open();
    }

    void OnClickRelice(CButton button = null)
    {
        Close();
        SingletonObject<RelicsMediator>.GetInst().Open();
    }

    void OnClickCrystals(CButton button = null)
    {
        Close();
        SingletonObject<ProtectUpMediator>.GetInst().Open();
    }

    void OnClickTanxian(CButton button = null)
    {
        Close();
        SingletonObject<TanxianMediator>.GetInst().Open();
    }

    void OnClickPay(CButton button = null)
    {
        // Recharge opens without closing the home panel and is given this mediator as the caller.
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this, true);
    }

    void OnClickSign(CButton button = null)
    {
        Close();
        SingletonObject<SignInMediator>.GetInst().Open();
    }

    void OnClickSponsor(CButton button)
    {
        // Sponsor shop opens on top; the home panel stays open.
        SingletonObject<SponsorShopMediator>.GetInst().Open();
    }

    void OnClickCollect(CButton button = null)
    {
        Close();
        SingletonObject<CollectMediator>.GetInst().Open();
    }

    /// <summary>
    /// Checks run in order: no views left shows one tip, a running cooldown shows another, and only
    /// then is a confirmation box offered. The box text fills the placeholders of the description
    /// from CDNData with the diamond reward, gold reward, sponsor argument and remaining count, in
    /// that order.
    /// </summary>
    void OnClickAdvertising(CButton button = null)
    {
        int leftNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum;
        if (leftNum <= 0)
        {
            Common.ShowTip(9000076);
            return;
        }
        int passTime = SingletonObject<CTimerManager>.GetInst().GetAdTime();
        if (passTime > 0)
        {
            Common.ShowTip(9000078);
            return;
        }
        int gold = SingletonObject<SDKManager>.GetInst().GetAwardGold();
        int dia = SingletonObject<SDKManager>.GetInst().GetAwardDiamond();

        string totalDescribe = CDNData.AdvertisingDescribe;

		SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, GetAdvertisingText(totalDescribe, dia, gold, CDNData.SponsorArg, leftNum), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // Only a return of -1 from ShowItemAd is treated as a failure and shown as a red
                // tip.
                int ret = SingletonObject<SDKManager>.GetInst().ShowItemAd(null);
                if (ret == -1)
                {
                    Common.ShowTip(9000085, Color.red);
                }
            }
        }, false);
    }

    /// <summary>
    /// Replaces each "%s" in describe by splitting on the marker and appending argument i to piece
    /// i. Example: "a%sb%sc" with (5, 7) splits to ["a","b","c"], becomes ["a5","b7","c"] and joins
    /// to "a5b7c". Text with no marker comes back unchanged. With as many arguments as pieces, the
    /// last argument ends up at the very end; arguments beyond that are logged and dropped. With
    /// fewer arguments than markers, the unused markers simply vanish, e.g. "a5bc".
    /// </summary>
    public static string GetAdvertisingText(string describe, params object[] args)
    {
        string builder = describe;
        string[] split = builder.Split(new string[] { "%s" }, System.StringSplitOptions.None);
        if (split.Length <= 1)
        {
            return builder;
        }

        for (int index = 0; index < args.Length; index++)
        {
            string attr = args[index].ToString();

            if (index >= split.Length)
            {
                MyLog.LogError("Args lenght more than split string!");
            }
            else
            {
                split[index] += attr;
            }
        }

        builder = string.Empty;
        for (int index = 0; index < split.Length; index++)
        {
			builder += split[index];
        }

        return builder;
    }

    void OnClickOffline(CButton button)
    {
        // A non-zero OfflinePlayerID blocks opening with a tip; the home panel stays open either
        // way.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.OfflinePlayerID != 0)
        {
            Common.ShowTip(6300006);
            return;
        }
        SingletonObject<OfflineMediator>.GetInst().Open();
    }

    /// <summary>
    /// Lights the ad badge only when views remain and GetAdTime is zero or less, the same two
    /// conditions OnClickAdvertising checks before offering an ad.
    /// </summary>
    void CheckAdvertisingState()
    {
        bool isShow = false;

        int leftNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum;
        if (leftNum > 0)
        {
            int passTime = SingletonObject<CTimerManager>.GetInst().GetAdTime();
            if (passTime <= 0)
            {
                isShow = true;
            }
        }

        spr_advertisingNew.SetActive(isShow);
    }
	
    void OnClickWenshen(CButton button)
    {
        Close();
        SingletonObject<WenshenMediator>.GetInst().Open();
    }

    /// <summary>
    /// Refresh order matters: the role info updates first, then OpenManager recomputes its unlocks
    /// before CheckOpen reads IsOpen, and the badges follow. The joystick is reset to not held on
    /// every refresh.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        roleBattleInfo.UpdatePanel(true);
        SingletonObject<OpenManager>.GetInst().CheckOpen();
        CheckOpen();
        CheckRedPoint();

        if (m_joyStick != null)
        {
            m_joyStick.IsHolding = false;
        }
    }

    /// <summary>
    /// Runs every frame and uses advertisingButton without a check, so AddEvent must have run.
    /// While GetAdTime is positive the button shows the remaining time formatted by
    /// Common.TimeToString; otherwise it shows its fixed caption.
    /// </summary>
    public override void Update()
    {
        base.Update();
        int passTime = SingletonObject<CTimerManager>.GetInst().GetAdTime();
        if (passTime > 0)
        {
            advertisingButton.Text = Common.TimeToString(passTime);
        }
        else
        {
            advertisingButton.Text = Common.GetText(9000075);
        }

        if (roleBattleInfo != null)
        {
            roleBattleInfo.Update();
        }

        CheckAdvertisingState();
    }

    /// <summary>
    /// Each feature button shows only when OpenManager reports its unlock type open. The offline
    /// button follows CDNData.AllowOffline, the pay button is always shown, and the ad button needs
    /// both an SDK able to play an item ad and CDNData.AllowAdvertising. The relics button is not
    /// handled here; ReliceRed sets it.
    /// </summary>
    void CheckOpen()
    {
        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.GodRoad))
        {
            godRoadButton.SetActive(true);
        }
        else
        {
            godRoadButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.Tarot))
        {
            tarotButton.SetActive(true);
        }
        else
        {
            tarotButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.Mercenary))
        {
            mercenaryButton.SetActive(true);
        }
        else
        {
            mercenaryButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.Tanxian))
        {
            tanxianButton.SetActive(true);
        }
        else
        {
            tanxianButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.Collect))
        {
            collectButton.SetActive(true);
        }
        else
        {
            collectButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen((int)eOpenType.Wenshen))
        {
            wenshenButton.SetActive(true); 
        }
        else
        {
            wenshenButton.SetActive(false);
        }

        if (CDNData.AllowOffline)
        {
            offlineButton.SetActive(true);
        }
        else
        {
            offlineButton.SetActive(false);
        }

        payButton.SetActive(true);

        if (SingletonObject<SDKManager>.GetInst().IsCanPlayItemAd() && CDNData.AllowAdvertising)
        {
            advertisingButton.SetActive(true);
        }
        else
        {
            advertisingButton.SetActive(false);
        }

        // Both grids are laid out again so the rows follow the visibility just set.
        if (m_activityGrid != null)
        {
            m_activityGrid.repositionNow = true;
            m_activityGrid.Reposition();
        }

        if (m_bottomGrid != null)
        {
            m_bottomGrid.repositionNow = true;
            m_bottomGrid.Reposition();
        }
    }

    /// <summary>
    /// Runs every badge check; ReliceRed also decides whether the relics button itself is visible.
    /// </summary>
    void CheckRedPoint()
    {
        MissionRed();
        TarotRed();
        AchieveRed();
        MercenaryRed();
        GodRoadRed();
        ReliceRed();
        SignRed();
        CollectRed();
        WenshenRed();
    }

    /// <summary>
    /// Clears the badge, then lights it at the first mission that MissionManager reports completed
    /// and whose award is not yet claimed; an empty list leaves it off.
    /// </summary>
    void MissionRed()
    {
        List<MissionData> missionList = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        spr_missionNew.SetActive(false);
        foreach (MissionData item in missionList)
        {
            if (!item.IsGetAward && SingletonObject<MissionManager>.GetInst().IsMissionCompleted(item.MissionID))
            {
                spr_missionNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Lit as soon as any tarot entry has IsOpen equal to 0.
    /// </summary>
    void TarotRed()
    {
        spr_tarotNew.SetActive(false);
        List<TarotData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.TarotData;
        foreach (TarotData item in list)
        {
            if (item.IsOpen == 0)
            {
                spr_tarotNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Same rule as missions: lit by the first achievement that is completed and not yet claimed.
    /// </summary>
    void AchieveRed()
    {
        spr_achieveNew.SetActive(false);
        List<AchieveData> achieveList = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        foreach (AchieveData item in achieveList)
        {
            if (!item.IsGetAward && SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(item.AchieveID))
            {
                spr_achieveNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// The mercenary and god road badges are turned off on every refresh.
    /// </summary>
    void MercenaryRed()
    {
        spr_mercenaryNew.SetActive(false);
    }

    void GodRoadRed()
    {
        spr_godRoadNew.SetActive(false);
    }

    /// <summary>
    /// The relics button is shown only when GodRoadManager's extra argument for Relice is non-zero.
    /// The badge is checked for the red, green and yellow levels in that order. For each level
    /// whose value % 100 is not 10, the badge lights and the method returns as soon as the player
    /// owns at least one of that level's cost item. Example: a level of 310 gives 10 and is
    /// skipped, while 305 gives 5 and is checked against its item count. With no static info for
    /// the id, the badge goes off.
    /// </summary>
    void ReliceRed()
    {
        int id = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        if (id != 0)
        {
            reliceButton.SetActive(true);
        }
        else
        {
            reliceButton.SetActive(false);
        }
        ReliceContent content = HolderManager.m_ReliceHolder.GetStaticInfo(id);
        if (content != null)
        {
            int curFirstLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
            if (curFirstLevel % 100 != 10)
            {
                int firstCount = SingletonObject<ItemManager>.GetInst().GetItemNum(content.nFirstCostItem);
                if (firstCount > 0)
                {
                    spr_reliceNew.SetActive(true);
                    return;
                }
            }
            int curSecondLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
            if (curSecondLevel == 0 || curSecondLevel % 100 != 10)
            {
                int secondCount = SingletonObject<ItemManager>.GetInst().GetItemNum(content.nSecondCostItem);
                if (secondCount > 0)
                {
                    spr_reliceNew.SetActive(true);
                    return;
                }
            }
            int curThirdLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
            if (curThirdLevel == 0 || curThirdLevel % 100 != 10)
            {
                int thirdCount = SingletonObject<ItemManager>.GetInst().GetItemNum(content.nThirdCostItem);
                if (thirdCount > 0)
                {
                    spr_reliceNew.SetActive(true);
                    return;
                }
            }
        }  
        spr_reliceNew.SetActive(false);
    }

    void SignRed()
    {
        // The badge is off only when HasSignIn is exactly 1; any other value lights it.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn == 1)
        {
            spr_signNew.SetActive(false);
        }
        else
        {
            spr_signNew.SetActive(true);
        }
    }

    void CollectRed()
    {
        // Visibility comes directly from CollectManager.ShowRedPoint, called with 0.
        bool isShow = SingletonObject<CollectManager>.GetInst().ShowRedPoint(0);
        spr_collectNew.SetActive(isShow);
    }
	
    void WenshenRed()
    {
        // Visibility comes directly from WenshenManager.ShowRedPoint.
        bool isShow = SingletonObject<WenshenManager>.GetInst().ShowRedPoint();
        spr_wenshenNew.SetActive(isShow);
    }
	

    /// <summary>
    /// Gives other code any element of this panel by its lookup key, such as "(Button)sign",
    /// returning what GetElementBase returns for that key.
    /// </summary>
    public CElementBase GetButton(string name)
    {
        CElementBase button = panel.GetElementBase(name);
        return button;
    }
}
