/*
 * One card in the fuwen shop. The constructor adds a "fuwenshopitem" item and binds the name
 * label, frame sprite, icon, background texture and a press-and-hold button. SetItemInfo fills the
 * card from an ItemData or, given null, shows a grayed placeholder. It always uses the first frame
 * and background entries, and plays a particle only when bSame is true. Holding the button shows
 * the item tip and releasing it closes all three tip panels.
 */
using UnityEngine;

public class FuwenShopComponent
{
    private CLabel lab_itemName;
    private CSprite spr_quality;
    private CUITexture tex_itemIcon;
    private CUITexture tex_qualityBg;
    private CButton btn_item;

    /// <summary>
    /// Null for an empty slot, in which case pressing shows no tip.
    /// </summary>
    private ItemData m_itemData;

    private CPanel m_panel;

    private BaseMediator m_parentMediator;

    public FuwenShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem(BaseMediator.ComponentFirstName + "fuwenshopitem", true);
        lab_itemName = m_panel.GetElementBase(ElementName.Label + "name") as CLabel;
        spr_quality = m_panel.GetElementBase(ElementName.Sprite + "cardframe") as CSprite;
        tex_itemIcon = m_panel.GetElementBase(ElementName.Texture + "icon") as CUITexture;
        tex_qualityBg = m_panel.GetElementBase(ElementName.Texture + "cardbg") as CUITexture;
        btn_item = m_panel.GetElementBase(ElementName.Button + "shopitem") as CButton;
        btn_item.SetDurationPressDelegate(OnItemPress);
        btn_item.IntervalTime = 10000f;
        btn_item.PressTime = 0.2f;
    }

    public void SetItemInfo(ItemData data, bool bSame)
    {
        m_itemData = data;
        ItemContent content = null;
        // If data is set but its item ID is missing from the table, the name, icon and grayscale
        // keep the values from the previous call.
        if (data != null)
        {
            content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (content != null)
            {
                lab_itemName.Text = Common.GetText(content.Name);
                UITool.LoadIconTexture(tex_itemIcon, content.m_icon, eResType.ItemOrEquip, null, true);
                tex_itemIcon.SetGrayscale(false);
                spr_quality.SetGrayscale(false);
                tex_qualityBg.SetGrayscale(false);
            }
        }
        else
        {
            lab_itemName.Text = string.Empty;
            // Empty slot: a placeholder icon, and all three visuals grayed.
            UITool.LoadIconTexture(tex_itemIcon, "red_2", eResType.ItemOrEquip, null, true);
            tex_itemIcon.SetGrayscale(true);
            spr_quality.SetGrayscale(true);
            tex_qualityBg.SetGrayscale(true);
        }
        // The frame and background always use entry 0, whatever the item is.
        spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[0];
        UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[0], eResType.Public);

        // The old particle is released on every call, so a call with bSame false leaves the card
        // with no effect.
        btn_item.ReleaceParticle(eObjectDestroyType.Memory);
        if (bSame)
        {
            btn_item.CreateParticle(10001203u, OnLoadEffect);
        }
    }

    private void OnLoadEffect(params object[] args)
    {
        if (btn_item.EffectObj != null && btn_item.EffectObj.EffectObj != null)
        {
            // Scales the effect to 3.98 by 4.85 with zero depth scale and sets its render depth
            // one above the button.
            btn_item.EffectObj.EffectObj.transform.localScale = new Vector3(3.98f, 4.85f, 0);
            UIParticleRenderQuquq uiObjRender = btn_item.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (uiObjRender == null)
            {
                uiObjRender = btn_item.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            uiObjRender.Depth = btn_item.Depth + 1;
        }
    }

    private void OnItemPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (m_itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }
}
