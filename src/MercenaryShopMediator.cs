/*
 * Runs the mercenary shop screen. AddEvent binds the controls and creates three
 * MercenaryShopComponent slots. UpdatePanel loads the title texture, blurs the scene behind the
 * panel and fills the slots through InitData. Open shows the shop only when IsBuyMercenary is 1,
 * and otherwise may open the gift screen instead; OpenDirect skips that check. A refresh costs
 * gold and asks for confirmation when any slot holds a mercenary at or above a level-based
 * quality. After a refresh the button waits 0.5 seconds, a cooldown that Update counts down each
 * frame. Update also shows the time left that CTimerManager reports, and Close frees every slot
 * preview and removes the blur.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryShopMediator : ResourceMediator 
{
    /// <summary>
    /// A static shortcut to the same SingletonObject instance.
    /// </summary>
    public static MercenaryShopMediator GetInst() { return SingletonObject<MercenaryShopMediator>.GetInst(); }
    private CButton btn_refresh;
    private CLabel lab_refresh;
    private Timer m_refreshTimer;

    private CButton btn_back;

    private CUITexture tex_bg;
    private CLabel lab_time;

    private CDynamicComponent m_dynamicComponent;
    private List<MercenaryShopComponent> m_mercenaryList;


    /// <summary>
    /// Only the empty list is created here; the slots are built in AddEvent, so InitData,
    /// CheckPrice and Close need AddEvent to have run.
    /// </summary>
    public MercenaryShopMediator()
        : base("panel_ui_mercenaryshop", true, false, false, "component_mercenary")
    {
        m_mercenaryList = new List<MercenaryShopComponent>();
    }
    
    protected override void AddEvent()
    {
        base.AddEvent();

        btn_refresh = panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh, 0, false);
        lab_refresh = panel.GetElementBase("(Label)tip") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack, 0, false);
        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)mercenary") as CDynamicComponent;

        // The slot count of 3 is also hard-coded in InitData, CheckPrice and Close, so all four
        // must change together. Each slot receives its index for placing its preview.
        for (int i = 0; i < 3; i++)
        {
            MercenaryShopComponent mercenaryShopComponent = new MercenaryShopComponent(this, m_dynamicComponent, i);
            m_mercenaryList.Add(mercenaryShopComponent);
        }

        m_refreshTimer = new Timer();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)choiceequip", 3800001);
        Common.SetStaticLabel(panel, "(Label)refresh", 2000203);
    }
   
    protected override void UpdatePanel()
    {
        base.UpdatePanel();


        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, false);
        OpenEffect();

        // InitData runs before RepositionNow so the layout uses the filled slots.
        InitData();

        m_dynamicComponent.RepositionNow(true);
    }

    public void InitData()
    {
        List<MercenaryData> listMercenary = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryShopData;

        // Each position 0 to 2 takes the first shop entry whose Pos matches it, and positions with
        // no entry are cleared. Entries with Pos outside 0 to 2 are ignored; with duplicates, the
        // first one wins.
        for (int i = 0; i < 3; i++)
        {
            bool containsThisPlace = false;

            foreach (MercenaryData data in listMercenary)
            {
                if (data.Pos == i)
                {
                    m_mercenaryList[i].SetMercenaryInfo(data);
                    containsThisPlace = true;
                    break;
                }
            }

            if (!containsThisPlace)
            {
                m_mercenaryList[i].SetMercenaryInfo(null);
            }
        }

        // The refresh tip shows the current refresh cost from MercenaryManager.
        int refreshGold = SingletonObject<MercenaryManager>.GetInst().GetRefreshGold();
        lab_refresh.Text = Common.GetTextS(2000200, refreshGold);
    }

    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f), 8);            
        }
    }

    public override void Open(LoadUICallback callback = null)
    {
        // The normal open passes the callback on. Otherwise, if the activity flag is set, the gift
        // screen opens and the callback is dropped. If neither holds, nothing opens.
        if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IsBuyMercenary == 1)
        {
            base.Open(callback);
        }
        else if (CDNData.OpenActivity)
        {
            SingletonObject<MercenaryGiftMediator>.GetInst().Open();
        }
    }

    public void OpenDirect()
    {
        base.Open();
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);


        // Frees the preview in each of the three slots after the base close.
        for (int i = 0, imax = 3; i < imax; i++)
        {
            m_mercenaryList[i].Release();
        }
        
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
    }

    private void OnClickRefresh(CButton button)
    {
        int lv = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        eItemQuality jiaShuQuality = eItemQuality.Normal;

        // The confirmation threshold depends on level: above 300 gives Red, 101 to 300 gives
        // DarkGold, and 100 or below gives Gold. Level 150, for example, gives DarkGold. The
        // starting Normal value is always replaced.
        if (lv > 300)
        {
            jiaShuQuality = eItemQuality.Red;
        }
        else if (lv > 100)
        {
            jiaShuQuality = eItemQuality.DarkGold;
        }
        else
        {
            jiaShuQuality = eItemQuality.Gold;
        }

        bool isHigh = false;

        foreach (MercenaryShopComponent component in m_mercenaryList)
        {
            // Compares the enum values as bytes. Empty slots have Quality 0, so they count only
            // when the threshold is 0.
            if (component.Quality >= ((byte)jiaShuQuality))
            {
                isHigh = true;
            }
        }

        if (isHigh)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                Common.GetText(3800005), delegate(PopFrameMediator.ClickType clickType)
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        Refresh();
                    }
                });
        }
        else
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        int refreshGold = SingletonObject<MercenaryManager>.GetInst().GetRefreshGold();
        // If CheckGold returns false for the negative cost, the refresh stops before
        // MercenaryManager is called.
        if (false == SingletonObject<AvatarDataManager>.GetInst().CheckGold(-refreshGold, this)) return;

        // On success the slots reload, and the button turns grey and stops taking clicks until
        // Update sees the 0.5-second timer expire.
        if (SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(false))
        {
            InitData();
            m_refreshTimer.SetTimer(0.5f);
            (btn_refresh).SetGrayscale(true);
            btn_refresh.EnabledEvent(false);
        }
    }

    /// <summary>
    /// Passes the given gold to all three slots so each one recolours its price label.
    /// </summary>
    public void CheckPrice(int currGold)
    {
        for (int i = 0, imax = 3; i < imax; i++)
        {
            m_mercenaryList[i].CheckPrice(currGold);
        }
    }

    /// <summary>
    /// Closes this screen and then opens the home screen.
    /// </summary>
    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    public override void Update()
    {
        base.Update();

        // 刷新冷却时间
        if (m_refreshTimer != null && m_refreshTimer.IsStart())
        {
            // When the timer expires, the button gets its plain text back, is enabled again and
            // the timer is released. Until then the label shows the seconds left to one decimal,
            // such as "(0.3)".
            if (m_refreshTimer.IsExpired())
            {
                btn_refresh.Text = Common.GetText(2000203);
                (btn_refresh).SetGrayscale(false);
                btn_refresh.EnabledEvent(true);
                m_refreshTimer.Release();
            }
            else
            {
                btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
            }
        }

        // 全服同商店刷新时间
        if (lab_time != null)
        {
            // Reads the remaining time again every frame and formats it after the fixed text.
            int leftTime = SingletonObject<CTimerManager>.GetInst().GetLeftMercenaryLeftTime();
            lab_time.Text = Common.GetText(3800006) + Common.TimeToString(leftTime);
        }
    }
}
