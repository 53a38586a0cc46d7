//充值6元礼包
public class RechargeComponent
{
    private CButton btn_buy;
    private CLabel lab_name;
    private CLabel lab_price;
    private CUITexture tex_background;
    private CUITexture tex_icon;
    private CLabel lab_extraItem;
    /// <summary>
    /// Shop id used both to read the static shop entry and as the purchase argument.
    /// </summary>
    private int m_ShopID;

    public RechargeComponent(CDynamicComponent parent, int shopID)
    {
        // Builds the view from the "(component)diamondbuy" template added to the given dynamic
        // list.
        CPanel element = parent.AddItem("(component)diamondbuy", true);
        lab_name = element.GetElementBase("(Label)rechargegiftbagname") as CLabel;
        lab_price = element.GetElementBase("(Label)needpaid") as CLabel;
        tex_background = element.GetElementBase("(Texture)background2") as CUITexture;
        tex_icon = element.GetElementBase("(Texture)aboxofdiamond") as CUITexture;
        lab_extraItem = element.GetElementBase("(Label)extraitem") as CLabel;
        btn_buy = element.GetElementBase("(Button)rechargegiftbag") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);

        m_ShopID = shopID;

        UITool.LoadIconTexture(tex_background,"floor_card_background");

        // If the shop id has no static entry, the icon, name and price keep the template's own
        // content.
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (shopInfo != null)
        {
            UITool.LoadIconTexture(tex_icon, shopInfo.Icon, eResType.ItemOrEquip, null, true);
            // NGUI colour tags wrap a localized prefix and the first value of the first GetItem
            // entry.
            lab_name.Text = "[fff095]" + Common.GetText(2000021) + "[-] [11ff11]" + shopInfo.GetItem[0].list[0] + "[-]";

            // Chinese shows a ¥ price only when PriceType[0] is 1, and English shows a $ price
            // only when PriceType[1] is 2. Other languages, or a mismatched type, leave the price
            // label unchanged.
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                if (shopInfo.PriceType[0] == 1)
                {
                    lab_price.Text = "¥" + Common.GetShopPrice(shopInfo);
                }
            }
            else if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
            {
                if (shopInfo.PriceType[1] == 2)
                {
                    lab_price.Text = "$" + Common.GetShopPrice(shopInfo);
                }
            }
            lab_extraItem.Text = string.Empty;
        }
    }

    private void OnClickBuy(CButton button = null)
    {
        // Clicking buy hands the shop id to the SDK manager's Pay.
        SingletonObject<SDKManager>.GetInst().Pay(m_ShopID);
    }
}



//12元月卡
public class Recharge2Component
{
    /// <summary>
    /// Fields match RechargeComponent; only the template differs.
    /// </summary>
    private CButton btn_buy;
    private CLabel lab_name;
    private CLabel lab_price;
    private CUITexture tex_background;
    private CUITexture tex_icon;
    private CLabel lab_extraItem;
    private int m_ShopID;

    public Recharge2Component(CDynamicComponent parent, int shopID)
    {
        // Same setup as RechargeComponent, but built from the "(component)redbuy" template.
        CPanel element = parent.AddItem("(component)redbuy", true);
        lab_name = element.GetElementBase("(Label)rechargegiftbagname") as CLabel;
        lab_price = element.GetElementBase("(Label)needpaid") as CLabel;
        tex_background = element.GetElementBase("(Texture)background2") as CUITexture;
        tex_icon = element.GetElementBase("(Texture)aboxofdiamond") as CUITexture;
        lab_extraItem = element.GetElementBase("(Label)extraitem") as CLabel;
        btn_buy = element.GetElementBase("(Button)rechargegiftbag") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);

        m_ShopID = shopID;

        UITool.LoadIconTexture(tex_background, "floor_card_background");

        // Same lookup and labelling as RechargeComponent: a missing entry leaves the template's
        // content in place.
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (shopInfo != null)
        {
            UITool.LoadIconTexture(tex_icon, shopInfo.Icon, eResType.ItemOrEquip, null, true);
            lab_name.Text = "[fff095]" + Common.GetText(2000021) + "[-] [11ff11]" + shopInfo.GetItem[0].list[0] + "[-]";

            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                if (shopInfo.PriceType[0] == 1)
                {
                    lab_price.Text = "¥" + Common.GetShopPrice(shopInfo);
                }
            }
            else if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
            {
                // The currency rule matches RechargeComponent: ¥ needs PriceType[0] 1, and $ needs
                // PriceType[1] 2.
                if (shopInfo.PriceType[1] == 2)
                {
                    lab_price.Text = "$" + Common.GetShopPrice(shopInfo);
                }
            }
            lab_extraItem.Text = string.Empty;
        }
    }

    private void OnClickBuy(CButton button = null)
    {
        // Buying again passes only the stored shop id to Pay.
        SingletonObject<SDKManager>.GetInst().Pay(m_ShopID);
    }
}
