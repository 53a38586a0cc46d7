/// <summary>
/// Drives one consumable-item slot inside BattleInfoMediator's dynamic component: SetItemData fills
/// the icon and count, a click uses one item and asks the parent to start the timer for this slot's
/// index, and SetCD shows the remaining cooldown as a fill and locks the button while it runs.
/// </summary>
public class CUseItem
{
    private CButton btn_item;
    private CLabel lab_num;
    private CUITexture tex_icon;
    private ItemData m_itemData;
    private int m_index;
    private CSprite spr_cd;
    private BattleInfoMediator m_parentMediator;
    public CUseItem(BattleInfoMediator parentMediator, CDynamicComponent dynamicComponent,int index )
    {
        m_index = index;
        m_parentMediator = parentMediator;
        CPanel itemPanel = dynamicComponent.AddItem("component_useitem", true);
        btn_item = itemPanel.GetElementBase("(Button)item", true) as CButton;
        btn_item.SetClickDelegate(OnClickItem);
        btn_item.IntervalTime = 10000;
        btn_item.PressTime = 0.2f;
        btn_item.EnabledEvent(true);

        lab_num = itemPanel.GetElementBase("(Label)num", true) as CLabel;
        tex_icon = itemPanel.GetElementBase("(Texture)icon", true) as CUITexture;
        spr_cd = itemPanel.GetElementBase("(Sprite)itemcd", true) as CSprite;
        spr_cd.SetFillAmount(0f);
    }

    public void SetCD(float cd)
    {
        // With no item bound, the slot is cleared and clickable, and no cooldown is stored.
        if (null == m_itemData)
        {
            spr_cd.SetFillAmount(0);
            btn_item.EnabledEvent(true);
            return;
        }

        if (cd > 0)
        {
            // The fill is cd out of 30, e.g. cd 15 gives 0.5; the button stays disabled while cd
            // is positive.
            spr_cd.SetFillAmount(cd / 30f);
            btn_item.EnabledEvent(false);
        }
        else
        {
            spr_cd.SetFillAmount(0);
            btn_item.EnabledEvent(true);
        }
        if (null != m_itemData)
        {
            m_itemData.CD = cd;
        }
    }

    //使用道具
    private void OnClickItem(CButton button = null)
    {
        if (null == m_itemData)
        {
            return;
        }
        // Empty stacks are ignored, which also covers data with Num 0 that SetItemData kept bound.
        if (m_itemData.Num <= 0)
        {
            return;
        }

        SingletonObject<ItemManager>.GetInst().UseItem(m_itemData, 1);
        m_parentMediator.SetItemTimer(m_index);
    }

    /// <summary>
    /// 数据添加修改刷新列表
    /// </summary>
    /// <param name="data"></param>
    public void SetItemData(ItemData data)
    {
        if (null == data)
        {
            m_itemData = null;
            tex_icon.texture = null;
            lab_num.Text = string.Empty;
            return;
        }

        // The data is kept even when Num is 0, so the slot stays bound but shows no icon or count.
        m_itemData = data;
        if (data.Num > 0)
        {
            lab_num.Text = data.Num.ToString();
            ItemContent itemData = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            // Without static info the icon is left as it was.
            if (itemData != null)
                UITool.LoadIconTexture(tex_icon, itemData.m_icon, eResType.ItemOrEquip);
        }
        else
        {
            lab_num.Text = string.Empty;
            tex_icon.texture = null;
        }
    }
}
