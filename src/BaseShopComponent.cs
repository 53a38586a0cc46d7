/*
 * Builds one shop slot inside a parent dynamic list, finds its child widgets by name and wires the
 * buy click and the item press handlers. SetItemInfo fills the name, level, quality frame,
 * background, icon and count from the static equipment or item table, chosen by the item ID's
 * leading part, or switches the slot to its empty look when given null. Subclasses call the base
 * SetItemInfo first, then add price and currency on top, and supply the real OnClickBuy. The
 * stored m_itemData is what the press tooltip shows and what subclass buy handlers read.
 */
using UnityEngine;

public class BaseShopComponent
{
    /// <summary>
    /// 道具名称
    /// </summary>
    protected CLabel lab_itemName;
    /// <summary>
    /// 等级
    /// </summary>
    protected CLabel lab_level;
    /// <summary>
    /// 价格（金币/血钻）
    /// </summary>
    protected CLabel lab_price;
    /// <summary>
    /// 道具品质框
    /// </summary>
    protected CSprite spr_quality;
    /// <summary>
    /// 道具图标
    /// </summary>
    protected CUITexture tex_itemIcon;
    /// <summary>
    /// 道具品质图标
    /// </summary>
    protected CUITexture tex_qualityBg;
    /// <summary>
    ///购买按钮 
    /// </summary>
    protected CButton btn_buy;
    /// <summary>
    /// 道具按钮
    /// </summary>
    protected CButton btn_item;
    /// <summary>
    /// 道具数量
    /// </summary>
    protected CLabel lab_num;
    /// <summary>
    /// 金币/血钻
    /// </summary>
    protected CSprite spr_money;

    /// <summary>
    /// Children of the item button found by name; either can be null, so SetItemInfo checks each
    /// before toggling it between the filled and empty look.
    /// </summary>
    protected Transform equipTrans;
    protected Transform unEquiptrans;

    /// <summary>
    /// 道具数据
    /// </summary>
    protected ItemData m_itemData;
    /// <summary>
    /// The instance added to the parent list by the constructor; every widget lookup in this slot
    /// goes through it.
    /// </summary>
    protected CPanel m_panel;
    /// <summary>
    /// 父Mediator，资源不足弹框用到
    /// </summary>
    protected BaseMediator m_parentMediator;

    public BaseShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, string componentName)
    {
        m_parentMediator = parentMediator;
        // Each constructor call adds a new entry to the parent list, so one component object owns
        // exactly one visible slot.
        m_panel = parentComponent.AddItem(componentName, true);
        lab_itemName = m_panel.GetElementBase("(Label)name", true) as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level", true) as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price", true) as CLabel;
        spr_quality = m_panel.GetElementBase("(Sprite)cardframe", true) as CSprite;
        tex_itemIcon = m_panel.GetElementBase("(Texture)icon", true) as CUITexture;
        tex_qualityBg = m_panel.GetElementBase("(Texture)cardbg", true) as CUITexture;
        lab_num = m_panel.GetElementBase("(Label)num", true) as CLabel;
        spr_money = m_panel.GetElementBase("(Sprite)shopgold", true) as CSprite;

        btn_buy = m_panel.GetElementBase("(Button)buy", true) as CButton;
        // The click is routed to the virtual OnClickBuy, so a subclass override handles purchases.
        btn_buy.SetClickDelegate(OnClickBuy);
        btn_item = m_panel.GetElementBase("(Button)shopitem", true) as CButton;
        // The handler receives a pressed flag: true opens the tooltip, false closes it; the two
        // timing values below configure the button's press detection.
        btn_item.SetDurationPressDelegate(OnItemPress);
        btn_item.IntervalTime = 10000f;
        btn_item.PressTime = 0.2f;

        equipTrans = btn_item.ElementObj.transform.Find("equip");
        unEquiptrans = btn_item.ElementObj.transform.Find("noequip");
    }

    /// <summary>
    /// Returns false only when data is null. For any non-null data it returns true, including when
    /// the ID's leading part is neither 3 nor 4 or the static lookup finds nothing; the widgets are
    /// then left as they were.
    /// </summary>
    public virtual bool SetItemInfo(ItemData data, int multi)
    {
        // Stored before the null check, so passing null also clears the item that OnItemPress and
        // the subclass buy handlers test.
        m_itemData = data;
        if (data == null)
        {
            if (equipTrans != null) equipTrans.gameObject.SetActive(false);
            if (unEquiptrans != null) unEquiptrans.gameObject.SetActive(true);
            return false;
        }
        else
        {
            if (equipTrans != null) equipTrans.gameObject.SetActive(true);
            if (unEquiptrans != null) unEquiptrans.gameObject.SetActive(false);

            // Integer division keeps the leading part of the ID: 30012345 / 10000000 = 3 takes the
            // equipment branch, 40000001 / 10000000 = 4 takes the item branch.
            int type = data.ItemID / 10000000;
            ItemContent itemInfo = null;
            EquipContent equipInfo = null;
            btn_buy.Text = Common.GetText(2000202);
            if (type == 3)
            {
                equipInfo = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
                if (equipInfo != null)
                {
                    lab_itemName.Text = Common.GetText(equipInfo.Name);
                    lab_level.Text = equipInfo.UseLevel.ToString();
                    // The level is shown through the label's parent object; the item branch hides
                    // that same parent.
                    lab_level.ElementObj.transform.parent.gameObject.SetActive(true);
                    // Equipment quality comes from this instance's data, while the item branch
                    // uses the static table's quality. Quality 1 gives index 0; an index past the
                    // frame table is clamped, e.g. a table of 6 and quality 9 gives 8, clamped to
                    // 5.
                    int qualityIndex = (int)data.Quality - 1;
                    if (qualityIndex >= DEFINE.ITEM_FRAME_NAME.Length)
                        qualityIndex = DEFINE.ITEM_FRAME_NAME.Length - 1;
                    spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[qualityIndex];
                    UITool.LoadIconTexture(tex_itemIcon, equipInfo.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                    lab_num.Text = string.Empty;
                    // The same index, clamped only against ITEM_FRAME_NAME, also indexes
                    // EQUIP_QULITY_ITEM_ICON, so that table must be at least as long.
                    UITool.LoadIconTexture(tex_qualityBg,
                        DEFINE.EQUIP_QULITY_ITEM_ICON[qualityIndex], eResType.Public, null, false);
                }
            }
            else if (type == 4)
            {
                itemInfo = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
                if (itemInfo != null)
                {
                    lab_itemName.Text = Common.GetText(itemInfo.Name);
                    lab_level.ElementObj.transform.parent.gameObject.SetActive(false);
                    // A multiplier of 3 shows " X 3"; 0 or 1 shows no count.
                    if (multi > 1)
                    {
                        lab_num.Text = " X " + multi;
                    }
                    else
                    {
                        lab_num.Text = string.Empty;
                    }
                    UITool.LoadIconTexture(tex_itemIcon, itemInfo.m_icon, eResType.ItemOrEquip, null, true);
                    int qualityIndex = (int)itemInfo.Quality - 1;
                    if (qualityIndex >= DEFINE.ITEM_FRAME_NAME.Length)
                        qualityIndex = DEFINE.ITEM_FRAME_NAME.Length - 1;
                    spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[qualityIndex];
                    UITool.LoadIconTexture(tex_qualityBg,
                        DEFINE.EQUIP_QULITY_ITEM_ICON[qualityIndex], eResType.Public, null, false);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Press shows the tip for the current item only when one is set. Release closes the main tip
    /// and the left and right tip mediators regardless of whether an item was set.
    /// </summary>
    private void OnItemPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (m_itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    /// <summary>
    /// Empty in the base; subclasses supply the purchase logic.
    /// </summary>
    protected virtual void OnClickBuy(CButton button = null)
    {

    }
}
