/// <summary>
/// 商店界面的道具组件
/// </summary>
public class ShopComponent : BaseShopComponent
{
    /// <summary>
    /// Uses the "component_shopitem" template, matching the name given to the ShopMediator base.
    /// </summary>
    public ShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_shopitem")
    {

    }

    /// <summary>
    /// Price comes from BuyPrice for the stored item. A price of 500 with 300 gold shows in red
    /// markup, and with 600 gold it shows plain.
    /// </summary>
    public void CheckPrice(int currGold)
    {
        int price = SingletonObject<ItemManager>.GetInst().BuyPrice(m_itemData);
        if (price > currGold)
        {
            lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        if (base.SetItemInfo(data, multi))
        {
            // The gold balance is truncated to int before comparison; the gold icon is set after
            // the base has filled the slot.
            CheckPrice((int)SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
            spr_money.spriteName = "resource_gold1";
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: an item is set, CheckGold accepts the cost, and the bag has room for
    /// this ID. Only then is gold deducted and the purchase recorded by Pos; equipment goes in
    /// whole through AddEquip, anything else is added by ID and count.
    /// </summary>
    protected override void OnClickBuy(CButton button = null)
    {
        if (m_itemData == null) return;
        int price = SingletonObject<ItemManager>.GetInst().BuyPrice(m_itemData);
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, m_parentMediator))
        {
            return;
        }
        if (SingletonObject<ItemManager>.GetInst().IsBagFull(m_itemData.ItemID))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), UnityEngine.Color.red);
            return;
        }
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
        SingletonObject<ItemManager>.GetInst().BuyItem(m_itemData.Pos);
        int itemId = m_itemData.ItemID;
        int itemNum = m_itemData.Num;
        if (itemId / 10000000 == 3)
        {
            SingletonObject<ItemManager>.GetInst().AddEquip(m_itemData);
        }
        else
        {
            m_itemData.deleteKey();
            SingletonObject<ItemManager>.GetInst().AddItem(itemId, itemNum);
        }
        // The award shows a count of 1 for both branches, and the slot then switches to its empty
        // look.
        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_itemData.ItemID, m_itemData.Quality, 1);
        SetItemInfo(null, 0);
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), UnityEngine.Color.green);
    }
}
