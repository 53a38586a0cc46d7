/*
 * Shows one diamond-shop offer card and runs its purchase. The constructor adds a card to the
 * parent dynamic component, styles it, and fills it from the static shop record for the given shop
 * ID. It chooses the icon loader by item type and the currency sprite by the first price type. A
 * click goes through OnClickBuy, which asks for confirmation only for price type 3, and then to
 * Buy. Buy re-reads the record, checks funds through IsMoneyEnough, grants the goods by item type,
 * and deducts the price with CostMoney. Only the shop ID is kept, so the record is looked up again
 * on every click.
 */
using UnityEngine;
using System;

public class DiamondShopComponent
{
    private CButton btn_buy;

    private CLabel lab_name;
    private CLabel lab_price;
    private CUITexture tex_background;
    private CUITexture tex_icon;
    private CLabel lab_describe;
    private CSprite spr_skillBg;
    private CSprite spr_diamondIcon;

    /// <summary>
    /// Handed to the currency checks in IsMoneyEnough and to nothing else here.
    /// </summary>
    private BaseMediator m_parentMediator;

    /// <summary>
    /// Key into the shop static table. The card keeps no copy of the record, so each click reads
    /// the current table entry.
    /// </summary>
    private int m_ShopID;

    public DiamondShopComponent(CDynamicComponent parent, int shopID, BaseMediator parentMediator)
    {
        m_parentMediator = parentMediator;
        // Every widget below is found by name inside the item this call adds, so these names must
        // match the elements of that component.
        CPanel panel = parent.AddItem("(component)diamondshop");
        lab_name = panel.GetElementBase("(Label)rechargegiftbagname") as CLabel;
        lab_price = panel.GetElementBase("(Label)needpaid") as CLabel;
        tex_background = panel.GetElementBase("(Texture)background2") as CUITexture;
        tex_icon = panel.GetElementBase("(Texture)aboxofdiamond") as CUITexture;
        btn_buy = panel.GetElementBase("(Button)rechargegiftbag") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        lab_describe = panel.GetElementBase("(Label)describe") as CLabel;

        spr_skillBg = panel.GetElementBase("(Sprite)skillbg") as CSprite;
        spr_diamondIcon = panel.GetElementBase("(Sprite)diamondicon") as CSprite;

        m_ShopID = shopID;

        UITool.LoadIconTexture(tex_background, "floor_card_background", eResType.Public);
        tex_icon.SetGrayscale(false);
        lab_name.SetColor(new Color32(250, 230, 30, 255));
        lab_describe.SetColor(new Color32(250, 230, 30, 255));
        lab_price.SetColor(new Color32(30, 255, 0, 255));

        // If no record exists for the ID, the card keeps its background and colours but gets no
        // icon, name, price or description.
        ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (shopContent != null)
        {
            // Equip, gold and item offers use the plain item icon with the skill backdrop hidden.
            // Skill offers show the backdrop and a round shielded skill icon. Any other type
            // leaves the icon unset.
            switch ((eDiamondShopType)shopContent.ItemType)
            {
                case eDiamondShopType.Equip:
                case eDiamondShopType.Gold:
                case eDiamondShopType.Item:
                    spr_skillBg.SetActive(false);
                    UITool.LoadIconTexture(tex_icon, shopContent.Icon, eResType.ItemOrEquip);
                    break;
                case eDiamondShopType.Skill:
                    spr_skillBg.SetActive(true);
                    UITool.LoadShieldIcon(eResType.Skill, tex_icon, shopContent.Icon,
                        eShieldHeadIconType.Round);
                    break;
            }

            // Only the first price type entry is read. Any value other than 0 or 3 leaves the
            // currency sprite as laid out.
            if (shopContent.PriceType[0] == 0)//钻石
            {
                spr_diamondIcon.spriteName = "resource_diamond1";
            }
            else if (shopContent.PriceType[0] == 3)//红钻
            {
                spr_diamondIcon.spriteName = "item_dragondiamond1";
            }

            lab_name.Text = Common.GetText(shopContent.Name);
            // The price text and every charge in Buy come from Common.GetShopPrice, so the shown
            // number and the amount taken match.
            lab_price.Text = Common.GetShopPrice(shopContent).ToString();
            lab_describe.Text = Common.GetText(shopContent.Describe);
        }
    }

    /// <summary>
    /// Returns true only when the check for the offer's currency passes. The price is negated
    /// because the check takes a signed change to the balance. A price type other than 0 or 3
    /// returns false, which stops Buy before any goods are granted.
    /// </summary>
    private bool IsMoneyEnough(ShopContent content)
    {
        if (content.PriceType[0] == 0)
        {
            if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-Common.GetShopPrice(content),
                m_parentMediator, true))
                return true;
        }
        else if (content.PriceType[0] == 3)
        {
            if (SingletonObject<AvatarDataManager>.GetInst().CheckRedDiamond(-Common.GetShopPrice(content),
                m_parentMediator, true))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Adds price to the balance of the currency chosen by the first price type, so callers pass
    /// the negated shop price to charge it. Other price types change nothing.
    /// </summary>
    public void CostMoney(ShopContent content, int price)
    {
        if (content.PriceType[0] == 0)//钻石
        {
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(price);
        }
        else if (content.PriceType[0] == 3)//红钻
        {
            SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(price);
        }
    }

    void OnClickBuy(CButton button = null)
    {
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (content == null)
            return;

        // Red-diamond offers go through an OK/Cancel popup showing the item name and price, and
        // Buy runs only on OK. All other price types buy at once.
        if (content.PriceType[0] == 3)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                Common.GetTextS(2921012, Common.GetText(content.Name), Common.GetShopPrice(content)),
                delegate(PopFrameMediator.ClickType clickType)
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        Buy();
                    }
                }, true);
        }
        else
        {
            Buy();
        }
    }

    void Buy()
    {
        // Looked up again because Buy can run from the popup callback, after the click handler has
        // already returned.
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (content == null)
            return;

        // Funds are checked before the type switch, so no branch grants goods the player cannot
        // pay for.
        if (!IsMoneyEnough(content))
            return;
        switch ((eDiamondShopType)content.ItemType)
        {
            case eDiamondShopType.Equip:
                {
                    // A full bag ends the purchase before anything is created or charged.
                    if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
                        return;
                    }

                    int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                    // The equipment is built from the first entry's first value at the avatar's
                    // current level. It is flagged with the recharge lock before it is added to
                    // the bag.
                    ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)EquipType.Gem,
                        (int)content.GetItem[0].list[0], level, true, 0, null, true);
                    itemData.IsLocked = (byte)eItemLockType.Recharge;
                    SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemData.ItemID, itemData.Quality, 1);

                    // Charging happens only after the goods are added, so an early return above
                    // costs nothing.
                    CostMoney(content, -Common.GetShopPrice(content));
                    break;
                }
            case eDiamondShopType.Item:
                {
                    if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
                        return;
                    }

                    // Two reward IDs are paid straight into the red diamond or diamond balance,
                    // using the second value as the amount. Any other ID is added as an item stack
                    // of that amount, and the award popup appears only if the item manager returns
                    // data.
                    if (content.GetItem[0].list[0] == 41900107)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(content.GetItem[0].list[1]);
                    }
                    else if (content.GetItem[0].list[0] == 41900102)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().AddDiamond((int)content.GetItem[0].list[1]);
                    }
                    else
                    {
                        ItemData itemData = SingletonObject<ItemManager>.GetInst().AddItem((int)content.GetItem[0].list[0],
                           (int)content.GetItem[0].list[1], string.Empty, false);
                        if (itemData != null)
                        {
                            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemData.ItemID, itemData.Quality, (int)content.GetItem[0].list[1]);
                        }
                    }

                    CostMoney(content, -Common.GetShopPrice(content));
                    break;
                }
            case eDiamondShopType.Gold:
                {
                    // Gold offers are charged first, since nothing after this point can stop the
                    // purchase.
                    CostMoney(content, -Common.GetShopPrice(content));

                    // Gold equals avatar level times a roll from 5000 to 7999, because the integer
                    // overload excludes the upper bound. A 0 to 99 roll then picks the multiplier:
                    // 0 gives x10 (1 in 100), 1 to 2 give x5, 3 to 10 give x2, and 11 or more keep
                    // x1. Example: level 10 and a roll of 6000 give 60000, and a rate of 2 raises
                    // that to 300000.
                    int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level * UnityEngine.Random.Range(5000, 8000);
                    int rate = UnityEngine.Random.Range(0, 100);
                    if (rate <= 0)
                    {
                        num *= 10;
                    }
                    else if (rate <= 2)
                    {
                        num *= 5;
                    }
                    else if (rate <= 10)
                    {
                        num *= 2;
                    }

                    SingletonObject<AvatarDataManager>.GetInst().AddGold(num);
                    break;
                }
            case eDiamondShopType.Skill:
                {
                    // Skills cannot be bought during battle. The check runs before LearnSkill, so
                    // nothing is charged.
                    if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000007), Color.red);//您当前还在战斗
                        return;
                    }

                    int skillID = (int)content.GetItem[0].list[0];
                    // The price is deducted only if LearnSkill reports success.
                    if (SingletonObject<SkillManager>.GetInst().LearnSkill(skillID))
                    {
                        CostMoney(content, -Common.GetShopPrice(content));
                    }
                    break;
                }
        }
    }
}
