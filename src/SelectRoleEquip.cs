/*
 * Builds one equipment slot inside a dynamic component. The slot shows either an empty frame or an
 * item's icon, its quality background and up to five stars. Holding the slot opens the item tip
 * for the current item, and releasing it closes all three tip panels.
 */
using UnityEngine;

public class SelectRoleEquip
{
    protected CPanel _panel;
    protected CSprite spr_quality = null;           //品质底框
    protected CUITexture tex_icon = null;           //图标
    protected CUITexture tex_quality_bg = null;         //圆底
    protected CSprite spr_defaultBg = null;         //默认底框

    protected CButton btn_equip = null;

    private CSprite[] SpecialStars = null;    // 推荐装备的星级


    protected ItemData m_itemData = null;

    public SelectRoleEquip(CDynamicComponent parentComponent)
    {
        _panel = parentComponent.AddItem("(Button)selectroleequip",true);        
        spr_quality = _panel.GetElementBase("(Sprite)equipqualityfloor", true) as CSprite;
        tex_icon = _panel.GetElementBase("(Texture)equipicon", true) as CUITexture;
        tex_quality_bg = _panel.GetElementBase("(Texture)equipqualitybg", true) as CUITexture;
        spr_defaultBg = _panel.GetElementBase("(Sprite)equipemptybg", true) as CSprite;
        btn_equip = _panel.GetElementBase("(Button)selectroleequip", true) as CButton;
        // Both press and release go to OnEquipPress, which receives the pressed state.
        btn_equip.SetDurationPressDelegate(OnEquipPress);
        btn_equip.IntervalTime = 10000;
        btn_equip.PressTime = 0.2f;
        btn_equip.ElementObj.transform.localScale = Vector3.one;
        SpecialStars = new CSprite[5];
        for (int i = 0; i < SpecialStars.Length; ++i)
        {
            // The star sprites are looked up as star1 to star5.
            SpecialStars[i] = _panel.GetElementBase("(Sprite)star" + (i + 1), true) as CSprite;
        }

    }

    private void OnEquipPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            // The tip shows whatever m_itemData holds, which is null for an empty slot.
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    public void SetEquipInfo(ItemData data)
    {
        // The item is stored before any check, so if the static lookup below fails, the press tip
        // still shows the new item while the visuals stay as before.
        m_itemData = data;
        if (data == null)
        {
            //清空，置为底框
            if (spr_quality != null)
            {
                spr_quality.SetActive(true);
                UITool.LoadSprite(spr_quality, "atlas_ui_singlegame", "floor_round");
            }
            if (tex_icon != null)
            {
                tex_icon.SetActive(false);
            }
            if (tex_quality_bg != null)
            {
                tex_quality_bg.SetActive(false);
            }
            if (spr_defaultBg != null)
            {
                spr_defaultBg.SetActive(true);
                UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "floor_noitemspace");
            }
            for (int i = 0; i < SpecialStars.Length; ++i)
            {
                SpecialStars[i].SetActive(false);
            }
        }
        else
        {
            EquipContent cont = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (cont == null)
                return;
            if (spr_quality != null)
            {
                spr_quality.SetActive(true);
            }
            if (tex_icon != null)
            {
                tex_icon.SetActive(true);
            }
            //装备只加载了一个资源，需要把创建了三个material改为要求要求的只创建一个，所以用LoadShieldIcon变为圆角显示
            if (tex_quality_bg != null)
            {
                tex_quality_bg.SetActive(true);
            }
            if (spr_defaultBg != null)
            {
                spr_defaultBg.SetActive(false);
            }
            UITool.LoadIconTexture(tex_icon, cont.ModelLoader.Icon, eResType.ItemOrEquip);
            // Quality is treated as 1-based and clamped at zero: quality 3 picks entry 2, while
            // quality 0 or 1 picks entry 0.
            UITool.LoadShieldIcon(eResType.Public, tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[data.Quality - 1 < 0 ? 0 : data.Quality - 1], eShieldHeadIconType.Round, null, false);
            for (int i = 0; i < SpecialStars.Length; ++i)
            {
                // The first CrossStar stars are shown: CrossStar 3 lights stars 1 to 3 and hides 4
                // and 5, and values of 5 or more light all of them.
                if (i < cont.CrossStar)
                {
                    SpecialStars[i].SetActive(true);
                }
                else
                {
                    SpecialStars[i].SetActive(false);
                }
            }
            // The parent grid is repositioned so the layout follows the changed star visibility.
            SpecialStars[0].ElementObj.transform.parent.GetComponent<UIGrid>().Reposition();
        }
    }

}
