/*
 * Runs the regular shop screen: three ShopComponent slots filled from ShopData by item Pos, a
 * per-frame countdown to the next automatic refresh, and a paid gold refresh. Before a refresh, a
 * confirm popup appears if any listed equipment has quality 5 or higher. Refresh then charges
 * GetRefreshGold, re-rolls the stock, refills the slots, and blocks the button for 0.5 on
 * m_refreshTimer; Update re-enables it when the timer expires. Opening adds a fast blur that Close
 * removes, and CheckPrice fans a new gold value out to every slot.
 */
using System.Collections.Generic;

/// <summary>
/// 商店界面
/// </summary>
public class ShopMediator : ResourceMediator
{
    private CButton btn_refresh;
    /// <summary>
    /// 刷新枚领取几个银币
    /// </summary>
    private CLabel lab_refresh;
    /// <summary>
    /// 刷新时间
    /// </summary>
    private Timer m_refreshTimer;
    /// <summary>
    /// 距离刷新时间
    /// </summary>
    private CLabel lab_time;

    private CButton btn_back;

    private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;
    /// <summary>
    /// Three slots after AddEvent, with the list index equal to the item Pos.
    /// </summary>
    private List<ShopComponent> m_shopItemList = new List<ShopComponent>();

    public ShopMediator()
        : base("panel_ui_shop", true, false, false, new string[] { "component_shopitem" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_refresh = panel.GetElementBase("(Button)refresh", true) as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_refresh = panel.GetElementBase("(Label)tip", true) as CLabel;
        lab_time = panel.GetElementBase("(Label)time", true) as CLabel;
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)shop", true) as CDynamicComponent;
        // The 3 here must match the loops in InitData and CheckPrice.
        for (int i = 0; i < 3; i++)
        {
            ShopComponent shopComponent = new ShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(shopComponent);
        }
        m_refreshTimer = new Timer();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)choiceequip", 2000201);
        Common.SetStaticLabel(this.panel, "(Label)refresh", 2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        OpenEffect();
        InitData();
    }

    public override void Update()
    {
        base.Update();
        UpdateRefreshTime();
    }

    /// <summary>
    /// 更新下次刷新剩余时间
    /// </summary>
    private void UpdateRefreshTime()
    {
        if (lab_time != null)
        {
            int leftTime = SingletonObject<CTimerManager>.GetInst().GetShopLeftTime();
            // A fixed text prefix followed by the formatted remaining time, rebuilt on every
            // frame.
            lab_time.Text = Common.GetText(2000210) + Common.TimeToString(leftTime);
        }
        if (m_refreshTimer != null)
        {
            // While running, the button shows the remaining time to one decimal, e.g. "(0.3)". On
            // expiry it restores the plain text, removes the grey and re-enables events.
            if (m_refreshTimer.IsStart())
            {
                if (m_refreshTimer.IsExpired())
                {
                    btn_refresh.Text = Common.GetText(2000203);
                    btn_refresh.SetGrayscale(false);
                    btn_refresh.EnabledEvent(true);
                    m_refreshTimer.Release();
                }
                else
                {
                    btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
                }
            }
        }
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    public void InitData()
    {
        List<ItemData> shopData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData;
        for (int i = 0; i < 3; i++)
        {
            bool flag = false;
            // The first item with Pos i fills the slot with a multiplier of 1, so no count is
            // shown; a slot with no match is shown empty.
            foreach (ItemData item in shopData)
            {
                if (item.Pos == i)
                {
                    m_shopItemList[i].SetItemInfo(item, 1);
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                m_shopItemList[i].SetItemInfo(null, 0);
            }
        }
        // Read again after every fill, so the tip shows the current refresh cost.
        int gold = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        lab_refresh.Text = Common.GetTextS(2000200, gold);
    }

    public override void OpenEffect()
    {
        UnityEngine.Camera camera =
                SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f, false), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    private void OnClickRefresh(CButton button)
    {
        bool isPup = false;
        List<ItemData> shopData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData;
        for (int i = 0, len = shopData.Count; i < len; i++)
        {
            // Equipment 30000005 with quality 5 triggers the popup; quality 4, or any ID whose
            // leading part is 4, does not.
            if (shopData[i].ItemID / 10000000 == 3 && shopData[i].Quality >= 5)
            {
                isPup = true;
                break;
            }
        }
        if (isPup)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                Common.GetText(2000214), (PopFrameMediator.ClickType clickType) =>
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        // Refresh runs only on OK; Cancel leaves the shop unchanged.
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
        int gold = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        // CheckGold gets this screen as parent; a rejected cost stops before anything is charged.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-gold, this))
        {
            return;
        }
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-gold);
        SingletonObject<ItemManager>.GetInst().RefreshShop();
        // Slots are refilled before the button is locked, and the lock lasts until
        // UpdateRefreshTime sees the timer expire.
        InitData();
        m_refreshTimer.SetTimer(0.5f);
        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    /// <summary>
    /// 银币变化刷新
    /// </summary>
    public void CheckPrice(int currGold)
    {
        // Each of the three slots recolours its own price against the given gold.
        for (int i = 0, len = 3; i < len; i++)
        {
            m_shopItemList[i].CheckPrice(currGold);
        }
    }

    private void OnClickBack(CButton button = null)
    {
        // Closes this screen before opening the home screen.
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
