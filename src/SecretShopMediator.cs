/*
 * Runs the secret shop screen: AddEvent builds three SecretShopComponent slots, and InitData
 * matches each stored SecretShopData to a slot by its item's Pos (0 to 2). Update redraws the
 * countdown to the next automatic refresh every frame. A manual refresh costs 100 Diamond and uses
 * up one of SecretRefreshNum, then re-rolls the stock through ItemManager and refills the slots.
 * Opening adds a fast blur on the orthographic UI camera, which Close removes. After a purchase,
 * CheckBloodDiamondEnough fans the new balance out to every slot.
 */
using System.Collections.Generic;

/// <summary>
/// 神秘商店界面
/// </summary>
public class SecretShopMediator : ResourceMediator
{
    /// <summary>
    /// 距离刷新时间
    /// </summary>
    private CLabel lab_time;

    private CButton btn_back;

    private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;
    /// <summary>
    /// 刷新次数button
    /// </summary>
    private CButton btn_refresh;
    /// <summary>
    /// 刷新次数
    /// </summary>
    private CLabel lab_tip;

    /// <summary>
    /// Holds exactly three slots after AddEvent, with the list index equal to the item Pos;
    /// InitData and CheckBloodDiamondEnough index 0 to 2 directly, so AddEvent must run before
    /// them.
    /// </summary>
    private List<SecretShopComponent> m_shopItemList = new List<SecretShopComponent>();

    public SecretShopMediator()
        : base("panel_ui_secretshop", false, true, false, new string[] { "component_secretshop" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_time = panel.GetElementBase("(Label)time", true) as CLabel;
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)shop", true) as CDynamicComponent;
        // The 3 here must match the loops in InitData and CheckBloodDiamondEnough.
        for (int i = 0; i < 3; i++)
        {
            SecretShopComponent secretShopComponent = new SecretShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(secretShopComponent);
        }
        btn_refresh = panel.GetElementBase("(Button)refresh", true) as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_tip = panel.GetElementBase("(Label)tip", true) as CLabel;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)choiceequip", 1090013);
        btn_refresh.Text = Common.GetText(2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // The background texture is loaded again on every panel refresh.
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
            // The remaining time comes from the timer manager and is formatted into text 2000213
            // on every frame.
            int leftTime = SingletonObject<CTimerManager>.GetInst().GetSecretShopLeftTime();
            lab_time.Text = Common.GetTextS(2000213, Common.TimeToString(leftTime));
        }
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    public void InitData()
    {
        List<SecretShopData> secretShopData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretShopData;
        // For each slot the first entry with a matching Pos wins, and entries without item data
        // are skipped. With entries at Pos 0 and 2, slot 1 is shown empty.
        for (int i = 0; i < 3; i++)
        {
            bool flag = false;
            for (int j = 0, len = secretShopData.Count; j < len; j++)
            {
                if (secretShopData[j].ShopItemData == null) continue;
                if (secretShopData[j].ShopItemData.Pos == i)
                {
                    m_shopItemList[i].SetShopInfo(secretShopData[j]);
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                m_shopItemList[i].SetShopInfo(null);
            }
        }
        UpdateRefreshNum();
    }

    /// <summary>
    /// 更新刷新次数
    /// </summary>
    private void UpdateRefreshNum()
    {
        // With remaining refreshes the tip shows the cost 100 and the count; at 0 the refresh
        // button and tip are hidden, and that hidden button is what stops further refreshes.
        int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretRefreshNum;
        if (num > 0)
        {
            btn_refresh.SetActive(true);
            lab_tip.SetActive(true);
            lab_tip.Text = Common.GetTextS(2000215, 100, num);
        }
        else
        {
            btn_refresh.SetActive(false);
            lab_tip.SetActive(false);
        }
    }

    public override void OpenEffect()
    {
        UnityEngine.Camera camera =
                SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            // The blur parameters are passed as they stand; Close removes the effect by its
            // FastBlur type.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f, false), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    /// <summary>
    /// 血钻变化刷新
    /// </summary>
    public void CheckBloodDiamondEnough(int currBloodNum)
    {
        for (int i = 0, len = 3; i < len; i++)
        {
            m_shopItemList[i].CheckBloodDiamondEnough(currBloodNum);
        }
    }

    private void OnClickRefresh(CButton button)
    {
        // Stops when CheckDiamond rejects the 100 cost; this mediator is passed as its parent.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-100, this))
        {
            return;
        }
        // 刷新
        if (SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-100))
        {
            SingletonObject<ItemManager>.GetInst().RefreshSecretShop();
            //更新剩余次数防止频繁刷新
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretRefreshNum--;
            InitData();
        }
    }

    public void OnClickBack(CButton button = null)
    {
        // Closes this screen before opening the home screen.
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// 打开充值界面
    /// </summary>
    /// <param name="button"></param>
    private void OnClickBloodDiamond(CButton button = null)
    {
        // Opens recharge with this screen as the mediator it was opened from.
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
    }
}
