/// <summary>
/// Shows one material needed for an operation: its icon, a quality frame and background, and an
/// owned/needed count colored by whether enough is owned. The constructor fixes the item ID and the
/// needed count. UpdateMaxNum reads the owned count from ItemManager and must be called again to
/// refresh the label after inventory changes; IsEnough compares the two counts. Holding the tip
/// button shows a tip for a one-unit copy of the item.
/// </summary>
public class RemakeMaterial
{
    CUITexture tex_item;

    CUITexture tex_qualityBg;

    CLabel lab_num;

    CSprite spr_quality;

    CButton btn_tip;

    int m_maxNum;

    int m_needNum;

    int m_itemID;

    ItemData m_itemData;

    public RemakeMaterial(CDynamicComponent parent, int itemID, int num)
    {
        CPanel item       = parent.AddItem("component_xilian_material", true);
        tex_item          = item.GetElementBase("(Texture)itemicon") as CUITexture;
        tex_qualityBg     = item.GetElementBase("(Texture)qualitybg") as CUITexture;
        lab_num           = item.GetElementBase("(Label)itemnumber") as CLabel;
        spr_quality       = item.GetElementBase("(Sprite)itemqualityfloor") as CSprite;
        btn_tip           = item.GetElementBase("(Button)tip") as CButton;

        btn_tip.SetDurationPressDelegate(OnMatPress);
        btn_tip.IntervalTime                            = 10000.0f;
        btn_tip.PressTime   = 0.2f;

        m_itemID = itemID;

        m_needNum = num;
        UpdateMaxNum();

        ItemContent itemContent                         = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if(itemContent != null)
        {
            UITool.LoadIconTexture(tex_item, itemContent.m_icon, eResType.ItemOrEquip, null, true);

            // Quality is 1-based, and the index is clamped to the table: quality 1 and quality 0
            // or below both give 0, and a quality past the table gives its last entry.
            int index                                   = itemContent.Quality - 1;
            if (index >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
            {
                index = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
            }
            if (index <= 0)
            {
                index = 0;
            }
            string frool                                = DEFINE.EQUIP_QULITY_ITEM_FROOL[index];
            spr_quality.SetSprite(frool, false);
            UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[index], eResType.Public, null, false);

            // Built only when item info exists; this is the item that OnMatPress passes to the
            // tip.
            m_itemData                                  = new ItemData(string.Empty);
            m_itemData.ItemID                           = m_itemID;
            m_itemData.Num                              = 1;
        }
    }

    void OnMatPress(CButton button, bool pressed)
    {
        if(pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    public void UpdateMaxNum()
    {
        m_maxNum = SingletonObject<ItemManager>.GetInst().GetItemNum(m_itemID);
        if (IsEnough())
        {
            // Green when enough is owned and red otherwise; for example, 3 owned of 5 needed shows
            // "3/5" in red.
            lab_num.Text = "[22ff22]" + m_maxNum.ToString() + "/" + m_needNum.ToString() + "[-]";
        }
        else
        {
            lab_num.Text = "[ff2222]" + m_maxNum.ToString() + "/" + m_needNum.ToString() + "[-]";
        }
    }

    public bool IsEnough()
    {
        // Equal counts are enough: 5 owned of 5 needed returns true.
        return m_needNum <= m_maxNum;
    }
}
