/*
 * Builds one reward row inside a CDynamicComponent, binds the row's icon, count, quality frame and
 * button, and fills them from an ItemData. The first digit of an eight-digit item ID picks between
 * the equipment table and the item table. Holding the row opens an item tip for the stored
 * ItemData, and releasing it closes three tip panels.
 */
using UnityEngine;

public class OfflineAward
{
    private CUITexture tex_icon;
    private CUITexture tex_qualityBg;
    private CLabel lab_num;
    private CSprite spr_quality;
    private CButton btn_award;
    private ItemData m_itemData;
    private bool m_showLess;

    /// <summary>
    /// Each call adds a new row to the parent, so the caller clears the parent before rebuilding. A
    /// null OnClickEvent is passed straight through to the button.
    /// </summary>
    public OfflineAward(CDynamicComponent parent, ClickDelegate OnClickEvent = null, bool showLess = true)
    {
        m_showLess = showLess;
        CPanel cpanel = parent.AddItem("(Button)offline_award");
        tex_icon = cpanel.GetElementBase("(Texture)awardicon") as CUITexture;
        lab_num = cpanel.GetElementBase("(Label)awardnum") as CLabel;
        spr_quality = cpanel.GetElementBase("(Sprite)awardbg") as CSprite;
        tex_qualityBg = cpanel.GetElementBase("(Texture)qualitybg") as CUITexture;
        btn_award = cpanel.GetElementBase("(Button)offline_award") as CButton;
        btn_award.SetDurationPressDelegate(OnAwardPress);
        btn_award.SetClickDelegate(OnClickEvent);
        btn_award.IntervalTime = 10000f;
        btn_award.PressTime = 0.2f;
    }

    public void SetItemInfo(ItemData data)
    {
        // Integer division by 10000000 gives the leading digit for eight-digit IDs: 30001234 /
        // 10000000 = 3, which selects equipment, and 40000001 gives 4, which selects items. Any
        // other result leaves the row unfilled and m_itemData unset.
        int itemID = data.ItemID;
        if (itemID / 10000000 == 3)
        {
            EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (staticInfo != null)
            {
                UITool.LoadIconTexture(tex_icon, staticInfo.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                lab_num.Text = string.Empty;
                // This overwrites Quality on the caller's ItemData: EquipType 7 becomes 8 and
                // every other type becomes 1. Quality 8 reads index 7 of both quality arrays, and
                // a result below zero is clamped to 0.
                if (staticInfo.EquipType == 7)
                {
                    data.Quality = 8;
                }
                else
                {
                    data.Quality = 1;
                }
                int index = data.Quality;
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[index - 1 < 0 ? 0 : index - 1];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[index - 1 < 0 ? 0 : index - 1], eResType.Public, null,false);
                // For equipment the data is stored only when the table lookup succeeds, while for
                // items it is stored even if the lookup fails.
                this.m_itemData = data;
            }
        }
        else
        {
            if (itemID / 10000000 == 4)
            {
                ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                if (staticInfo != null)
                {
                    UITool.LoadIconTexture(tex_icon, staticInfo.m_icon, eResType.ItemOrEquip, null, true);
                    // Item quality is 1-based, so Quality 1 maps to index 0; Quality 0 would give
                    // -1 and is clamped to 0.
                    int index = staticInfo.Quality - 1;
                    spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[index < 0 ? 0 : index];
                    UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[index < 0 ? 0 : index], eResType.Public, null, false);
                }
                m_itemData = data;
                // With showLess (the default), the count is formatted by Common.ShowNum; otherwise
                // the full number is shown.
                if (m_showLess)
                {
                    lab_num.Text = Common.ShowNum(m_itemData.Num);
                }
                else
                {
                    lab_num.Text = m_itemData.Num.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Pressing opens ItemTipMediator for the stored data. Releasing closes that tip and both side
    /// tip panels.
    /// </summary>
    private void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData,true,0);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

}
