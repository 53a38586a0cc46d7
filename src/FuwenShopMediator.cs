/*
 * Singleton fuwen shop panel. AddEvent binds the refresh and back buttons and the labels, and
 * creates exactly three FuwenShopComponent cards in the "shop" component plus a cooldown timer.
 * UpdatePanel loads the background, starts a blur and fills the cards through InitData(false).
 * Refresh checks diamonds, asks FuwenManager to refresh, refills the cards with the flag it
 * returns, and locks the button for half a second. Update counts that lock down each frame and
 * unlocks the button. Close stops the blur.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuwenShopMediator : ResourceMediator
{
    public static FuwenShopMediator GetInst() { return SingletonObject<FuwenShopMediator>.GetInst(); }
    //刷新按钮
    private CButton btn_refresh;
    private CLabel lab_refresh;
    private Timer m_refreshTimer;
    private CLabel lab_describe;

    private CButton btn_back;
    private CUITexture tex_bg;
    //商店道具组件
    private CDynamicComponent m_dynamicComponent;
    /// <summary>
    /// Filled once in AddEvent; InitData indexes entries 0 to 2, so it must hold three cards.
    /// </summary>
    private List<FuwenShopComponent> m_shopItemList = new List<FuwenShopComponent>();

    //------------------------------
    public FuwenShopMediator()
        : base("panel_ui_fuwenshop", false, true, false, BaseMediator.ComponentFirstName + "fuwenshopitem")
    { }
    //------------------------------
    protected override void AddEvent()
    {
        base.AddEvent();

        btn_refresh = panel.GetElementBase(ElementName.Button + "refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);

        lab_refresh = panel.GetElementBase(ElementName.Label + "tip") as CLabel;

        lab_describe = panel.GetElementBase(ElementName.Label + "time") as CLabel;

        btn_back = panel.GetElementBase(ElementName.Button + "back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase(ElementName.Texture + "texttipsbg") as CUITexture;

        m_dynamicComponent = panel.GetElementBase(ElementName.DynamicComponent + "shop") as CDynamicComponent;
        for (int i = 0; i < 3; ++i)
        {
            FuwenShopComponent component = new FuwenShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(component);
        }

        // Created unstarted; SetTimer in Refresh starts it and UpdateRefreshTime releases it on
        // expiry.
        m_refreshTimer = new Timer();
    }

    //------------------------------
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 1090015);
        Common.SetStaticLabel(panel, "(Label)refresh", 2000203);
        Common.SetStaticLabel(panel, "(Label)time", 5500002);

    }
    //------------------------------
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        OpenEffect();

        InitData(false);
    }

    public void InitData(bool bSame)
    {
        List<ItemData> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenShopData;
        // Fewer than three shop entries leave the trailing cards empty, e.g. 2 entries give card 2
        // a null; entries beyond the third are not shown.
        for (int index = 0; index < 3; ++index)
        {
            if (index < list.Count)
            {
                m_shopItemList[index].SetItemInfo(list[index], bSame);
            }
            else
            {
                m_shopItemList[index].SetItemInfo(null, bSame);
            }
        }

        // Recomputed on every call, so the label shows the new cost after a refresh.
        int cost = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
        lab_refresh.Text = Common.GetTextS(5500001, cost);
    }

    /// <summary>
    /// 打开窗口特效
    /// </summary>
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            // Uses the orthographic UI camera, unlike the perspective camera in BaseGiftMediator.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3, 0.25f, false), 8);
        }
    }

    /// <summary>
    /// 关闭窗口特效
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    //刷新按钮
    private void OnClickRefresh(CButton button)
    {
        Refresh();
    }

    //刷新
    private void Refresh()
    {
        int cost = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
        // The cost is passed negated; on failure the method returns before any refresh or
        // cooldown.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-cost, this, true))
        {
            return;
        }
        // The flag RefreshShop returns is passed to every card and decides whether they play the
        // particle.
        bool bSame = SingletonObject<FuwenManager>.GetInst().RefreshShop();
        InitData(bSame);

        // Half-second cooldown: the button stays gray and ignores clicks until UpdateRefreshTime
        // sees the timer expire.
        m_refreshTimer.SetTimer(0.5f);

        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    //返回按钮
    private void OnClickBack(CButton button = null)
    {
        Close();
        // Back returns to the home main panel rather than only closing.
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    //更新刷新时间
    public override void Update()
    {
        base.Update();

        UpdateRefreshTime();
    }

    private void UpdateRefreshTime()
    {
        // After Release the timer no longer reports started, so the countdown text stops until the
        // next refresh.
        if (m_refreshTimer != null && m_refreshTimer.IsStart())
        {
            if (m_refreshTimer.IsExpired(false))
            {
                btn_refresh.Text = Common.GetText(2000203);
                btn_refresh.SetGrayscale(false);
                btn_refresh.EnabledEvent(true);
                m_refreshTimer.Release();
            }
            else
            {
                // Shows the time left to one decimal, e.g. 0.34 s left appends "(0.3)".
                btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
            }
        }
    }
}
