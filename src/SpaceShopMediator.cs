/*
 * Runs the space shop screen: three SpaceShopComponent cards, an animated counter of item
 * 49000108, a countdown to the next shop reset and a limited paid refresh. AddEvent builds the
 * widgets and cards once. UpdatePanel loads the background, blurs the camera and calls InitData,
 * which fills the cards by item position and redraws the counter and refresh controls. Update
 * redraws the countdown every frame. Cards call CheckMoneyEnough after a purchase, so every price
 * colour and the counter follow the new balance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceShopMediator : ResourceMediator
{
    public static SpaceShopMediator GetInst() { return SingletonObject<SpaceShopMediator>.GetInst(); }
    public SpaceShopMediator()
        : base("panel_ui_spaceshop", false, false, true, new string[] { "component_spaceshop" })
    {

    }

    private UIScrollNumber lotteryUiScroll;

    private CLabel lab_lottery;

    private CLabel lab_time;
    private CButton btn_back;

    private CUITexture tex_bg;

    private CDynamicComponent m_dynamicComponent;
    private List<SpaceShopComponent> m_shopItemList = new List<SpaceShopComponent>();

    /// <summary>
    /// 刷新特殊货物
    /// </summary>
    private CButton btn_refresh;
    private CLabel lab_tip;
    private CLabel lab_price;

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        lab_lottery = panel.GetElementBase("(Label)spacevalue") as CLabel;
        lab_lottery.Text = "0";

        // The counter text is driven by this UIScrollNumber, so SetSpaceCoin changes it through
        // StartScroll instead of setting the label.
        lotteryUiScroll = lab_lottery.ElementObj.AddComponent<UIScrollNumber>();

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)shop") as CDynamicComponent;
        for (int i = 0; i < 3; ++i)
        {
            SpaceShopComponent item = new SpaceShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(item);
        }

        btn_refresh = panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
        lab_price = panel.GetElementBase("(Label)price") as CLabel;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 2921009);
        btn_refresh.Text = Common.GetText(2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        OpenEffect();

        InitData();
    }

    void SetSpaceCoin(int num)
    {
        if (lotteryUiScroll != null)
        {
            lotteryUiScroll.StartScroll(num);
        }
    }

    public override void Update()
    {
        base.Update();
        UpdateRefreshTime();
    }

    void UpdateRefreshTime()
    {
        if (lab_time != null)
        {
            int leftTime = SingletonObject<CTimerManager>.GetInst().GetSpaceShopTime();
            lab_time.Text = Common.GetTextS(2921010, Common.TimeToString(leftTime));
        }
    }

    void OnClickRefresh(CButton button)
    {
        // A refresh costs 50 red diamonds, and funds are checked first. The shop is refreshed, the
        // remaining count lowered by one and the cards reloaded only if the deduction call returns
        // true.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckRedDiamond(-50, this, true))
            return;

        if (SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(-50, true))
        {
            SingletonObject<SpaceShopManager>.GetInst().RefreshSpaceShop();
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SpaceRefreshNum--;
            InitData();
        }
    }

    public void InitData()
    {
        List<SpaceShopData> spaceShopList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SpaceShopData;
        for (int i = 0; i < 3; ++i)
        {
            bool isSet = false;
            // Entries without item data are skipped. The first entry whose item position matches
            // fills the card, and a position with no entry gets an empty card.
            for (int j = 0, count = spaceShopList.Count; j < count; ++j)
            {
                if (spaceShopList[j].ShopItemData == null)
                {
                    continue;
                }

                if (spaceShopList[j].ShopItemData.Pos == i)
                {
                    m_shopItemList[i].SetShopInfo(spaceShopList[j]);
                    isSet = true;
                    break;
                }
            }

            if (!isSet)
            {
                m_shopItemList[i].SetShopInfo(null);
            }
        }

        SetSpaceCoin(SingletonObject<ItemManager>.GetInst().GetItemNum(49000108));
        UpdateRefreshNum();
    }

    void UpdateRefreshNum()
    {
        int refreshNum = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SpaceRefreshNum;
        // The refresh button and tip show only while refreshes remain. The displayed price is the
        // same 50 that OnClickRefresh charges.
        if (refreshNum > 0)
        {
            btn_refresh.SetActive(true);
            lab_tip.SetActive(true);
            lab_tip.Text = Common.GetTextS(2000222, refreshNum);
            lab_price.Text = 50.ToString();
        }
        else
        {
            btn_refresh.SetActive(false);
            lab_tip.SetActive(false);
        }
    }

    public override void OpenEffect()
    {
        Camera mainCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != mainCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(mainCamera), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Removes the blur created in OpenEffect.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void CheckMoneyEnough(int currBloodNum)
    {
        // Updates all three cards' price colours before animating the counter to the new amount.
        for (int i = 0, count = 3; i < count; ++i)
        {
            m_shopItemList[i].CheckMoneyEnough(currBloodNum);
        }

        SetSpaceCoin(currBloodNum);
    }

    public void OnClickBack(CButton button = null)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    void OnClickBloodDiamond(CButton button = null)
    {
        // Opens the recharge screen with this mediator passed as its origin.
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this, true);
    }
}
