/*
 * Drives a three-mode equipment remake panel: Chongzhu, Fumo and Tilian, picked with toggles that
 * share one toggle group. An item reaches the panel through SetSelectItem. In Chongzhu and Fumo
 * modes the item goes into the single hole and gets one attribute row per attribute. In Tilian
 * mode it fills the first and then the second Tilian slot. Every selection runs
 * CheckMaterialEnough, which rebuilds the material rows and price for the current mode and ends in
 * CheckButtonState, the only place that enables the remake button. AddEvent must run before
 * UpdatePanel, which builds the hole components from the dynamic components looked up there.
 */
using UnityEngine;
using System.Collections.Generic;


public class EquipRemakeMediator : ResourceMediator
{
    /// <summary>
    /// Bag panel created in AddEvent, refreshed in UpdatePanel and after each Tilian attempt,
    /// closed in Close, and exposed through the BlackSmithPanel property.
    /// </summary>
    private BlackSmithBagPanel m_BlackSmithPanel;
    private CButton btn_back;
    
    /// <summary>
    /// The three mode toggles are registered in eToggleGroup.EquipRemake, and each handler acts
    /// only when its toggle turns on.
    /// </summary>
    private CCheckbox checkbox_chongzhu;
    private CCheckbox checkbox_fumo;
    private CCheckbox checkbox_tilian;

    /// <summary>
    /// Holds the attribute rows that SetSelectItem builds for Chongzhu (ChongzhuAttr) and Fumo
    /// (FumoAttr).
    /// </summary>
    private CDynamicComponent m_attrComponent;
    /// <summary>
    /// Material rows for Chongzhu and Fumo; Tilian uses m_tilianmaterialComponent instead.
    /// </summary>
    private CDynamicComponent m_materialComponent;
    private CDynamicComponent m_tilianmaterialComponent;
    private CDynamicComponent m_xilianComponent;
    private CDynamicComponent m_tilian1Component;
    private CDynamicComponent m_tilian2Component;
    /// <summary>
    /// Null until the first UpdatePanel, which is why every use is null-checked.
    /// </summary>
    private HoleComponent m_holeComponent;
    /// <summary>
    /// First Tilian slot; the second slot only accepts items that pass checks against the item held
    /// here.
    /// </summary>
    private HoleComponent m_tilianHole1;
    private HoleComponent m_tilianHole2;
    
    private CButton btn_remake;
    private CLabel lab_chongzhuTip;
    private CLabel lab_tilianTip;
    private CLabel lab_tilianOdds;

    /// <summary>
    /// Only Chongzhu and Fumo set this; Tilian keeps its items in the two slots and leaves it null.
    /// </summary>
    private ItemData m_selectItem;
    /// <summary>
    /// Set by SetectChongzhuAttr; in Chongzhu mode the button stays disabled while this is null.
    /// </summary>
    private ItemAttr m_selectAttr;

    private CSprite spr_price;
    private CLabel lab_price;

    /// <summary>
    /// Matches the Chongzhu toggle that UpdatePanel checks on open.
    /// </summary>
    private eEquipRemakeType m_remakeType = eEquipRemakeType.Chongzhu;

    //眆弽
    List<ChongzhuAttr> m_chongzhuAttrList = new List<ChongzhuAttr>();
	
    //勦眆
    List<FumoAttr> m_fumoAttrList = new List<FumoAttr>();

    //材料
    List<RemakeMaterial> m_materialList = new List<RemakeMaterial>();
    /// <summary>
    /// Scroll view on the parent of the attribute component, handed to each ChongzhuAttr row.
    /// </summary>
    private UIScrollView m_attrScrollView;
    /// <summary>
    /// Container for the Chongzhu/Fumo layout; each mode handler shows it or obj_tl, never both.
    /// </summary>
    private GameObject obj_cz_fm;
    private GameObject obj_tl;
    /// <summary>
    /// Not in the mode toggle group. It changes the odds from TilianOdds and whether
    /// CheckButtonState requires the Tilian material.
    /// </summary>
    private CCheckbox cb_useItem;
    /// <summary>
    /// Passes the panel resource name and the names of the components it instantiates to
    /// ResourceMediator.
    /// </summary>
    public EquipRemakeMediator() : base("panel_ui_xilian", true, true, false, new string[]{ "component_xilian_attr", "component_zengfu_attr", "component_xilian_material", "component_item", "component_holeitem" })
    {
	}

  

    /// <summary>
    /// Looks up every element by its typed name and wires the click and toggle handlers; the fields
    /// set here are used unguarded by Reset and CheckMaterialEnough.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        m_BlackSmithPanel = new BlackSmithBagPanel();
        m_BlackSmithPanel.Init(this, panel, false);

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_attrComponent = panel.GetElementBase("(DynamicComponent)attr_component") as CDynamicComponent;
        m_tilianmaterialComponent = panel.GetElementBase("(DynamicComponent)tilian_material_component") as CDynamicComponent;
        m_materialComponent = panel.GetElementBase("(DynamicComponent)material_component") as CDynamicComponent;
        m_xilianComponent = panel.GetElementBase("(DynamicComponent)xiliancomponent") as CDynamicComponent;
        m_tilian1Component = panel.GetElementBase("(DynamicComponent)tiliancomponent") as CDynamicComponent;
        m_tilian2Component = panel.GetElementBase("(DynamicComponent)tiliancomponent2") as CDynamicComponent;

        btn_remake = panel.GetElementBase("(Button)xilian") as CButton;
        btn_remake.SetClickDelegate(OnClickRemake);
        
        lab_chongzhuTip = panel.GetElementBase("(Label)fumotip") as CLabel;
        lab_tilianTip = panel.GetElementBase("(Label)tilliantip") as CLabel;
        lab_tilianOdds = panel.GetElementBase("(Label)tillianodds") as CLabel;

        spr_price = panel.GetElementBase("(Sprite)price") as CSprite;
        lab_price = panel.GetElementBase("(Label)price") as CLabel;

        checkbox_chongzhu = panel.GetElementBase("(Toggle)fumo") as CCheckbox;
        checkbox_chongzhu.SetStateChange(OnChongzhuStateChange, eToggleGroup.EquipRemake);
        checkbox_fumo = panel.GetElementBase("(Toggle)zengfu") as CCheckbox;
        checkbox_fumo.SetStateChange(OnFumoStateChange, eToggleGroup.EquipRemake);
        checkbox_tilian = panel.GetElementBase("(Toggle)tilian") as CCheckbox;
        checkbox_tilian.SetStateChange(OnTilianStateChange, eToggleGroup.EquipRemake);

        // Taken from the attribute component's parent transform; it is null if that parent has no
        // UIScrollView.
        m_attrScrollView = m_attrComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        obj_cz_fm = panel.FindChild("center/left/chongzhu_fumo");
        obj_tl = panel.FindChild("center/left/tilian");

        cb_useItem = panel.GetElementBase("(Toggle)useitem") as CCheckbox;
        cb_useItem.SetStateChange(OnUseItemChange, eToggleGroup.None);
	}
    /// <summary>
    /// When the toggle is turned on while the inventory holds no 49000116, it unchecks the toggle
    /// and shows a red tip. Otherwise the odds label is recomputed, both when turning on and when
    /// turning off.
    /// </summary>
    private void OnUseItemChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(49000116) <= 0)
            {
                cb_useItem.IsChecked = false;
                Common.ShowTip(3800030, Color.red);
            }
            else
            {
                UpdateTilianOdds();
            }
        }
        else
        {
            UpdateTilianOdds();
        }
    }
	/// <summary>
	/// Each mode handler saves the current item before Reset nulls it and then reapplies it under
	/// the new mode. Example: an item selected in Chongzhu, then switching to Fumo: the item is
	/// saved, Reset clears everything, and SetSelectItem rebuilds Fumo rows for the same item.
	/// </summary>
	private void OnChongzhuStateChange(CCheckbox checkbox, bool state)
	{
        if (state)
        {
            m_remakeType = eEquipRemakeType.Chongzhu;
            ItemData selectItem = m_selectItem;

            Reset();
            btn_remake.Text = Common.GetText(3500048);
            if (selectItem != null)
            {
                SetSelectItem(selectItem);
            }
            // Only Chongzhu shows this tip; OnFumoStateChange clears it.
            lab_chongzhuTip.Text = Common.GetText(3500050);
            obj_cz_fm.SetActive(true);
            obj_tl.SetActive(false);
        }
	}

    private void OnFumoStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_remakeType = eEquipRemakeType.Fumo;
            ItemData selectItem = m_selectItem;

            Reset();
            btn_remake.Text = Common.GetText(3500049);
            if (selectItem != null)
            {
                SetSelectItem(selectItem);
            }
            lab_chongzhuTip.Text = string.Empty;
            obj_cz_fm.SetActive(true);
            obj_tl.SetActive(false);
        }
    }
    /// <summary>
    /// Switching into Tilian with a carried item runs SetSelectItem in Tilian mode, so the item
    /// lands in the first slot only if it qualifies there.
    /// </summary>
    private void OnTilianStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_remakeType = eEquipRemakeType.Tilian;
            ItemData selectItem = m_selectItem;
            Reset();
            btn_remake.Text = Common.GetText(3500059);
            if (selectItem != null)
            {
                SetSelectItem(selectItem);
            }
            lab_tilianTip.Text = Common.GetText(3500058);
            // Reset hid the odds label and toggle. They reappear only through CheckMaterialEnough,
            // which runs here only if an item was carried over.
            UpdateTilianOdds();
            obj_cz_fm.SetActive(false);
            obj_tl.SetActive(true);
        }
    }
    /// <summary>
    /// Asks ItemManager for a whole percentage given the use-item toggle and formats it with a
    /// percent sign; a value of 35 shows as "35%".
    /// </summary>
    private void UpdateTilianOdds()
    {
        int v = SingletonObject<ItemManager>.GetInst().TilianOdds(cb_useItem.IsChecked);
        lab_tilianOdds.Text = Common.GetTextS(3500069, v + "%");
    }
    /// <summary>
    /// Clears both selection fields, all three hole items, every row and material list, the price,
    /// the odds label and the use-item toggle. It then recomputes the button, which in each mode
    /// finds no item, attribute or slot and disables it.
    /// </summary>
    public void Reset()
    {
        m_selectItem = null;
        m_selectAttr = null;

        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }
        if (m_tilianHole1 != null)
        {
            m_tilianHole1.SetItem(null);
        }
        if (m_tilianHole2 != null)
        {
            m_tilianHole2.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);

        m_attrComponent.ClearItem();
        m_tilianmaterialComponent.ClearItem();
        m_materialComponent.ClearItem();

        m_materialList.Clear();
        m_fumoAttrList.Clear();
        m_chongzhuAttrList.Clear();
       
        CheckButtonState();

        lab_tilianOdds.Text = string.Empty;
        cb_useItem.SetActive(false);
        lab_tilianOdds.SetActive(false);
    }
    /// <summary>
    /// Back closes this panel and opens EquipStrengthMediator.
    /// </summary>
    private void OnClickBack(CButton button = null)
    {
        Close(null);
        SingletonObject<EquipStrengthMediator>.GetInst().Open(null);
    }

    /// <summary>
    /// Clicking the filled hole drops the Chongzhu/Fumo selection; with both selection fields null,
    /// CheckButtonState disables the button in those modes.
    /// </summary>
    private void OnClickItem(CUITexture source = null)
    {
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);

        m_attrComponent.ClearItem();
        m_materialComponent.ClearItem();

        m_selectItem = null;
        m_selectAttr = null;
        
        CheckButtonState();
    }

    /// <summary>
    /// Emptying the first slot also empties the second, since the second was only accepted against
    /// the first. The price, odds and use-item toggle are hidden and the Tilian material rows
    /// removed.
    /// </summary>
    private void OnClickTilian1(CUITexture source = null)
    {
        if (m_tilianHole1 != null)
        {
            m_tilianHole1.SetItem(null);
        }
        if (m_tilianHole2 != null)
        {
            m_tilianHole2.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);
        lab_tilianOdds.SetActive(false);
        cb_useItem.SetActive(false);
        m_tilianmaterialComponent.ClearItem();
        CheckButtonState();
    }

    /// <summary>
    /// Empties only the second slot; the first slot, material row and price stay.
    /// </summary>
    private void OnClickTilian2(CUITexture source = null)
    {
        if (m_tilianHole2 != null)
        {
            m_tilianHole2.SetItem(null);
        }
        CheckButtonState();
    }
    /// <summary>
    /// Sends the remake request for the current mode to ItemManager. Materials and price are
    /// refreshed only on the outcomes handled below.
    /// </summary>
    private void OnClickRemake(CButton button = null)
    {
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            if (m_selectItem == null)
            {
                return;
            }
            // ChongzhuItem returns a bool; only true triggers a material and price refresh.
            if(SingletonObject<ItemManager>.GetInst().ChongzhuItem(m_selectItem, m_selectAttr))
            {
                CheckMaterialEnough();
            }

        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            if (m_selectItem == null)
            {
                return;
            }
            // Return codes: 0 refreshes materials, -1 and -5 show different red HUD tips, and any
            // other value does nothing.
            int v = SingletonObject<ItemManager>.GetInst().FumoEquip(m_selectItem);
            if (v == 0)
            {
                CheckMaterialEnough();
            }
            else if(v== -1)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500051), Color.red);
            }
            else if (v == -5)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500052), Color.red);
            }
        }
        else if (m_remakeType == eEquipRemakeType.Tilian)
        {
            // Passes both slot items and the toggle. Code 0 plays the success feedback, -4 shows a
            // red tip, and both empty the second slot and refresh the bag while keeping the first
            // slot filled.
            int v = SingletonObject<ItemManager>.GetInst().TilianEquip(m_tilianHole1.itemData, m_tilianHole2.itemData, cb_useItem.IsChecked);
            if (v == 0)
            {
                CheckMaterialEnough();
                m_tilianHole2.SetItem(null);
                m_tilianHole2.CreateTilianParticle();
                SingletonObject<CMusicManager>.GetInst().CreateUISound(2954);
                m_BlackSmithPanel.UpdatePanel();
                Common.ShowTip(3500067, Color.green);
            }
            else if(v==-4)
            {
                CheckMaterialEnough();
                m_tilianHole2.SetItem(null);
                m_BlackSmithPanel.UpdatePanel();
                Common.ShowTip(3500068, Color.red);
            }
        }
    }
    /// <summary>
    /// Public callback. It uses the Fuwen EquipAttrAdd rate to update the row whose attribute
    /// gameDataStr matches, with particle and sound, and disables every other row. If no row
    /// matches, all rows end up disabled.
    /// </summary>
    public void ChongzhuSuccess(ItemAttr attr)
    {
        int fumoAddRate = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);
        foreach (ChongzhuAttr c in m_chongzhuAttrList)
        {
            if (c.Attr.gameDataStr.Equals(attr.gameDataStr))
            {
                c.SetAttr(m_selectItem, attr, fumoAddRate);
                c.CreateParticle();
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
            }
            else
            {
                c.SetCheckEnable(false);
            }
        }
    }

    /// <summary>
    /// Refreshes row i with attribute i of the selected item. This relies on SetSelectItem having
    /// built the rows in GetItemAttr index order, and it needs m_selectItem set whenever rows
    /// exist.
    /// </summary>
    public void FumoSuccess()
    {
        for (int i = 0, icount = m_fumoAttrList.Count; i < icount; ++i)
        {
            m_fumoAttrList[i].SetAttr(m_selectItem, m_selectItem.GetItemAttr(i));
            m_fumoAttrList[i].CreateParticle();
        }

        SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
    }
	/// <summary>
	/// On every open it applies the blur, checks the Chongzhu toggle and forbids an empty selection
	/// for the Chongzhu and Fumo toggles. It then rebuilds all three hole components. These are
	/// created after the toggle is set, so Reset must tolerate them being null on the first open.
	/// </summary>
	protected override void UpdatePanel()
	{
        base.UpdatePanel();
        OpenEffect();
        checkbox_chongzhu.IsChecked = true;
        checkbox_chongzhu.MyCheckBox.optionCanBeNone = false;
        checkbox_fumo.MyCheckBox.optionCanBeNone = false;

        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.UpdatePanel();
        }
        m_xilianComponent.ClearItem();
        // A fresh HoleComponent is built on each open, after clearing the dynamic component, with
        // the click handler that empties that hole; the first Tilian slot uses scale 1.2, the
        // others 1.
        m_holeComponent = new HoleComponent(m_xilianComponent, OnClickItem, 1f);
        m_holeComponent.SetItem(null);
        
        m_tilian1Component.ClearItem();
        m_tilianHole1 = new HoleComponent(m_tilian1Component, OnClickTilian1, 1.2f);
        m_tilianHole1.SetItem(null);
        m_tilian2Component.ClearItem();
        m_tilianHole2 = new HoleComponent(m_tilian2Component, OnClickTilian2, 1f);
        m_tilianHole2.SetItem(null);
    }

    /// <summary>
    /// Adds a fast-blur image effect on the orthographic UI camera when one exists; Close removes
    /// it with CloseEffect(FastBlur).
    /// </summary>
    public override void OpenEffect()
    {
        Camera c = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != c)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(c, 1, 3f, 0.25f,
                false, 0f, null, null), eImageEffectPriority.Fade);
        }
    }

    /// <summary>
    /// Each mode's activate and deactivate labels use the same text id as the remake button in that
    /// mode; Chongzhu uses 3500048 for both.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.ResetLabelLanguage();
        }
        Common.SetStaticLabel(panel, "(Label)materialneed", 3500010);
        Common.SetStaticLabel(panel, "(Label)activatefumo", 3500048);
        Common.SetStaticLabel(panel, "(Label)deactivatefumo", 3500048);
        Common.SetStaticLabel(panel, "(Label)activaterezengfu", 3500049);
        Common.SetStaticLabel(panel, "(Label)deactivaterezengfu", 3500049);
        Common.SetStaticLabel(panel, "(Label)activatetilian", 3500059);
        Common.SetStaticLabel(panel, "(Label)deactivatetilian", 3500059);
    }
    /// <summary>
    /// Clears the selection, unchecks all three mode toggles, closes the bag panel, empties the
    /// attribute and material components, and removes the blur.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);

        m_selectAttr = null;
        m_selectItem = null;
        // Set back to true before the unchecks below, reversing what UpdatePanel set for the
        // group.
        checkbox_chongzhu.MyCheckBox.optionCanBeNone = true;
        checkbox_fumo.MyCheckBox.optionCanBeNone = true;
        checkbox_tilian.MyCheckBox.optionCanBeNone = true;
        checkbox_chongzhu.IsChecked = false;
        checkbox_fumo.IsChecked = false;
        checkbox_tilian.IsChecked = false;
        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.Close();
        }
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        if(m_tilianmaterialComponent!=null)
        {
            m_tilianmaterialComponent.ClearItem();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
    }
    /// <summary>
    /// Public entry for choosing an item. Null data, or an item with no static equip info, returns
    /// at once without refreshing materials. Holder1 and Holder2 types are rejected with a tip in
    /// every mode.
    /// </summary>
    public void SetSelectItem(ItemData data)
    {
        if (data == null)
        {
            return;
        }
        EquipContent c = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (c == null)
        {
            return;
        }
        if (c.EquipType == (int)EquipType.Holder1)
        {
            Common.ShowTip(3500053, Color.red);
            return;
        }
        else if (c.EquipType == (int)EquipType.Holder2)
        {
            Common.ShowTip(3500053, Color.red);
            return;
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            m_selectItem = data;
            if (m_holeComponent != null)
            {
                m_holeComponent.SetItem(data);
            }
            // Rows are rebuilt from scratch and the chosen attribute dropped, so picking a new
            // item always requires choosing an attribute again.
            m_chongzhuAttrList.Clear();
            m_fumoAttrList.Clear();
            m_selectAttr = null;
            if (m_attrComponent != null)
            {
                m_attrComponent.ClearItem();
            }
            int fumoAddRate = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);
            for (int i = 0, icount = (int)data.ItemAttrCount; i < icount; ++i)
            {
                ItemAttr attr = data.GetItemAttr(i);

                ChongzhuAttr chongzhu = new ChongzhuAttr(m_attrComponent,m_attrScrollView);
                chongzhu.SetAttr(data, attr, fumoAddRate);
                m_chongzhuAttrList.Add(chongzhu);
                // Check rule: any Fumo count of 1 or more disables every row; an empty ChongzhuStr
                // enables every row; otherwise only the attribute matching ChongzhuStr is enabled.
                // Example: ChongzhuStr "A" with attributes "A" and "B" enables only the first row.
                if (m_selectItem.FumoNum >= 1)
                {
                    chongzhu.SetCheckEnable(false);
                }
                else if (string.IsNullOrEmpty(data.ChongzhuStr))
                {
                    chongzhu.SetCheckEnable(true);
                }
                else if (data.ChongzhuStr.Equals(attr.gameDataStr))
                {
                    chongzhu.SetCheckEnable(true);
                }
                else
                {
                    chongzhu.SetCheckEnable(false);
                }
            }
            m_attrComponent.RepositionNow(true);
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            m_selectItem = data;
            if (m_holeComponent != null)
            {
                m_holeComponent.SetItem(data);
            }
            m_chongzhuAttrList.Clear();
            m_fumoAttrList.Clear();
            m_selectAttr = null;
            if (m_attrComponent != null)
            {
                m_attrComponent.ClearItem();
            }
            // ELF equipment is still selected and priced, but it gets no Fumo rows.
            if((EquipType)c.EquipType != EquipType.ELF)
            {
                for (int i = 0, icount = (int)data.ItemAttrCount; i < icount; ++i)
                {
                    ItemAttr attr = data.GetItemAttr(i);
                    FumoAttr fumo = new FumoAttr(m_attrComponent);
                    fumo.SetAttr(data, attr);
                    m_fumoAttrList.Add(fumo);
                }
                m_attrComponent.RepositionNow(true);
            }
        }
        else if (m_remakeType == eEquipRemakeType.Tilian)
        {
            // An empty first slot accepts only IDs whose integer quotient by 10000000 is 3 and
            // whose TilianLv is not 0. For example, 30001234 / 10000000 = 3. Other IDs are ignored
            // without a tip.
            if (m_tilianHole1.itemData == null)
            {
                if (data != null && data.ItemID / 10000000 == 3)
                {		
                    EquipContent info = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
                    if (info != null)
                    {
                        if (info.TilianLv == 0)
                        {
                            Common.ShowTip(3500075, Color.red);
                        }
                        else
                        {
                            m_tilianHole1.SetItem(data);
                        }
                    }
                }
            }
            else if (data.Quality != m_tilianHole1.itemData.Quality)
            {
                Common.ShowTip(3500060, Color.red);
            }
            else if (data.ItemID == m_tilianHole1.itemData.ItemID)
            {
                Common.ShowTip(3500063, Color.red);
            }
            else if (data.ExtraSkill2 == 0)
            {
                Common.ShowTip(3500064, Color.red);
            }
            else if (data.IsLocked == 1)
            {
                Common.ShowTip(3500065, Color.red);
            }
            else if (data.JewelID != 0)
            {
                Common.ShowTip(3500066, Color.red);
            }
            else
            {
                EquipContent info1 = HolderManager.m_EquipHolder.GetStaticInfo(m_tilianHole1.itemData.ItemID);
                EquipContent info2 = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
                if (info1 != null && info2 != null)
                {
                    if (info1.EquipType != info2.EquipType)
                    {
                        Common.ShowTip(3500062, Color.red);
                    }
                    else if (info2.TilianLv != -1 && info1.TilianLv != -1 && info2.TilianLv > info1.TilianLv)
                    {
                        Common.ShowTip(3500076, Color.red);
                    }
                    else
                    {
                        m_tilianHole2.SetItem(data);
                    }
                }
            }
        }
        // Runs even after a rejected Tilian candidate, so the Tilian material row, price and odds
        // still appear.
        CheckMaterialEnough();
    }
    /// <summary>
    /// Clears and rebuilds the material list for the current mode, shows the price, and ends in
    /// CheckButtonState. Chongzhu and Fumo return early without an item, which leaves the button
    /// state as it was.
    /// </summary>
    public void CheckMaterialEnough()
    {
        m_materialList.Clear();
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        if (m_tilianmaterialComponent != null)
        {
            m_tilianmaterialComponent.ClearItem();
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            if (m_selectItem == null)
            {
                return;
            }
            XilianContent xilian = SingletonObject<ItemManager>.GetInst().GetXilianContent(m_selectItem);
            if (xilian != null)
            {
                foreach (BaseIntContent baseI in xilian.NeedItem)
                {
                    // Each NeedItem entry passes its first two values to RemakeMaterial, one row
                    // per entry.
                    RemakeMaterial remake = new RemakeMaterial(m_materialComponent, baseI.list[0], baseI.list[1]);
                    m_materialList.Add(remake);
                }
                m_materialComponent.RepositionNow(true);
            }
            spr_price.ElementObj.SetActive(true);
            int price = SingletonObject<ItemManager>.GetInst().GetChongzhuPrice(m_selectItem);
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                // A price above the player's gold is wrapped in a red color tag; a price of 500
                // with 300 gold shows "[ff2222]500[-]".
                lab_price.Text = "[ff2222]"+price.ToString()+ "[-]";
            }
            else
            {
                lab_price.Text = price.ToString();
            }
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            if (m_selectItem == null)
            {
                return;
            }
            // A material id of 0 adds no row, so the material list cannot block the Fumo button.
            int id = SingletonObject<ItemManager>.GetInst().GetFumoMaterial(m_selectItem.ItemID);
            if (id != 0)
            {
                RemakeMaterial remake = new RemakeMaterial(m_materialComponent, id, 1);
                m_materialList.Add(remake);
                m_materialComponent.RepositionNow(true);
            }
            spr_price.ElementObj.SetActive(true);
            int price = SingletonObject<ItemManager>.GetInst().GetFumoPrice();
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
            }
            else
            {
                lab_price.Text = price.ToString();
            }
        }
        else if (m_remakeType == eEquipRemakeType.Tilian)
        {
            // Tilian always lists one 49000116, whether or not the slots are filled;
            // CheckButtonState checks it only when the use-item toggle is on.
            RemakeMaterial remake = new RemakeMaterial(m_tilianmaterialComponent, 49000116, 1);
            m_materialList.Add(remake);
            m_tilianmaterialComponent.RepositionNow(true);

            cb_useItem.SetActive(true);
            lab_tilianOdds.SetActive(true);
            spr_price.ElementObj.SetActive(true);
            int price = SingletonObject<ItemManager>.GetInst().GetTilianPrice();
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
            }
            else
            {
                lab_price.Text = price.ToString();
            }
        }
        CheckButtonState();
    }

    /// <summary>
    /// Records the attribute chosen for Chongzhu and recomputes the button; the name is kept as
    /// written.
    /// </summary>
    public void SetectChongzhuAttr(ItemAttr attr)
    {
        m_selectAttr = attr;
        CheckButtonState();
    }

    /// <summary>
    /// Enables the remake button and removes its grayscale only when every check for the current
    /// mode passes; any failure disables and grays it. A price equal to the player's gold passes,
    /// since only a price greater than gold fails.
    /// </summary>
    private void CheckButtonState()
    {
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            if (m_selectAttr != null)
            {
                bool isenough = true;
                int price = SingletonObject<ItemManager>.GetInst().GetChongzhuPrice(m_selectItem);
                if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
                {
                    isenough = false;
                }
                if (isenough)
                {
                    foreach (RemakeMaterial r in m_materialList)
                    {
                        if (!r.IsEnough())
                        {
                            isenough = false;
                            break;
                        }
                    }
                }
                
                if (isenough)
                {
                    btn_remake.Enabled = true;
                    btn_remake.SetGrayscale(false);
                }
                else
                {
                    btn_remake.Enabled = false;
                    btn_remake.SetGrayscale(true);
                }
            }
            else
            {
                btn_remake.Enabled = false;
                btn_remake.SetGrayscale(true);
            }      
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            if(m_selectItem!=null)
            {
                bool isenough = true;
                int price = SingletonObject<ItemManager>.GetInst().GetFumoPrice();
                if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
                {
                    isenough = false;
                }
                if (isenough)
                {
                    foreach (RemakeMaterial r in m_materialList)
                    {
                        if (!r.IsEnough())
                        {
                            isenough = false;
                            break;
                        }
                    }
                }
                if (isenough)
                {
                    btn_remake.Enabled = true;
                    btn_remake.SetGrayscale(false);
                }
                else
                {
                    btn_remake.Enabled = false;
                    btn_remake.SetGrayscale(true);
                }

            }
            else
            {
                btn_remake.Enabled = false;
                btn_remake.SetGrayscale(true);
            }
        }
        else if (m_remakeType == eEquipRemakeType.Tilian)
        {
           

            bool isenough = true;
            int price = SingletonObject<ItemManager>.GetInst().GetTilianPrice();
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                isenough = false;
            }
           
            // The material is required only when the use-item toggle is on.
            if (isenough && cb_useItem.IsChecked)
            {
                foreach (RemakeMaterial r in m_materialList)
                {
                    if (!r.IsEnough())
                    {
                        isenough = false;
                        break;
                    }
                }
            }

            if (isenough)
            {
                // These slot checks repeat part of what SetSelectItem checked. Lock, jewel and
                // TilianLv are checked only when the second slot is filled.
                if (m_tilianHole2.itemData == null || m_tilianHole1.itemData == null)
                {
                    isenough = false;
                } 
                else if (m_tilianHole2.itemData.Quality != m_tilianHole1.itemData.Quality)
                {
                    isenough = false;
                } 
                else if (m_tilianHole2.itemData.ItemID == m_tilianHole1.itemData.ItemID)
                {
                    isenough = false;
                } 
                else if (m_tilianHole2.itemData.ExtraSkill2 == 0)
                {
                    isenough = false;
                }
                else
                {
                    EquipContent info1 = HolderManager.m_EquipHolder.GetStaticInfo(m_tilianHole1.itemData.ItemID);
                    EquipContent info2 = HolderManager.m_EquipHolder.GetStaticInfo(m_tilianHole2.itemData.ItemID);
                    // If either static info is missing, the type comparison is skipped and the
                    // button can stay enabled.
                    if (info1 != null && info2 != null)
                    {
                        if (info1.EquipType != info2.EquipType)
                        {
                            isenough = false;
                        }
                    }
                }
            }
             
            if (isenough)
            {
                btn_remake.Enabled = true;
                btn_remake.SetGrayscale(false);
            }
            else
            {
                btn_remake.Enabled = false;
                btn_remake.SetGrayscale(true);
            }
        }
    }

    public BlackSmithBagPanel BlackSmithPanel
    {
        get { return m_BlackSmithPanel; }
    }
}
