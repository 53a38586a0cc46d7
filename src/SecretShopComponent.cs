/// <summary>
/// 神秘界面的道具组件
/// </summary>
public class SecretShopComponent : BaseShopComponent
{
    /// <summary>
    /// 神秘商店数据
    /// </summary>
    private SecretShopData m_shopData;

    /// <summary>
    /// Uses the "component_secretshop" template, and the parent must be a SecretShopMediator
    /// because OnClickBuy casts back to it.
    /// </summary>
    public SecretShopComponent(SecretShopMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_secretshop")
    {

    }

    /// <summary>
    /// Price comes from GetSecretPrice for this slot's static entry. Needing 120 with 100 held
    /// shows "[ff2222]120[-]", a red colour markup; with 150 held it shows plain "120". With no
    /// shop data or no static entry the label is left unchanged.
    /// </summary>
    public void CheckBloodDiamondEnough(int currBloodDiamond)
    {
        if (m_shopData == null) return;
        SecretShopContent secretShopContent = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (secretShopContent == null)
        {
            return;
        }
        int needBloodDiamond = SingletonObject<ItemManager>.GetInst().GetSecretPrice(secretShopContent);
        if (needBloodDiamond > currBloodDiamond)
        {
            lab_price.Text = "[ff2222]" + needBloodDiamond.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = needBloodDiamond.ToString();
        }
    }

    /// <summary>
    /// Null shows the empty slot. Otherwise the displayed count is ItemList[1] from the static
    /// entry; when no static entry exists, only m_shopData changes and the display stays as it was.
    /// </summary>
    public void SetShopInfo(SecretShopData shopData)
    {
        m_shopData = shopData;
        if (shopData == null)
        {
            SetItemInfo(null, 0);
        }
        else
        {
            SecretShopContent secretShopContent = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
            if (secretShopContent != null)
            {
                SetItemInfo(m_shopData.ShopItemData, secretShopContent.ItemList[1]);
            }
        }
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        if (base.SetItemInfo(data, multi))
        {
            // The balance compared against the price is the Diamond value from ForverData,
            // truncated to int.
            int VIPLevel = (int)SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
            CheckBloodDiamondEnough(VIPLevel);
            // The currency icon is set only after the base has filled the slot.
            spr_money.spriteName = "resource_diamond1";
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: shop data, static entry, bag space, then affordability. When the price
    /// is too high a popup appears, and OK opens recharge on top of the parent mediator; nothing is
    /// charged.
    /// </summary>
    protected override void OnClickBuy(CButton button = null)
    {
        if (m_shopData == null) return;
        SecretShopContent secretShopContent = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (secretShopContent == null) return;
        if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), UnityEngine.Color.red);
            return;
        }
        ItemData item = m_shopData.ShopItemData;
        int price = SingletonObject<ItemManager>.GetInst().GetSecretPrice(secretShopContent);
        int bloodDiamondNum = (int)SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        if (price > bloodDiamondNum)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                Common.GetText(2920002), (PopFrameMediator.ClickType mClickType) =>
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(m_parentMediator);
                        return;
                    }
                });
            return;
        }
        // Diamond is deducted before the award, purchase record and item are added.
        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);
        int itemId = item.ItemID;
        // Equipment shows a count of 1, items show ItemList[1]; other leading parts show no award.
        if (itemId / 10000000 == 3)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemId, item.Quality, 1);
        }
        else if (itemId / 10000000 == 4)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemId, item.Quality, secretShopContent.ItemList[1]);
        }
        SingletonObject<ItemManager>.GetInst().BuySecretItem(m_shopData.ShopItemData.Pos);
        SingletonObject<ItemManager>.GetInst().AddItem(item);
        (m_parentMediator as SecretShopMediator).CheckBloodDiamondEnough(bloodDiamondNum - price);
        // The bought slot switches to its empty look until the next InitData.
        SetItemInfo(null, 0);
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), UnityEngine.Color.green);
    }
}
