/*
 * Drives an equipment socket panel with three tabs: drilling a hole, inlaying a jewel and removing
 * a jewel. Each tab toggle resets the selection and builds a fresh HoleComponent on that tab's
 * parent component. The public SetSelectItem and SetSelectJewel store the choice, and
 * CheckMaterialEnough then recomputes the price and enables the action button. OnClickHole applies
 * the chosen operation through the item and avatar managers, writes the ItemData fields and
 * refreshes the bag. JewelBagPanel lists jewel-sorted items and forwards a selection to
 * JewelMediator, while JewelPeifangComponent shows the three jewels of a recipe with a
 * press-and-hold tip.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HoleMediator : ResourceMediator
{
    /// <summary>
    /// Bag list built in AddEvent with this mediator as its owner; after each operation SetItem is
    /// called on it so the changed items redraw.
    /// </summary>
    HoleBagPanel m_holeBagPanel = null;

    CButton btn_back = null;

    /// <summary>
    /// Holds the material slots; cleared whenever the selection changes, and refilled by
    /// CheckMaterialEnough only on the Hole page.
    /// </summary>
    CDynamicComponent m_materialComponent;

    /// <summary>
    /// One parent per tab; only the parent of the current tab gets the HoleComponent, and all three
    /// are cleared on every tab switch.
    /// </summary>
    CDynamicComponent m_holeParentComponent = null;
    CDynamicComponent m_inlayParentComponent = null;
    CDynamicComponent m_removeParentComponent = null;

    /// <summary>
    /// Recreated on every tab switch and bound to that tab's parent; it stays null until a tab
    /// toggle first reports a checked state.
    /// </summary>
    HoleComponent m_holeComponent = null;

    CUITexture tex_jewelBg = null;
    CUITexture tex_jewel = null;

    CButton btn_hole = null;

    /// <summary>
    /// Equipment chosen for the operation; while it is null, CheckMaterialEnough keeps the action
    /// button disabled and OnClickHole does nothing. m_selectJewel only matters on the Inlay page.
    /// </summary>
    ItemData m_selectItem = null;
    ItemData m_selectJewel = null;

    CSprite spr_price = null;
    CLabel lab_price = null;

    CCheckbox checkbox_hole = null;
    CCheckbox checkbox_inlay = null;
    CCheckbox checkbox_remove = null;

    GameObject m_holeObj = null;
    GameObject m_inlayObj = null;
    GameObject m_removeObj = null;

    CLabel lab_tip = null;

    /// <summary>
    /// Selects the validation in SetSelectItem, the price and requirement in CheckMaterialEnough,
    /// and the branch taken in OnClickHole.
    /// </summary>
    eHolePageType m_currPageType = eHolePageType.Hole;

    /// <summary>
    /// Filled by CheckMaterialEnough. It is cleared before each rebuild and after each completed
    /// operation.
    /// </summary>
    List<RemakeMaterial> m_materialList = new List<RemakeMaterial>();

    /// <summary>
    /// Passes the panel resource name and three component resource names to ResourceMediator; the
    /// boolean flags are interpreted there.
    /// </summary>
    public HoleMediator() : base("panel_ui_hole", true, true, false,
                                        "component_xilian_material",
                                        "component_item",
                                        "component_holeitem")
    { 

    }

    /// <summary>
    /// Widgets are looked up by typed path names and cast with as, so a renamed element yields null
    /// and the handler registration on the next line throws a NullReferenceException.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        m_holeBagPanel = new HoleBagPanel();
        // Init receives this mediator, which gives the bag panel a reference back to it.
        m_holeBagPanel.Init(this, panel, false);

        btn_back = (panel.GetElementBase("(Button)back") as CButton);
        btn_back.SetClickDelegate(this.OnClickBack);

        m_materialComponent = panel.GetElementBase("(DynamicComponent)material_component") as CDynamicComponent;

        m_holeParentComponent = panel.GetElementBase("(DynamicComponent)holecomponent") as CDynamicComponent;
        m_inlayParentComponent = panel.GetElementBase("(DynamicComponent)inlaycomponent") as CDynamicComponent;
        m_removeParentComponent = panel.GetElementBase("(DynamicComponent)removecomponent") as CDynamicComponent;

        //镶嵌宝石图
        tex_jewelBg = panel.GetElementBase("(Texture)jewelbg") as CUITexture;
        tex_jewelBg.SetClickDelegate(OnClickJewelBg);

        tex_jewel = panel.GetElementBase("(Texture)jewel") as CUITexture;

        //开孔/镶嵌按钮
        btn_hole = (panel.GetElementBase("(Button)hole") as CButton);
        btn_hole.SetClickDelegate(this.OnClickHole);

        spr_price = (panel.GetElementBase("(Sprite)price") as CSprite);
        lab_price = (panel.GetElementBase("(Label)price") as CLabel);

        //CheckBox
        checkbox_hole = (panel.GetElementBase("(Toggle)hole") as CCheckbox);
        // All three toggles are registered under eToggleGroup.Hole, and each handler only reacts
        // to the checked state.
        checkbox_hole.SetStateChange(OnHoleStateChange, eToggleGroup.Hole);

        checkbox_inlay = (panel.GetElementBase("(Toggle)inlay") as CCheckbox);
        checkbox_inlay.SetStateChange(OnInlayStateChange, eToggleGroup.Hole);

        checkbox_remove = (panel.GetElementBase("(Toggle)remove") as CCheckbox);
        checkbox_remove.SetStateChange(OnRemoveStateChange, eToggleGroup.Hole);

        // The page containers are found by transform path under the panel root rather than through
        // GetElementBase; a missing path makes Find return null and .gameObject throw.
        m_holeObj = panel.ElementObj.transform.Find("center/hole").gameObject;
        m_inlayObj = panel.ElementObj.transform.Find("center/inlay").gameObject;
        m_removeObj = panel.ElementObj.transform.Find("center/remove").gameObject;

        lab_tip = (panel.GetElementBase("(Label)tip") as CLabel);
    }

    /// <summary>
    /// Switches to the Hole page: it shows only that container, sets the button caption and tip,
    /// hides the price, greys the button and drops the item selection. m_selectJewel is left as it
    /// is here; only the inlay handler clears it.
    /// </summary>
    void OnHoleStateChange(CCheckbox checkbox, bool state)
    {
        if (state == true)
        {
            m_currPageType = eHolePageType.Hole;
            m_holeObj.SetActive(true);
            m_inlayObj.SetActive(false);
            m_removeObj.SetActive(false);
            btn_hole.Text = Common.GetText(3500012);
            spr_price.ElementObj.SetActive(false);
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            lab_tip.Text = Common.GetText(3500045);
            m_selectItem = null;

            // All four components are cleared before the new HoleComponent is built, so no widgets
            // from the previous tab remain.
            m_holeParentComponent.ClearItem();
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();
            m_materialComponent.ClearItem();
            m_holeComponent = new HoleComponent(m_holeParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }

    /// <summary>
    /// Same reset as the Hole page, bound to the inlay parent. It also restores the jewel slot
    /// background and clears the jewel icon and selection, so a jewel picked earlier cannot carry
    /// over.
    /// </summary>
    void OnInlayStateChange(CCheckbox checkbox, bool state)
    {
        if (state == true)
        {
            m_currPageType = eHolePageType.Inlay;
            m_holeObj.SetActive(false);
            m_inlayObj.SetActive(true);
            m_removeObj.SetActive(false);
            btn_hole.Text = Common.GetText(3500013);
            spr_price.ElementObj.SetActive(false);
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            lab_tip.Text = Common.GetText(3500046);
            UITool.LoadIconTexture(tex_jewelBg, "btn_craftsman_floor2", eResType.Public);
            tex_jewel.texture = null;
            m_selectJewel = null;
            m_selectItem = null;

            m_holeParentComponent.ClearItem();
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();
            m_materialComponent.ClearItem();
            m_holeComponent = new HoleComponent(m_inlayParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }

    /// <summary>
    /// Mirrors the Hole page reset, but binds the HoleComponent to the remove parent.
    /// </summary>
    void OnRemoveStateChange(CCheckbox checkbox, bool state)
    {
        if (state == true)
        {
            m_currPageType = eHolePageType.Remove;
            m_holeObj.SetActive(false);
            m_inlayObj.SetActive(false);
            m_removeObj.SetActive(true);
            btn_hole.Text = Common.GetText(3500014);
            spr_price.ElementObj.SetActive(false);
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            lab_tip.Text = Common.GetText(3500047);
            m_selectItem = null;

            m_holeParentComponent.ClearItem();
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();
            m_materialComponent.ClearItem();
            m_holeComponent = new HoleComponent(m_removeParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }

    /// <summary>
    /// Closes this panel and reopens EquipStrengthMediator.
    /// </summary>
    void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<EquipStrengthMediator>.GetInst().Open();
    }

    /// <summary>
    /// Clicking the shown item deselects it. CheckMaterialEnough then sees a null item and only
    /// greys the button.
    /// </summary>
    void OnClickItem(CUITexture source = null)
    {
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);
        m_materialComponent.ClearItem();
        m_selectItem = null;
        CheckMaterialEnough();
    }

    /// <summary>
    /// Clearing the jewel leaves the item selected. On the Inlay page CheckMaterialEnough then
    /// keeps the button disabled because no jewel is chosen.
    /// </summary>
    void OnClickJewelBg(CUITexture source = null)
    {
        m_selectJewel = null;
        tex_jewel.texture = null;
        CheckMaterialEnough();
    }

    /// <summary>
    /// Does nothing without a selected item, and on the Inlay page also without a jewel. It does
    /// not re-check gold or materials itself and relies on CheckMaterialEnough having enabled the
    /// button. The item stays selected afterwards, but the button is greyed so a repeat click needs
    /// a fresh check.
    /// </summary>
    void OnClickHole(CButton button = null)
    {
        if (m_selectItem != null)
        {
            if (m_currPageType == eHolePageType.Hole)
            {
                // The price is read before HasHole changes, so it matches the price shown. Gold is
                // removed by passing the negated price, and one unit of the same material id that
                // CheckMaterialEnough lists and counts is consumed.
                int price = SingletonObject<ItemManager>.GetInst().GetHolePrice(m_selectItem);
                SingletonObject<AvatarDataManager>.GetInst().AddGold(-price, true);
                SingletonObject<ItemManager>.GetInst().CostItem(44000031, 1);

                //装备添加孔
                m_selectItem.HasHole = 1;
                // The holder redraws from the updated item, and the particle effect plays on it.
                m_holeComponent.SetItem(m_selectItem);
                m_holeComponent.CreateParticle();
                btn_hole.Enabled = false;
                btn_hole.SetGrayscale(true);

                // Refreshes the bag entry for the drilled item.
                m_holeBagPanel.SetItem(m_selectItem);
                m_materialComponent.ClearItem();
                m_materialList.Clear();

                spr_price.SetActive(false);
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);

                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500017), Color.green);
            }
            else if (m_currPageType == eHolePageType.Inlay)
            {
                if (m_selectJewel != null)
                {
                    // The price is read before JewelID is written. The jewel id is cached because
                    // m_selectJewel is set to null further down.
                    int price = SingletonObject<ItemManager>.GetInst().GetInlayPrice(m_selectItem);
                    int jewelID = m_selectJewel.ItemID;

                    SingletonObject<AvatarDataManager>.GetInst().AddGold(-price, true);
                    SingletonObject<ItemManager>.GetInst().CostItem(jewelID, 1);

                    //装备镶嵌宝石
                    m_selectItem.JewelID = jewelID;
                    m_holeComponent.SetItem(m_selectItem);
                    m_holeComponent.CreateParticle();
                    btn_hole.Enabled = false;
                    btn_hole.SetGrayscale(true);

                    // The bag entries for both the spent jewel and the modified equipment are
                    // refreshed.
                    m_holeBagPanel.SetItem(m_selectJewel);
                    m_holeBagPanel.SetItem(m_selectItem);
                    m_materialComponent.ClearItem();
                    m_materialList.Clear();

                    spr_price.SetActive(false);
                    tex_jewel.texture = null;
                    m_selectJewel = null;
                    SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);

                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500018), Color.green);
                }
            }
            else if (m_currPageType == eHolePageType.Remove)
            {
                // The price is computed while JewelID is still set. The jewel is re-added to the
                // inventory from that id before the id is zeroed.
                int price = SingletonObject<ItemManager>.GetInst().GetRemovePrice(m_selectItem);
                SingletonObject<AvatarDataManager>.GetInst().AddGold(-price, true);
                //卸下的宝石转成物品
                ItemData jewelItem = SingletonObject<ItemManager>.GetInst().AddItem(m_selectItem.JewelID, 1);

                //装备清除宝石ID
                m_selectItem.JewelID = 0;
                m_holeComponent.SetItem(m_selectItem);
                m_holeComponent.CreateParticle();
                btn_hole.Enabled = false;
                btn_hole.SetGrayscale(true);

                m_holeBagPanel.SetItem(m_selectItem);
                // The ItemData returned by AddItem is passed to the bag so the returned jewel
                // appears in it.
                m_holeBagPanel.SetItem(jewelItem);
                m_materialComponent.ClearItem();
                m_materialList.Clear();

                spr_price.SetActive(false);
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);

                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500019), Color.green);
            }
        }
    }

    /// <summary>
    /// Runs on open. It applies the blur, refreshes the bag and forces the Hole tab. m_currPageType
    /// is also set directly, so it is Hole even if setting IsChecked raises no state callback.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        OpenEffect();
        if (m_holeBagPanel != null)
        {
            m_holeBagPanel.UpdatePanel();
        }

        m_currPageType = eHolePageType.Hole;
        checkbox_hole.IsChecked = true;

        // With optionCanBeNone false, the underlying toggles cannot all be turned off while the
        // panel is open; Close sets it back to true.
        checkbox_hole.MyCheckBox.optionCanBeNone = false;
        checkbox_inlay.MyCheckBox.optionCanBeNone = false;
        checkbox_remove.MyCheckBox.optionCanBeNone = false;
    }

    /// <summary>
    /// Adds a fast-blur image effect to the orthographic UI camera. It is skipped when no camera is
    /// returned.
    /// </summary>
    public override void OpenEffect()
    {
        Camera mainCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != mainCamera)
        {
            ImageEffectParamFastBlur paramBlur = new ImageEffectParamFastBlur(mainCamera);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(paramBlur, 8);
        }
    }

    /// <summary>
    /// The active and inactive variants of each tab label receive the same text id, so a tab reads
    /// the same whether or not it is checked.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)materialneed", 3500010);
        Common.SetStaticLabel(panel, "(Label)tip", 3500011);
        Common.SetStaticLabel(panel, "(Label)activatehole", 3500012);
        Common.SetStaticLabel(panel, "(Label)deactivatechinese", 3500012);
        Common.SetStaticLabel(panel, "(Label)activateinlay",  3500013);
        Common.SetStaticLabel(panel, "(Label)deactivateinlay", 3500013);
        Common.SetStaticLabel(panel, "(Label)activateremove", 3500014);
        Common.SetStaticLabel(panel, "(Label)deactivateremove", 3500014);
    }

    /// <summary>
    /// Calls the base close, then drops both selections, empties every component and the material
    /// list, and removes the blur.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        m_selectItem = null;
        m_selectJewel = null; 
        if (m_holeBagPanel != null)
        {
            m_holeBagPanel.Close();
        }
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        if (m_holeParentComponent != null)
        {
            m_holeParentComponent.ClearItem();
        }
        if (m_inlayParentComponent != null)
        {
            m_inlayParentComponent.ClearItem();
        }
        if (m_removeParentComponent != null)
        {
            m_removeParentComponent.ClearItem();
        }

        m_materialList.Clear();

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null);

        // Allowing none again before unchecking the boxes is what lets all three end up off, so
        // the next UpdatePanel starts from an unchecked state.
        checkbox_hole.MyCheckBox.optionCanBeNone = true;
        checkbox_inlay.MyCheckBox.optionCanBeNone = true;
        checkbox_remove.MyCheckBox.optionCanBeNone = true;

        checkbox_hole.IsChecked = false;
        checkbox_inlay.IsChecked = false;
        checkbox_remove.IsChecked = false;
    }

    /// <summary>
    /// Null data is ignored. Each page rejects items it cannot act on with a red tip and keeps the
    /// previous selection: Hole rejects HasHole 1, Inlay needs HasHole 1 with JewelID 0, and Remove
    /// needs a nonzero JewelID. For example, on Inlay an item with HasHole 1 and JewelID 5 shows
    /// text 3500021 and returns.
    /// </summary>
    public void SetSelectItem(ItemData data)
    {
        if (data != null)
        {
            if (m_currPageType == eHolePageType.Hole)
            {
                if (data.HasHole == 1)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500015), Color.red);
                    return;
                }
            }
            else if (m_currPageType == eHolePageType.Inlay)
            {
                if (data.HasHole == 0)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500020), Color.red);
                    return;
                }
                if (data.JewelID != 0)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500021), Color.red);
                    return;
                }
            }
            else if (m_currPageType == eHolePageType.Remove)
            {
                if (data.JewelID == 0)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500016), Color.red);
                    return;
                }
            }

            // Items with no equipment entry are dropped silently. Equip types 7 and 8 are refused
            // with a tip on every page.
            EquipContent temp = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (temp == null)
            {
                return;
            }

            if (temp.EquipType == 7 || temp.EquipType == 8)
            {
                Common.ShowTip(3500055, Color.red);
                return;
            }

            m_selectItem = data;
            if (m_holeComponent != null)
            {
                m_holeComponent.SetItem(data);
            }
            CheckMaterialEnough();
        }
    }

    /// <summary>
    /// data must be non-null, because its ItemID is read at the end to load the icon. If the
    /// selected item already holds a jewel, it is deselected first, so an item that cannot be
    /// inlaid is not kept alongside a jewel.
    /// </summary>
    public void SetSelectJewel(ItemData data)
    {
        m_selectJewel = data;

        if (m_selectItem != null)
        {
            if (m_selectItem.JewelID != 0)
            {
                if (m_holeComponent != null)
                {
                    m_holeComponent.SetItem(null);
                }
                spr_price.ElementObj.SetActive(false);
                m_materialComponent.ClearItem();
                m_selectItem = null;
            }
        }

        CheckMaterialEnough();

        ItemContent temp = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (temp != null)
        {
            UITool.LoadIconTexture(tex_jewel, temp.m_icon, eResType.ItemOrEquip);
        }
    }

    /// <summary>
    /// Rebuilds the price display and the button state. The button is enabled only when the gold
    /// covers the price and the page requirement is met. For example, on the Hole page with price
    /// 500, gold 300 and two drilling materials, the label becomes red 500, hasMoney stays false
    /// and the button is greyed. A price equal to the gold counts as affordable.
    /// </summary>
    public void CheckMaterialEnough()
    {
        if (m_selectItem == null)
        {
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            return;
        }
        int price = 0;
        m_materialList.Clear();
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        // The price sprite is shown whenever an item is selected, even on pages that list no
        // material.
        spr_price.ElementObj.SetActive(true);
        bool temp = false;
        bool hasMoney = false;
        switch (m_currPageType)
        {
            case eHolePageType.Hole:
                // Only the Hole page lists a material: one unit of the drilling item, laid out
                // immediately with RepositionNow. Its requirement is met by owning at least one of
                // that item.
                RemakeMaterial material = new RemakeMaterial(m_materialComponent, 44000031, 1);
                m_materialList.Add(material);
                m_materialComponent.RepositionNow();
                 
                price = SingletonObject<ItemManager>.GetInst().GetHolePrice(m_selectItem);
                int drillNum = SingletonObject<ItemManager>.GetInst().GetItemNum(44000031);
                if (drillNum > 0)
                {
                    temp = true;
                }
                break;
            // Inlay requires a chosen jewel, while Remove only needs gold.
            case eHolePageType.Inlay:
                price = SingletonObject<ItemManager>.GetInst().GetInlayPrice(m_selectItem);
                if (m_selectJewel != null)
                {
                    temp = true;
                }
                break;
            case eHolePageType.Remove:
                price = SingletonObject<ItemManager>.GetInst().GetRemovePrice(m_selectItem);
                temp = true;
                break;
            default: break;
        }

        if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
        {
            // The NGUI colour tag renders the unaffordable price in red.
            lab_price.Text = "[ff2222]" + price + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
            hasMoney = true;
        }

        if (hasMoney && temp)
        {
            btn_hole.Enabled = true;
            btn_hole.SetGrayscale(false);
        }
        else
        {
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
        }
    }
}

/// <summary>
/// Bag that lists only jewel-sorted items. Double-click does nothing, and a single selection is
/// forwarded to JewelMediator.
/// </summary>
public class JewelBagPanel : BaseBag
{
    public JewelBagPanel() : base()
    {
    }

    public override void DoubleClick()
    {
    }

    public override void SelectItem()
    {
        base.SelectItem();
        // Forwards only when an element is selected and it carries item data, so an empty slot is
        // ignored.
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            SingletonObject<JewelMediator>.GetInst().SelectJewel(m_selectItemElement.packItemInfo);
        }
    }

    protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(sort);
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();

        // The jewel list is reloaded after the base refresh on each update.
        List<ItemData> allEquips = GetShowItemList(eBagSort.Jewel);
        InitItem(allEquips);
    }
}

#region 宝石配方
/// <summary>
/// Adds one recipe instance to a dynamic component and shows the recipe's three jewels with quality
/// frames and a description. Holding a jewel icon shows its item tip.
/// </summary>
public class JewelPeifangComponent
{
    CUITexture[] tex_jewels = null;
    CSprite[] spr_qualitys = null;
    CUITexture[] tex_qualityBgs = null;
    CLabel lab_describe = null;

    JewelContent m_jewelContent = null;

    CPanel m_panel = null;

    public JewelPeifangComponent(CDynamicComponent parent, UIScrollView scrollview)
    {
        m_panel = parent.AddItem("component_peifang");

        //宝石
        tex_jewels = new CUITexture[3];
        spr_qualitys = new CSprite[3];
        tex_qualityBgs = new CUITexture[3];
        // The element names are 1-based (jewel1 to jewel3) while the arrays are 0-based. A
        // drag-scroll component is added only when none exists, so dragging on an icon still
        // scrolls the given view; an existing one keeps its own scrollView.
        for (int i = 0; i < 3; i++)
        {
            tex_jewels[i] = m_panel.GetElementBase("(Texture)jewel" + (i+1)) as CUITexture;
            tex_jewels[i].SetDurationPressDelegate(OnPressJewel);
            tex_jewels[i].IntervalTime = 10000;
            tex_jewels[i].PressTime = 0.2f;
            UIDragScrollView dragScrollView = tex_jewels[i].ElementObj.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = tex_jewels[i].ElementObj.AddComponent<UIDragScrollView>();
                dragScrollView.scrollView = scrollview;
            }
            spr_qualitys[i] = m_panel.GetElementBase("(Sprite)quality" + (i+1)) as CSprite;
            tex_qualityBgs[i] = m_panel.GetElementBase("(Texture)qualitybg" + (i + 1)) as CUITexture;
        }
        lab_describe = m_panel.GetElementBase("(Label)describe") as CLabel;
    }

    /// <summary>
    /// An unknown recipe id leaves every widget unchanged. Each jewel id is stored as a string
    /// Index so OnPressJewel can parse it back.
    /// </summary>
    public void SetJewelInfo(int jewelID)
    {
        m_jewelContent = HolderManager.m_JewelHolder.GetStaticInfo(jewelID);
        if (m_jewelContent != null)
        {
            tex_jewels[0].Index = m_jewelContent.jewel1.ToString();
            tex_jewels[1].Index = m_jewelContent.jewel2.ToString();
            tex_jewels[2].Index = m_jewelContent.jewel3.ToString();

            ItemContent item1 = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel1);
            if (item1 != null)
            {
                UITool.LoadIconTexture(tex_jewels[0], item1.m_icon, eResType.ItemOrEquip);
                // Quality is 1-based and indexes both DEFINE arrays, so quality 1 reads element 0.
                // A missing item entry leaves that slot's old icon while its Index still changes.
                spr_qualitys[0].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[item1.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[0], DEFINE.EQUIP_QULITY_ITEM_ICON[item1.Quality - 1], eResType.Public);
            }
            ItemContent item2 = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel2);
            if (item2 != null)
            {
                UITool.LoadIconTexture(tex_jewels[1], item2.m_icon, eResType.ItemOrEquip);
                spr_qualitys[1].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[item2.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[1], DEFINE.EQUIP_QULITY_ITEM_ICON[item2.Quality - 1], eResType.Public);
            }
            ItemContent item3 = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel3);
            if (item3 != null)
            {
                UITool.LoadIconTexture(tex_jewels[2], item3.m_icon, eResType.ItemOrEquip);
                spr_qualitys[2].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[item3.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[2], DEFINE.EQUIP_QULITY_ITEM_ICON[item3.Quality - 1], eResType.Public);
            }

            // Describe is cast to uint as the text id, and DesArg supplies the format arguments as
            // an array.
            lab_describe.Text = Common.GetTextS((uint)m_jewelContent.Describe, m_jewelContent.DesArg.ToArray());
        }
    }

    /// <summary>
    /// On press, a throwaway ItemData with count 1 is built from the stored id for the tip. On
    /// release, the tip and both side tips are closed.
    /// </summary>
    private void OnPressJewel(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            int jewelID = Convert.ToInt32(source.Index);
            ItemData data = new ItemData();
            data.ItemID = jewelID;
            data.Num = 1;
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(data);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    public Transform GetTransform()
    {
        return m_panel.ElementObj.transform;
    }

    /// <summary>
    /// Returns Vector3.zero when no panel was created.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (m_panel == null)
        {
            return Vector3.zero;
        }
        return m_panel.ElementObj.transform.localPosition;
    }
}
#endregion
