/*
 * Runs a jewel panel with two tabs. On the combine tab the player drops up to five copies of one
 * jewel into slots 0–4. CheckMaterialEnough then prices the attempt, shows the odds, and enables
 * the button. OnClickHecheng spends the inputs and rolls for one jewel with ItemID + 1 in slot 5.
 * The recipe tab lists jewel recipes, filtered by three quality toggles and a popup category.
 * JewelScorllView shows this list and reuses a pool of at most 12 rows as the player drags. Slot
 * state lives in m_jewelExist, tex_jewels and m_selectJewel, which AddEvent must create before any
 * other handler runs.
 */
using UnityEngine;
using System.Collections.Generic;


public class JewelMediator : ResourceMediator 
{
    /// <summary>
    /// Holds the bag list for this panel. It is refreshed on UpdatePanel, and after a combine it is
    /// updated or has an item removed.
    /// </summary>
    private JewelBagPanel m_jewelBagPanel;
    //取消按钮
    private CButton btn_back;
    //合成按钮
    private CButton btn_hecheng;
    private CCheckbox checkbox_hecheng;
    private CCheckbox checkbox_peifang;
    //配方MC
    private  CDynamicComponent m_peifangComponent;
    private CDynamicComponent m_materialComponent;
    private GameObject m_peifangObj;
    private GameObject m_hechengObj;
    private CSprite spr_price;
    private CLabel lab_price;
    private CLabel lab_odds;
    //六个背景框
    private CUITexture[] tex_jewelBgs;
    private CUITexture[] tex_jewels;
    //当前选择的宝石
    private ItemData m_selectJewel;
    private List<RemakeMaterial> m_materialList = new List<RemakeMaterial>();
    private bool[] m_jewelExist;
    private  JewelScorllView m_scrollView;
    private CPopupList m_PopupList;
    private string m_currSelectMode;
    private CCheckbox check_normal;
    private CCheckbox check_good;
    private CCheckbox check_perfect;
    private List<string> m_selectList = new List<string>();

    /// <summary>
    /// Passes the prefab name and the component prefab names to the base mediator. All widget
    /// lookups happen later, in AddEvent.
    /// </summary>
    public JewelMediator()
        : base("panel_ui_jewel", true, true, false, "component_peifang", "component_item", "component_xilian_material")
    { }
    protected override void AddEvent()
    {
        base.AddEvent();
        m_jewelBagPanel = new JewelBagPanel();
        m_jewelBagPanel.Init(this, panel, false);
        btn_back = panel.GetElement<CButton>("(Button)back");
        btn_back.SetClickDelegate(OnClickBack);
        btn_hecheng = panel.GetElement<CButton>("(Button)hecheng");
        btn_hecheng.SetClickDelegate(OnClickHecheng);
        spr_price = panel.GetElement<CSprite>("(Sprite)price");
        lab_price = panel.GetElement<CLabel>("(Label)price");
        lab_odds = panel.GetElement<CLabel>("(Label)odds");
        m_materialComponent = panel.GetElement<CDynamicComponent>("(DynamicComponent)material_component");
        m_peifangComponent = panel.GetElement<CDynamicComponent>("(DynamicComponent)peifangcomponent");
        m_hechengObj = panel.ElementObj.transform.Find("center/left/hecheng").gameObject;
        m_peifangObj = panel.ElementObj.transform.Find("center/left/peifang").gameObject;
        // tex_jewelBgs and tex_jewels have six entries, but m_jewelExist has only five. Indices
        // 0–4 are input slots; index 5 is the result slot and never counts toward the jewel
        // number.
        tex_jewelBgs = new CUITexture[6];
        tex_jewels = new CUITexture[6];
        m_jewelExist = new bool[5];
        for (int i = 0; i < 6; i++)
        {
            tex_jewelBgs[i] = panel.GetElement<CUITexture>("(Texture)griditem" + (i + 1).ToString());
            // Each background stores its slot number as text. OnClickJewel parses it back to tell
            // input slots from the result slot.
            tex_jewelBgs[i].Index = i.ToString();
            tex_jewelBgs[i].SetClickDelegate(OnClickJewel);
            tex_jewels[i] =  panel.GetElement<CUITexture>("(Texture)jewel" + (i + 1).ToString()); ;
            // Skips index 5, which has no entry in the five-element m_jewelExist.
            if (i < m_jewelExist.Length)
            {
                m_jewelExist[i] = false;
            }
        }
        checkbox_hecheng = panel.GetElement<CCheckbox>("(Toggle)hecheng");
        checkbox_hecheng.SetStateChange(OnHechengStateChange, eToggleGroup.Jewel);
        checkbox_peifang = panel.GetElement<CCheckbox>("(Toggle)peifang");
        checkbox_peifang.SetStateChange(OnPeifangStateChange, eToggleGroup.Jewel);
        //滑动控件
        m_scrollView = m_peifangComponent.ElementObj.transform.parent.gameObject.AddComponent<JewelScorllView>();
        m_scrollView.movement = UIScrollView.Movement.Vertical;
        m_scrollView.DynamicComponent = m_peifangComponent.ElementObj.transform;
        UIDragScrollView[] dragViews = m_scrollView.transform.parent.GetComponentsInChildren<UIDragScrollView>();
        // Only the first drag area found under the scroll view's parent is linked to it, and only
        // when one exists.
        if (dragViews.Length > 0)
        {
            dragViews[0].scrollView = m_scrollView;
        }
        m_PopupList = panel.GetElement<CPopupList>("(PopupList)selectmode");
        m_PopupList.SetSelectionChange(OnSelectChange);
        check_normal = panel.GetElement<CCheckbox>("(Toggle)normal");
        check_normal.SetStateChange(OnSelectChange, eToggleGroup.JewelQuality);
        // With optionCanBeNone set, all three quality toggles in the JewelQuality group can be off
        // at once, which hides recipes of every quality.
        check_normal.MyCheckBox.optionCanBeNone = true;
        check_good = panel.GetElement<CCheckbox>("(Toggle)good");
        check_good.SetStateChange(OnSelectChange, eToggleGroup.JewelQuality);
        check_good.MyCheckBox.optionCanBeNone = true;
        check_perfect = panel.GetElement<CCheckbox>("(Toggle)perfect");
        check_perfect.SetStateChange(OnSelectChange, eToggleGroup.JewelQuality);
        check_perfect.MyCheckBox.optionCanBeNone = true;

    }

    /// <summary>
    /// The combine button is enabled only by CheckMaterialEnough, after the gold and material
    /// checks pass. This method repeats neither check.
    /// </summary>
    private void OnClickHecheng(CButton button = null)
    {
        if (m_selectJewel == null)
        { return; }
        int wId = m_selectJewel.ItemID;
        // Counts the filled input slots. The gold charged, the copies of item 44000032 spent, the
        // copies of the selected jewel spent and the odds all scale with this count.
        int num = GetJewelNum();
        int price = SingletonObject<ItemManager>.GetInst().GetHechengPrice(m_selectJewel);
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price * num, true, false);
        SingletonObject<ItemManager>.GetInst().CostItem(44000032, num, true);
        SingletonObject<ItemManager>.GetInst().CostItem(wId, num, true);
        int odds = SingletonObject<ItemManager>.GetInst().GetHechengOdds(num);
        // Random.Range with int arguments returns 0 to 99. With odds of 60, rolls 0–59 succeed,
        // which is a 60 in 100 chance.
        int randomValue = Random.Range(0, 100);
        if (randomValue < odds)
        {
            // The product is always the item whose id is one above the input jewel. Its icon goes
            // into result slot 5.
            ItemData data = SingletonObject<ItemManager>.GetInst().AddItem(wId + 1, 1, string.Empty, false);
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(wId + 1);
            if (content != null)
            {
                UITool.LoadIconTexture(tex_jewels[5], content.m_icon, eResType.ItemOrEquip, null, true);
            }
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1183);
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500029), Color.green);
            m_jewelBagPanel.SetItem(data);

            // LoadCallback adjusts the success particle once it has loaded on the result slot
            // background.
            tex_jewelBgs[5].CreateParticle(10000703, LoadCallback);
        }
        else
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500030), Color.red);

        }

        //清空消耗的材料
        for (int i = 0; i < 5; i++)
        {
            tex_jewels[i].texture = null;
            m_jewelExist[i] = false;
        }
        lab_odds.SetActive(false);
        // After the spend, a selected stack that still has copies is refreshed in the bag; one
        // with zero copies is removed from it.
        if (m_selectJewel.Num > 0)
        {
            m_jewelBagPanel.SetItem(m_selectJewel);
        }
        else
        {
            m_jewelBagPanel.RemoveItem(m_selectJewel);
        }
        // Clears the selection and disables the button. The next SelectJewel or
        // CheckMaterialEnough call must then rebuild the cost and odds.
        m_selectJewel = null;
        btn_hecheng.Enabled = false;
        btn_hecheng.SetGrayscale(true);
        m_materialComponent.ClearItem();
        m_materialList.Clear();
        spr_price.SetActive(false);
    }

    /// <summary>
    /// 加载完成回调函数
    /// </summary>
    /// <param name="args"></param>
    private void LoadCallback(params object[] args)
    {
        // Both the effect wrapper and the object inside it can be null while loading, so each
        // level is checked before the effect is moved.
        if (tex_jewelBgs[5].EffectObj != null && tex_jewelBgs[5].EffectObj.EffectObj != null)
        {
            tex_jewelBgs[5].EffectObj.EffectObj.transform.localPosition = new Vector3(0, 4f, 0f);
            // Hides one named child of the loaded effect, when that child exists.
            Transform tran = tex_jewelBgs[5].EffectObj.EffectObj.transform.Find("xinguanqia_jingying/3_2");
            if (tran != null)
            {
                tran.gameObject.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// 点击某个宝石框
    /// </summary>
    /// <param name="texture"></param>
    private void OnClickJewel(CUITexture texture = null)
    {
        // The index comes from the string stored on the clicked background in AddEvent.
        int index =  MyConvert_Convert.ToInt32(texture.Index);
        if (index < m_jewelExist.Length)
        {
            m_jewelExist[index] = false;
            tex_jewels[index].texture = null;
            bool isClearSelect = true;
            // When no input slot is left filled, the selected jewel is dropped. A jewel of another
            // type can then be chosen.
            for (int i = 0; i < 5; i++)
            {
                if (m_jewelExist[i])
                {
                    isClearSelect = false;
                }
            }
            if (isClearSelect)
            {
                m_selectJewel = null;
            }
            // Recomputes price, odds and button state for the new slot count. With no selection
            // left, it hides those widgets instead.
            CheckMaterialEnough();
        }
        else if (index == 5)
        {
            tex_jewelBgs[5].ReleaceParticle(eObjectDestroyType.Memory);
            tex_jewels[5].texture = null;

            

        }
    }

    //切换到“合成宝石”状态
    private void OnHechengStateChange(CCheckbox checkbox, bool state)
    {
        // Only the checked state acts. Entering the combine tab resets every input slot, the
        // selection, the odds and the material list.
        if (state)
        {
            m_hechengObj.SetActive(true);
            m_peifangObj.SetActive(false);
            btn_hecheng.Enabled = false;
            btn_hecheng.SetGrayscale(true);
            spr_price.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                tex_jewels[i].texture = null;
                m_jewelExist[i] = false;
            }
            m_selectJewel = null;
            lab_odds.SetActive(false);
            m_materialComponent.ClearItem();
        }
    }

    //切换到“配方”状态
    private void OnPeifangStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_hechengObj.SetActive(false);
            m_peifangObj.SetActive(true);
            // Turning all three quality toggles on shows every quality when the tab opens. Each
            // change also calls SetPeifangList through OnSelectChange.
            check_normal.IsChecked = true;
            check_good.IsChecked = true;
            check_perfect.IsChecked = true;
            //设置下拉选项
            m_selectList.Clear();
            // Fills the popup with ten texts with consecutive ids. SetPeifangList compares the
            // chosen text against these entries by position, so the order matters.
            for (int i=0;i<10;i++)
            {
                m_selectList.Add(Common.GetText(3500032+i));
            }
            // Starts on entry 0. In SetPeifangList this entry matches no category branch and
            // filters nothing.
            m_currSelectMode = Common.GetText(3500032);
            m_PopupList.SetSelection(0);
            m_PopupList.SetText(m_selectList);
            SetPeifangList();
        }
    }

    /// <summary>
    /// Both states lead to the same refresh, because unchecking a quality changes the list as much
    /// as checking one.
    /// </summary>
    private void OnSelectChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            SetPeifangList();
        }
        else
        {
            SetPeifangList();
        }
    }

    /// <summary>
    /// Depends on m_selectList and m_currSelectMode, which OnPeifangStateChange fills before its
    /// first call. The popup mode is found by comparing text, not by index.
    /// </summary>
    private void SetPeifangList()
    {
        m_peifangComponent.ClearItem();
        List<JewelPeifangComponent> componentList = new List<JewelPeifangComponent>();
        List<int> dataList = new List<int>();
        Dictionary<int, JewelContent> jewelDict = HolderManager.m_JewelHolder.GetDict();
        // For entry 1 of the popup, only keys in this list stay.
        List<int> openList = SingletonObject<SkillManager>.GetInst().JewelList;
        foreach (KeyValuePair<int, JewelContent> pair in jewelDict)
        {
            //过滤下拉选项的宝石
            if (!check_normal.IsChecked)
            {
                // Quality is read from the key: key modulo 1000, then modulo 3. For key 12004, 4 %
                // 3 is 1, so it is hidden while the normal toggle is off. Remainder 2 goes with
                // good and 0 with perfect.
                if (pair.Key % 1000 %3 == 1)
                {
                    continue;
                }
            }
            if (!check_good.IsChecked)
            {
                if (pair.Key % 1000 %3 == 2)
                {
                    continue;
                }
            }
            if (!check_perfect.IsChecked)
            {
                if (pair.Key % 1000 % 3 == 0)
                {
                    continue;
                }
            }
            // Entry 1 keeps only keys found in the SkillManager list.
            if (m_currSelectMode.Equals(m_selectList[1]))
            {
                if (!openList.Contains(pair.Key))
                {
                    continue;
                }
            }
            else
            {
                //攻击
                if (m_currSelectMode.Equals(m_selectList[2]))
                {
                    // Entries 2 to 9 each keep a recipe when any of jewel1, jewel2 or jewel3 lies
                    // in that entry's range of three ids. The ranges run 44000001–03 for entry 2
                    // up to 44000022–24 for entry 9.
                    if (!(pair.Value.jewel1 >=44000001 && pair.Value.jewel1 <=44000003))
                    {
                        if (!(pair.Value.jewel2 >=44000001 && pair.Value.jewel2 <=44000003))
                        { 
                            if (!(pair.Value.jewel3 >=44000001 && pair.Value.jewel3 <=44000003))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[3]))
                {
                    //防御
                    if (!(pair.Value.jewel1 >= 44000004 && pair.Value.jewel1 <= 44000006))
                    {
                        if (!(pair.Value.jewel2 >= 44000004 && pair.Value.jewel2 <= 44000006))
                        {
                            if (!(pair.Value.jewel3 >= 44000004 && pair.Value.jewel3 <= 44000006))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[4]))
                {
                    //体力
                    if (!(pair.Value.jewel1 >= 44000007 && pair.Value.jewel1 <= 44000009))
                    {
                        if (!(pair.Value.jewel2 >= 44000007 && pair.Value.jewel2 <= 44000009))
                        {
                            if (!(pair.Value.jewel3 >= 44000007 && pair.Value.jewel3 <= 44000009))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[5]))
                {
                    //命中
                    if (!(pair.Value.jewel1 >= 44000010 && pair.Value.jewel1 <= 44000012))
                    {
                        if (!(pair.Value.jewel2 >= 44000010 && pair.Value.jewel2 <= 44000012))
                        {
                            if (!(pair.Value.jewel3 >= 44000010 && pair.Value.jewel3 <= 44000012))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[6]))
                {
                    //闪避
                    if (!(pair.Value.jewel1 >= 44000013 && pair.Value.jewel1 <= 44000015))
                    {
                        if (!(pair.Value.jewel2 >= 44000013 && pair.Value.jewel2 <= 44000015))
                        {
                            if (!(pair.Value.jewel3 >= 44000013 && pair.Value.jewel3 <= 44000015))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[7]))
                {
                    //暴击
                    if (!(pair.Value.jewel1 >= 44000016 && pair.Value.jewel1 <= 44000018))
                    {
                        if (!(pair.Value.jewel2 >= 44000016 && pair.Value.jewel2 <= 44000018))
                        {
                            if (!(pair.Value.jewel3 >= 44000016 && pair.Value.jewel3 <= 44000018))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[8]))
                {
                    //韧性
                    if (!(pair.Value.jewel1 >= 44000019 && pair.Value.jewel1 <= 44000021))
                    {
                        if (!(pair.Value.jewel2 >= 44000019 && pair.Value.jewel2 <= 44000021))
                        {
                            if (!(pair.Value.jewel3 >= 44000019 && pair.Value.jewel3 <= 44000021))
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (m_currSelectMode.Equals(m_selectList[9]))
                {
                    //抗打击
                    if (!(pair.Value.jewel1 >= 44000022 && pair.Value.jewel1 <= 44000024))
                    {
                        if (!(pair.Value.jewel2 >= 44000022 && pair.Value.jewel2 <= 44000024))
                        {
                            if (!(pair.Value.jewel3 >= 44000022 && pair.Value.jewel3 <= 44000024))
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            dataList.Add(pair.Key);
        }
        // Builds row components only for the first 12 matches. The full dataList goes to the
        // scroll view, which reuses these rows for later entries.
        for (int i = 0; i < 12; i++)
        {
            if (i < dataList.Count)
            {
                JewelPeifangComponent componect = new JewelPeifangComponent(m_peifangComponent, m_scrollView);
                componect.SetJewelInfo(dataList[i]);
                componentList.Add(componect);
            }
        }
        m_peifangComponent.RepositionNow(true);
        // Must come after RepositionNow, so that the rows already sit in their laid-out positions
        // when the scroll view starts reading them.
        m_scrollView.Init(componentList, dataList);
    }

    /// <summary>
    /// Overloads the toggle handler for the popup. Storing the chosen text lets SetPeifangList
    /// match it against m_selectList.
    /// </summary>
    private void OnSelectChange(CPopupList pPopupList, string value)
    {
        m_currSelectMode = value;
        SetPeifangList();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // btn_hecheng is only assigned in AddEvent, so it is null-checked in case labels are reset
        // before that.
        if (btn_hecheng != null)
        {
            btn_hecheng.Text = Common.GetText(3500025);          
        }
        Common.SetStaticLabel(panel, "(Label)notice" , 3500024);
        Common.SetStaticLabel(panel, "(Label)materialneed", 3500010);
        Common.SetStaticLabel(panel, "(Label)activatehecheng", 3500022);
        Common.SetStaticLabel(panel, "(Label)deactivatehecheng", 3500022);
        Common.SetStaticLabel(panel, "(Label)activatepeifang",3500023);
        Common.SetStaticLabel(panel, "(Label)deactivatepeifang", 3500023);
        Common.SetStaticLabel(panel, "(Label)normal", 3500042);
        Common.SetStaticLabel(panel, "(Label)good", 3500043);
        Common.SetStaticLabel(panel, "(Label)perfect", 3500044);
    }

    //点击返回按钮
    private void OnClickBack(CButton button = null)
    {
        // Leaving this panel closes it and opens the equipment strengthen panel in its place.
        Close();
        SingletonObject<EquipStrengthMediator>.GetInst().Open();
    }

    public override void OpenEffect()
    {
        // The blur is created only when the orthographic UI camera exists. Close removes the
        // FastBlur effect.
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        //创建图像特效
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f, false, 0.0f), 8);
        }
    }

    /// <summary>
    /// Returns the lowest empty input slot, or -1 when all five are filled. Slots therefore refill
    /// from the left after a middle one is cleared.
    /// </summary>
    private int GetEmptyJewelIndex()
    {
        for (int i = 0; i < 5; i++)
        {
            if (!m_jewelExist[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Counts filled input slots from 0 to 5. Slot 5 is never included.
    /// </summary>
    private int GetJewelNum()
    {
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            if (m_jewelExist[i])
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Called with a bag item to place one more copy of it into an input slot. Each refusal shows a
    /// red tip and changes no state.
    /// </summary>
    public void SelectJewel(ItemData data)
    {
        int wId = data.ItemID;
        // All filled slots must hold the same jewel id. A different id is refused until the slots
        // are emptied.
        if (m_selectJewel != null && m_selectJewel.ItemID != wId)
        {
           SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500026),Color.red);
            return;
        }

        int num = GetJewelNum();
        // Refuses when every owned copy is already placed. With Num 3 and three slots filled, a
        // fourth placement is blocked.
        if (data.Num <= num)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000077), Color.red);
            return;
        }
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(wId);
        if (content == null)
        {
            return;
        }
        // Items whose static quality is 6 cannot be placed.
        if (content.Quality == 6)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500027), Color.red);
            return;
        }

        int index = GetEmptyJewelIndex();
        if (index == -1)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500028), Color.red);
            return;
        }

        m_jewelExist[index] = true;
        // Placing a new input clears any result icon and particle left from the last combine.
        tex_jewels[5].texture = null;
        tex_jewelBgs[5].ReleaceParticle(eObjectDestroyType.Memory);
        m_selectJewel = data;
        // Runs after the slot flag is set, so the new count is already included in the price and
        // odds.
        CheckMaterialEnough();
        UITool.LoadIconTexture(tex_jewels[index], content.m_icon, eResType.ItemOrEquip, null, true);
    }

    /// <summary>
    /// 检查材料是否足够
    /// </summary>
    public void CheckMaterialEnough()
    {
        // With nothing selected, the cost widgets are hidden and nothing is computed. The button
        // state is left as it was.
        if (m_selectJewel == null)
        {
            lab_odds.SetActive(false);
            m_materialComponent.ClearItem();
            spr_price.SetActive(false);
            return;
        }
        int price = 0;
        m_materialList.Clear();
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        spr_price.ElementObj.SetActive(true);
        bool enough = false;
        bool pocket = false;

        price = SingletonObject<ItemManager>.GetInst().GetHechengPrice(m_selectJewel);
        int num = GetJewelNum();
        lab_odds.SetActive(true);
        // The odds text comes from the same GetHechengOdds call that OnClickHecheng uses, so the
        // shown and rolled values match for a given count.
        lab_odds.Text = Common.GetText(3500031) + SingletonObject<ItemManager>.GetInst().GetHechengOdds(num).ToString() + "%";
        // The per-jewel price times the filled slots. For example, a price of 500 with three slots
        // filled costs 1500 gold.
        price = price * num;
        // Shows item 44000032 as the only material, needed once per filled slot.
        RemakeMaterial material = new RemakeMaterial(m_materialComponent, 44000032, num);
        m_materialList.Add(material);
        m_materialComponent.RepositionNow(true);

        int formulaNum = SingletonObject<ItemManager>.GetInst().GetItemNum(44000032);
        if (formulaNum >= num)
        {
            enough = true;
        }
        if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
        {
            // The price is wrapped in an NGUI colour tag, which shows it in red when it is higher
            // than the player's gold.
            lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
            pocket = true;
        }

        // Enables the button only when both the gold and the count of item 44000032 cover the
        // cost.
        if (pocket && enough)
        {
            btn_hecheng.Enabled = true;
            btn_hecheng.SetGrayscale(false);
        }
        else
        {
            btn_hecheng.Enabled = false;
            btn_hecheng.SetGrayscale(true);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Re-creates the blur each time the panel updates, matching the CloseEffect call in Close.
        OpenEffect();
        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.UpdatePanel();
        }
        //背景框初始化
        for (int i = 0; i < 6; i++)
        {
            UITool.LoadIconTexture(tex_jewelBgs[i], "btn_craftsman_floor2", eResType.Public, null, false);
        }
        // Checking the combine toggle selects the combine tab on open. Setting optionCanBeNone to
        // false then keeps one of the two tabs always on.
        checkbox_hecheng.IsChecked = true;
        checkbox_hecheng.MyCheckBox.optionCanBeNone = false;
        checkbox_peifang.MyCheckBox.optionCanBeNone = false;
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.Close();
        }
        // Lets both tab toggles go off, then unchecks them, so that neither tab is on after Close.
        checkbox_hecheng.MyCheckBox.optionCanBeNone = true;
        checkbox_peifang.MyCheckBox.optionCanBeNone = true;
        checkbox_hecheng.IsChecked = false;
        checkbox_peifang.IsChecked = false;
    }


    
}

/// <summary>
/// A vertical scroll view that reuses a fixed set of recipe rows. When rows leave the visible band,
/// they move to the other end of the list and are given the next or previous recipe id.
/// </summary>
[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class JewelScorllView : UIScrollView
{
    public delegate void MovePanelCallBack();
    public Transform DynamicComponent;
    /// <summary>
    /// 数据总计
    /// </summary>
    public int itemCount;

    /// <summary>
    /// 每行item的高度
    /// </summary>
    public int mItemWidth = 70;

    /// <summary>
    /// y轴上的距离偏移量
    /// </summary>
    private float offsetY;

    /// <summary>
    /// 数据数量
    /// </summary>
    private int dataCount;

    /// <summary>
    /// 当前保存的第一行Y坐标
    /// </summary>
    private float positionY;

    /// <summary>
    /// 子对象相对滚动面板的Y坐标
    /// </summary>
    private float localY;

    /// <summary>
    /// 子对象
    /// </summary>
    private List<JewelPeifangComponent> childList;

    /// <summary>
    /// 子对象数据
    /// </summary>
    private List<int> dataList;

    /// <summary>
    /// 回调
    /// </summary>
    public MovePanelCallBack mMovePanelCallBack;

    /// <summary>
    /// 临时保存点
    /// </summary>
    private List<JewelPeifangComponent> moveList = new List<JewelPeifangComponent>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(List<JewelPeifangComponent> component, List<int> jewelList)
    {
        // The larger of 10 and the data count ends up in itemCount.
        itemCount = 10;
        dataCount = jewelList.Count;
        childList = component;
        dataList = jewelList;
        mTrans = this.transform;
        itemCount = dataCount < itemCount ? itemCount : dataCount;
        // The visibility bound is half of 11 rows. With the default 70 that is 385, so rows beyond
        // ±385 from the panel origin count as off screen.
        offsetY = (11 * mItemWidth / 2f);
        ResetPosition();
    }

    /// <summary>
    /// 重写偏移
    /// </summary>
    /// <param name="relative"></param>
    public override void MoveRelative(Vector3 relative)
    {
        // Each drag step is clamped to ±50. This keeps a single step from moving rows past the
        // recycling checks below.
        relative.y = Mathf.Clamp(relative.y, -50f, 50f);
        base.MoveRelative(relative);
        
        if (childList == null || childList.Count == 0)
        {
            return;
        }

        // Sorts rows from the highest y to the lowest. Index 0 is then the top row and the last
        // index is the bottom row.
        childList.Sort((a, b) => {
            Vector3 ab = b.GetPosition();
            return ab.y.CompareTo(a.GetPosition().y);
        });

        moveList.Clear();

        // When dragging up, rows that scrolled above the band are moved below the current bottom
        // row.
        if (relative.y > 0)
        {
            Transform t = childList[childList.Count - 1].GetTransform();
            positionY = t.localPosition.y;
            positionY = Mathf.Abs(positionY);
            // Turns the bottom row's depth into its data index. A row at y = -770 with spacing 70
            // is index 11.
            int dataIndex = (int)(positionY / mItemWidth);
            if (dataIndex < dataCount-1)
            {
                int i = 0;
                for (int len = childList.Count; i < len; i++)
                {
                    t = childList[i].GetTransform();
                    // Adds the row's, the scroll panel's and the content's local y to place the
                    // row relative to the panel.
                    localY = t.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    // Because the rows are sorted top down, the first row still inside the band
                    // ends the search.
                    if (localY < offsetY)
                    {
                        break;
                    }
                    moveList.Add(childList[i]);
                }
            }
            int j = 0;
            for (int len2 = moveList.Count; j < len2; j++)
            {
                // Stops at the last data entry, so the list end is never wrapped around. Moved
                // rows that get no data keep their old spot.
                if (dataIndex >= dataCount-1)
                {
                    break;
                }
                dataIndex++;
                // Stacks the moved rows under the old bottom row. From a bottom at 770, the first
                // moves to -840 and gets dataList[12].
                moveList[j].GetTransform().localPosition = new Vector3(0, -(mItemWidth * (j + 1) + positionY), 0);
                moveList[j].SetJewelInfo(dataList[dataIndex]);
            }
        }
        else if (relative.y < 0)
        {
            
            // Mirror case for dragging down. It starts from the top row and pulls rows that fell
            // below -offsetY back above it.
            Transform t = childList[0].GetTransform();
            positionY = t.localPosition.y;
            positionY = Mathf.Abs(positionY);
            int dataIndex = (int)(positionY / mItemWidth);
            // A top row at index 0 means the start of the data, so nothing is recycled.
            if (dataIndex > 0)
            {
                for (int i = childList.Count - 1; i >= 0; i--)
                {
                    t = childList[i].GetTransform();
                    localY = t.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    if (localY > -offsetY)
                    {
                        break;
                    }
                    moveList.Add(childList[i]);
                }
            }

            int j = 0;
            for (int len2 = moveList.Count; j < len2; j++)
            {
                if (dataIndex <= 0)
                {
                    break;
                }
                dataIndex--;
                // Places the moved rows above the old top row, one spacing further up each, with
                // decreasing data indices.
                moveList[j].GetTransform().localPosition = new Vector3(0, -(positionY - mItemWidth * (j + 1)), 0);
                moveList[j].SetJewelInfo(dataList[dataIndex]);
            }
        }

        // Calls the optional listener after every drag step, whether or not any row was recycled.
        if (mMovePanelCallBack != null)
        {
            mMovePanelCallBack();
        }
    }
}
