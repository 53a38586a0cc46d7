/*
 * Renders one item or piece of equipment as a card inside a dynamic list and shows item tips while
 * the card is held down. The constructor adds a card instance to the parent list and wires its
 * widgets. SetItemInfo then fills name, level, count, icon and quality frame from the static
 * tables, based on the type encoded in the item ID. Holding the card opens the item tip for the
 * last data passed in, and releasing it closes all three tip panels. CreateParticle can add a
 * loaded effect to the quality frame, which is resized and layered once loading completes.
 */
using UnityEngine;

public class BigItemComponent
{
    protected CLabel lab_itemName;      //道具名
    protected CLabel lab_level;         //等级
    protected CSprite spr_quality;      //等级框
    protected CUITexture tex_itemIcon;  //道具图标
    protected CUITexture tex_qualityBg;
    protected CButton btn_item;         //道具图标按钮 用于产生tip事件
    protected CLabel lab_num;           //道具图标数量

    protected ItemData m_itemData;
    protected CPanel m_panel;

    protected BaseMediator m_parentMediator;

    /// <summary>
    /// Each instance owns one new entry added to parentComponent under componentName. Holding the
    /// card is handled by OnItemPress, and callback receives ordinary clicks.
    /// </summary>
    public BigItemComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, string componentName, ClickDelegate callback)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem(componentName);
        lab_itemName = m_panel.GetElementBase("(Label)name") as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level") as CLabel;
        spr_quality = m_panel.GetElementBase("(Sprite)cardframe") as CSprite;
        // Clears any effect still attached to the frame sprite, so a new card starts without a
        // quality particle until CreateParticle is called.
        spr_quality.ReleaceParticle(eObjectDestroyType.Memory);
        tex_itemIcon = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        tex_qualityBg = m_panel.GetElementBase("(Texture)cardbg") as CUITexture;
        lab_num = m_panel.GetElementBase("(Label)num") as CLabel;
        btn_item = m_panel.GetElementBase("(Button)shopitem") as CButton;
        // The hold delegate shows and hides the tip, and the click delegate is the caller's own
        // action. Both are set on the same button.
        btn_item.SetDurationPressDelegate(OnItemPress);
        btn_item.SetClickDelegate(callback);
        btn_item.IntervalTime = 10000;
        btn_item.PressTime = 0.2f;
    }

    /// <summary>
    /// The data is stored before the null check, so a later hold shows no tip after a null call.
    /// The method returns true for any non-null data, even when the table lookup fails or the type
    /// matches neither branch; in those cases the widgets keep what they showed before.
    /// </summary>
    public virtual bool SetItemInfo(ItemData data, int multi)
    {
        m_itemData = data;
        if (data == null)
        {
            return false;
        }

        // Integer division keeps only the digits above the seventh place as the resource type, for
        // example 43000017 / 10000000 = 4.
        int sType = data.ItemID / 10000000; 
        ItemContent item = null;
        EquipContent equipItem = null;

        if (sType == (int)eResourceType.ERESOURCE_T_EQUIP)
        {
            equipItem = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (equipItem != null)
            {
                //描述
                lab_itemName.Text = Common.GetText(equipItem.Name);
                lab_level.Text = equipItem.UseLevel.ToString();
                lab_level.ElementObj.transform.parent.gameObject.SetActive(true);
                // Equipment quality comes from the instance data, not the static table. It is
                // turned into a zero-based index and capped at the last frame name; with five
                // frame names, Quality 7 gives 6, which is capped to 4.
                int quality = data.Quality - 1;
                if (quality >= DEFINE.ITEM_FRAME_NAME.Length)
                {
                    quality = DEFINE.ITEM_FRAME_NAME.Length - 1;
                }
                // The same capped index also picks the background icon from
                // EQUIP_QULITY_ITEM_ICON, so that array needs at least as many entries as
                // ITEM_FRAME_NAME.
                spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[quality];
                UITool.LoadIconTexture(tex_itemIcon, equipItem.ModelLoader.Icon, eResType.ItemOrEquip);
                lab_num.Text = string.Empty;
                //装备品质
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality], eResType.Public, null, false);
            }
        }
        else if(sType == (int)eResourceType.ERESOURCE_T_ITEM)
        {
            item = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (item != null)
            {
                lab_itemName.Text = Common.GetText(item.Name);
                // Plain items have no level, so the parent object of the level label is hidden.
                // The equipment branch turns it back on, which matters when a card is reused.
                lab_level.ElementObj.transform.parent.gameObject.SetActive(false);
                // The count text appears only for stacks above one, for example " X 3". A count of
                // 0 or 1 leaves it blank.
                if (multi > 1)
                {
                    lab_num.Text = " X " + multi;
                }
                else
                {
                    lab_num.Text = string.Empty;
                }
                UITool.LoadIconTexture(tex_itemIcon, item.m_icon, eResType.ItemOrEquip);
                int quality = item.Quality - 1;
                if(quality >= DEFINE.ITEM_FRAME_NAME.Length)
                {
                    quality = DEFINE.ITEM_FRAME_NAME.Length - 1;
                }
                spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[quality];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality], eResType.Public, null, false);
            }
        }

        return true;
    }

    /// <summary>
    /// A press shows the tip for the stored data. A release closes the main tip and both side tips,
    /// whichever of them is open.
    /// </summary>
    private void OnItemPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (m_itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    public void CreateParticle(int effectID)
    {
        spr_quality.CreateParticle((uint)effectID, LoadEffectCompleted);
    }

    /// <summary>
    /// Runs after the effect loads. It reuses or adds the particle render component, sets its depth
    /// one below the frame sprite's, and stretches the effect object to the card's proportions. If
    /// the sprite or the effect is gone, it does nothing.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        if (spr_quality != null && spr_quality.EffectObj != null && spr_quality.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq render = spr_quality.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (render == null)
            {
                render = spr_quality.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            render.Depth = spr_quality.Depth - 1;
            render.enabled = true;
            spr_quality.EffectObj.EffectObj.transform.localScale = new Vector3(1.39f, 1.33f, 1f);
        }
    }
}
