/*
 * Shows one space-shop offer on top of BaseShopComponent, adding a row of five star sprites and
 * pricing against the held count of item 49000108. SetShopInfo stores the shop data and passes its
 * item to SetItemInfo, which adds the price colour, money sprite and star count to the base
 * display. OnClickBuy asks SpaceShopManager to buy the item at its position and reacts to the
 * result code. On success, BuySuccess shows the award, has the parent mediator redraw every card's
 * price and the coin counter, and clears this card.
 */
using UnityEngine;

public class SpaceShopComponent : BaseShopComponent 
{
    /// <summary>
    /// Null means an empty slot, and CheckMoneyEnough and OnClickBuy return early on it.
    /// </summary>
    private SpaceShopData m_shopData;

    private CSprite[] SpecialStars;

    public SpaceShopComponent(SpaceShopMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_spaceshop")
    {
        SpecialStars = new CSprite[5];
        for (int j = 0; j < 5; j++)
        {
            // Stars are found by the names star1 to star5 and stored at indices 0 to 4.
            SpecialStars[j] = m_panel.GetElementBase("(Sprite)star" + (j + 1).ToString()) as CSprite;
        }
    }

    public void CheckMoneyEnough(int CurrItemNum)
    {
        if (m_shopData == null)
            return;

        SpaceShopContent spaceShopContent = HolderManager.m_SpaceShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (spaceShopContent == null)
            return;

        int price = SingletonObject<SpaceShopManager>.GetInst().GetSpacePrice(spaceShopContent);

        // A price above the held count is shown in a red colour tag.
        if (price > CurrItemNum)
            lab_price.Text = "[ff2222]" + price + "[-]";
        else
            lab_price.Text = price.ToString();
    }

    public void SetShopInfo(SpaceShopData shopData)
    {
        m_shopData = shopData;
        if (shopData == null)
        {
            // Stars are hidden here explicitly, because the override below touches them only when
            // the base call succeeds.
            SetItemInfo(null, 0);
            for (int j = 0; j < 5; j++)
            {
                SpecialStars[j].SetActive(false);
            }
        }
        else
        {
            SpaceShopContent spaceShopContent = HolderManager.m_SpaceShopHolder.GetStaticInfo(m_shopData.ShopID);
            // If the shop ID has no static record, the card is left as it was.
            if (spaceShopContent != null)
            {
                SetItemInfo(m_shopData.ShopItemData, 1);
            }
        }
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        if (base.SetItemInfo(data, multi))
        {
            int itemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(49000108);
            CheckMoneyEnough(itemNum);
            spr_money.spriteName = "item_courage";

            EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (equipContent != null)
            {
                for (int j = 0; j < 5; j++)
                {
                    // The first CrossStar sprites are shown. For example, CrossStar 3 lights
                    // indices 0 to 2 and hides 3 and 4. The parent grid is then repositioned so
                    // the visible stars are laid out again.
                    if (j < equipContent.CrossStar)
                    {
                        SpecialStars[j].SetActive(true);
                    }
                    else
                    {
                        SpecialStars[j].SetActive(false);
                    }
                }

                SpecialStars[0].ElementObj.transform.parent.GetComponent<UIGrid>().Reposition();
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    protected override void OnClickBuy(CButton button = null)
    {
        if (m_shopData == null)
        {
            return;
        }

        SpaceShopContent spaceShopContent = HolderManager.m_SpaceShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (spaceShopContent == null)
        {
            return;
        }

        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(49000108);
        if (itemContent == null)
        {
            return;
        }

        // The first attempt passes false. A result of -1 leads to a confirmation popup showing the
        // shortfall from GetPriceDifference, and OK retries with true. On that retry, -2 offers to
        // open recharge and 0 completes the purchase; other codes do nothing.
        int result = SingletonObject<SpaceShopManager>.GetInst().BuySpaceItem(m_shopData.ShopItemData.Pos, false);
        if (result == -1)//金币不足
        {
            int cost = SingletonObject<SpaceShopManager>.GetInst().GetSpacePrice(spaceShopContent);
            string tmp_name = Common.GetText(itemContent.Name);
            int coin = SingletonObject<ItemManager>.GetInst().GetItemNum(49000108);

            int nPopPrice = SingletonObject<SpaceShopManager>.GetInst().GetPriceDifference(cost, coin);
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(2921007, tmp_name, nPopPrice),
            delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {
                    result = SingletonObject<SpaceShopManager>.GetInst().BuySpaceItem(m_shopData.ShopItemData.Pos, true);
                    if (result == -2)
                    {
                        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2921008),
                                delegate(PopFrameMediator.ClickType mClickType2)
                                {
                                    if (mClickType2 == PopFrameMediator.ClickType.clickOk)
                                    {
                                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(m_parentMediator, true);
                                    }
                                }, true);
                    }
                    else if (result == 0)
                    {
                        BuySuccess();
                    }
                }
            }, true);
        }
        else if (result == -3)//背包已满
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
        }
        else if (result == 0)
        {
            BuySuccess();
        }

    }

    private void BuySuccess()
    {
        ItemData itemData = m_shopData.ShopItemData;
        int itemId = itemData.ItemID;
        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemId, itemData.Quality, 1);

        // The parent mediator's CheckMoneyEnough updates all three cards and the coin counter, not
        // just this one.
        int currBloodStone = SingletonObject<ItemManager>.GetInst().GetItemNum(49000108);
        ((m_parentMediator as SpaceShopMediator)).CheckMoneyEnough(currBloodStone);
        // Clears the displayed item. The card is filled again the next time the mediator calls
        // SetShopInfo.
        SetItemInfo(null, 0);

        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), Color.green);
    }
}
