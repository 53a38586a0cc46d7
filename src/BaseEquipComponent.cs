/*
 * Shows one equipment slot as a clickable button. The abstract base adds a panel to the parent
 * component, looks up the shared quality, icon, background and level elements, and wires the press
 * and click handlers. It leaves SetEquipInfo to subclasses, which fill the slot from an ItemData.
 * The EquipComponent2 subclass here reads the equip holder's static info and lights up to five
 * star sprites. Its SetEquipInfo stores the data in m_itemData first, so holding the button shows
 * a tip for the last data set and a quick second click unequips it. CreatreParticle attaches an
 * effect to the button, and LoadParticleCallback places it once it has loaded.
 */
using System;
using UnityEngine;

public class EquipComponent2 : BaseEquipComponent
{
    /// <summary>
    /// Star sprites star1 to star5 in panel order; index i is lit when i is below the equip's
    /// CrossStar.
    /// </summary>
    private CSprite[] SpecialStars;
    public EquipComponent2(BaseMediator parentMediator, CDynamicComponent parentComponent, eEquipType equipType, eEquipPos equipPos)
        : base(parentMediator, parentComponent, equipType, equipPos, "(Button)equipcomponent2")
    {
        SpecialStars = new CSprite[5];
        for (int i = 0; i < 5; i++)
        {
            // Element names are one-based, so i = 0 looks up "(Sprite)star1".
            SpecialStars[i] = _panel.GetElementBase("(Sprite)star" + (i + 1)) as CSprite;
        }
    }

    public override void SetEquipInfo(ItemData data)
    {
        m_itemData = data;
        // Any effect from an earlier CreatreParticle call is dropped before the slot is redrawn,
        // for empty and filled data alike.
        btn_equip.ReleaceParticle(eObjectDestroyType.Memory);
        // An empty slot shows the round floor and the no-item background, hides the icon and
        // quality texture, and turns off all five stars.
        if (data == null)
        {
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
            if (lab_equipLevel != null)
            {
                lab_equipLevel.Text = string.Empty;
            }
            for (int i = 0; i < 5; i++)
            {
                SpecialStars[i].SetActive(false);
            }
        }
        else
        {
            EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            // With no static info the method returns here, leaving m_itemData set and the elements
            // as the previous call left them.
            if (equip == null)
                return;
            if (spr_quality != null)
            {
                spr_quality.SetActive(true);
            }
            if (tex_icon != null)
            {
                tex_icon.SetActive(true);
            }
            if (tex_quality_bg != null)
            {
                tex_quality_bg.SetActive(true);
            }
            if (spr_defaultBg != null)
            {
                spr_defaultBg.SetActive(false);
            }
            UITool.LoadIconTexture(tex_icon, equip.ModelLoader.Icon, eResType.ItemOrEquip);
            // Quality is one-based and is clamped below at index 0, so Quality 0 and Quality 1
            // both pick the first entry and Quality 3 picks index 2.
            UITool.LoadShieldIcon(eResType.Public, tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[(data.Quality - 1 < 0) ? 0 : (data.Quality - 1)], eShieldHeadIconType.Round);
            if (lab_equipLevel != null)
            {
                lab_equipLevel.Text = string.Empty;
            }
            // Example: CrossStar 3 lights stars 0 to 2 and hides 3 and 4; CrossStar 5 or more
            // lights all five.
            for (int i = 0; i < 5; i++)
            {
                if (i < equip.CrossStar)
                {
                    SpecialStars[i].SetActive(true);
                }
                else
                {
                    SpecialStars[i].SetActive(false);
                }
            }
            // The stars share a UIGrid parent, which is laid out again after their visibility
            // changed.
            SpecialStars[0].ElementObj.transform.parent.GetComponent<UIGrid>().Reposition();
        }
    }
}

/// <summary>
/// Owns one panel added to the parent dynamic component. Subclasses must implement SetEquipInfo and
/// may read the protected element fields, which are fetched with "as" and so can be null when the
/// element is absent.
/// </summary>
public abstract class BaseEquipComponent
{
    protected CPanel _panel;
    protected CSprite spr_quality;
    protected CUITexture tex_icon;
    protected CUITexture tex_quality_bg;
    protected CLabel lab_equipLevel;
    protected CSprite spr_defaultBg;
    protected CButton btn_equip;
    protected eEquipType m_equipType;
    protected eEquipPos m_equipPos;
    protected ItemData m_itemData;
    /// <summary>
    /// Time.time of the last click that did not unequip; OnEquipClick compares against it to detect
    /// a second click within the double-click window.
    /// </summary>
    private float m_lastClickTime = 0;
    protected CDynamicComponent m_parentComponent;
    public BaseEquipComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, eEquipType equipType, eEquipPos equipPos, string componentName)
    {
        m_parentComponent = parentComponent;
        // componentName serves twice: as the prefab name added to the parent and as the name of
        // the button element inside it.
        _panel = parentComponent.AddItem(componentName, true) as CPanel;
        spr_quality = _panel.GetElementBase("(Sprite)equipqualityfloor") as CSprite;
        tex_icon = _panel.GetElementBase("(Texture)equipicon") as CUITexture;
        tex_quality_bg = _panel.GetElementBase("(Texture)equipqualitybg") as CUITexture;
        lab_equipLevel = _panel.GetElementBase("(Label)equipnumber") as CLabel;
        spr_defaultBg = _panel.GetElementBase("(Sprite)equipemptybg") as CSprite;
        btn_equip = _panel.GetElementBase(componentName) as CButton;
        btn_equip.SetDurationPressDelegate(OnEquipPress);
        btn_equip.SetClickDelegate(OnEquipClick);
        btn_equip.IntervalTime = 10000;// 防止点击
        btn_equip.PressTime = 0.2f;
        btn_equip.ElementObj.transform.localScale = Vector3.one;
        // The parent of the quality floor is renamed to the numeric eEquipPos value; for example,
        // a position whose byte value is 2 gets the name "2".
        Transform parent = spr_quality.ElementObj.transform.parent;
        if (parent != null)
        {
            parent.name = ((byte)equipPos).ToString();
        }
        m_equipType = equipType;
        m_equipPos = equipPos;
    }

    public GameObject PanelObj
    {
        get
        {
            if (_panel == null)
                return null;
            return _panel.ElementObj;
        }
    }

    public eEquipPos EquipPos
    {
        get
        {
            return m_equipPos;
        }
    }

    /// <summary>
    /// Holding the button opens the item tip for m_itemData. Releasing it closes the main tip and
    /// both side tips together.
    /// </summary>
    private void OnEquipPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, false);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// A click within 0.3 × Common.TimeScale seconds of the recorded time unequips m_itemData; any
    /// other click only records its time. With TimeScale 1, clicks at 5.0 s and 5.2 s unequip,
    /// while clicks at 5.0 s and 5.5 s only record 5.5.
    /// </summary>
    private void OnEquipClick(CButton button)
    {
        if (Time.time - m_lastClickTime <= 0.3f * Common.TimeScale)
        {
            SingletonObject<ItemManager>.GetInst().UnEquip(m_itemData);
        }
        else
        {
            m_lastClickTime = Time.time;
        }
    }

    public abstract void SetEquipInfo(ItemData data);

    /// <summary>
    /// Releases the current effect before creating a new one, and passes btn_equip through so that
    /// LoadParticleCallback receives it as args[0].
    /// </summary>
    public void CreatreParticle()
    {
        btn_equip.ReleaceParticle(eObjectDestroyType.Memory);
        btn_equip.CreateParticle(10002703, LoadParticleCallback, btn_equip);
    }

    /// <summary>
    /// Runs after the effect loads: it gives the effect object a UIParticleRenderQuquq, adding one
    /// if needed, sets its depth to one above the button, then centres the effect and scales it to
    /// 1.3.
    /// </summary>
    private void LoadParticleCallback(params object[] args)
    {
        CButton panel = args[0] as CButton;
        if (panel != null && panel.EffectObj != null && panel.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particle = panel.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
                particle = panel.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particle.Depth = panel.Depth + 1;
            particle.enabled = true;
            panel.EffectObj.EffectObj.transform.localPosition = Vector3.zero;
            panel.EffectObj.EffectObj.transform.localScale = 1.3f * Vector3.one;
        }
    }

}
