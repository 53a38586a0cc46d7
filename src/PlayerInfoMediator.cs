/*
 * Drives the character screen: a tabbed panel showing the player's name, level and experience, HP
 * and MP bars, a rotatable 3D model, nine equipment slots, and bag, skill, detail, fuwen and
 * weapon sub-panels. AddEvent binds every control once, and the five tab checkboxes share one
 * toggle group whose handlers show one sub-panel's subtree and refresh it. UpdatePanel fills the
 * header and equipment slots, loads the model, blurs the scene behind the UI, forces the bag tab
 * on, and pauses the battle when in battle. Close undoes those steps in reverse. SkillPanel
 * rebuilds its active and passive skill slots from the avatar's skill list on each refresh and
 * places each skill by its Pos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//角色面板
public class PlayerInfoMediator : ResourceMediator
{
    /// <summary>
    /// Other code reaches the mediator through this shared SingletonObject instance.
    /// </summary>
    public static PlayerInfoMediator GetInst() { return SingletonObject<PlayerInfoMediator>.GetInst(); }
    BagPanel m_itemInfoPanel;
    SkillPanel m_skillInfoPanel;
    PlayerDetailPanel m_detailPanel;
    FuwenPanel m_fuwenPanel;
    WeaponPanel m_weaponPanel;

    /// <summary>
    /// AddEvent sets this timer to a one-second interval.
    /// </summary>
    Timer m_secondtimer = new Timer();

    Transform m_bagTrans;
    Transform m_skillTrans;
    Transform m_detailTrans;
    Transform m_fuwenTrans;
    Transform m_weaponTrans;

    CLabel lab_avatarName;                  //人物名称
    CLabel lab_avatarLevel;                 //人物等级
    CLabel lab_avatarHp;                    //人物血量
    CLabel lab_avatarMp;                    //人物魔法
    CButton btn_explain;
    CProgressBar hpProgessBar;              //血条
    CProgressBar mpProgessBar;              //魔法条

    CUITexture tex_avatarIcon;              //人物头像
    AvatarLoading avatarLoad;

    CDynamicComponent m_equipComponent;
    CDynamicComponent m_specialEquipComponent;
    CDynamicComponent m_holidayEquipComponent;
    /// <summary>
    /// Index i holds the slot for eEquipPos i + 1. DoEquip, RemoveEquip and UpdatePanel all depend
    /// on that mapping.
    /// </summary>
    BaseEquipComponent[] m_equipComponentArray;

    CCheckbox cb_item;
    CCheckbox cb_skill;
    CCheckbox cb_detail;
    CCheckbox cb_fuwen;

    CCheckbox cb_weapon;

    CButton btn_back;

    /// <summary>
    /// Gives ResourceMediator the panel resource name, three flags and the names of the components
    /// the panel uses.
    /// </summary>
    public PlayerInfoMediator()
        : base("panel_ui_playerinfo", true, true, false, new string[] {
            "(Button)equipcomponent",
            "(Button)equipcomponent2",
            "component_item",
            "component_zhudong",
            "component_beidong",
            "(Button)detailattr",
            "component_fuwen_inlay",
            "component_xilian_material",
            "component_weapon_attr",
            "component_item_sort"
        })
    {
    }

    /// <summary>
    /// Runs once the panel object exists. BagPanel is created fresh for this mediator, while the
    /// skill, detail, fuwen and weapon panels are shared singletons initialised against this panel.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        m_itemInfoPanel = new BagPanel();
        m_itemInfoPanel.Init(this, panel, true);

        m_skillInfoPanel = SingletonObject<SkillPanel>.GetInst();
        m_skillInfoPanel.Init(this, panel);

        m_detailPanel = SingletonObject<PlayerDetailPanel>.GetInst();
        m_detailPanel.Init(this, panel);

        m_fuwenPanel = SingletonObject<FuwenPanel>.GetInst();
        m_fuwenPanel.Init(this, panel);

        m_weaponPanel = SingletonObject<WeaponPanel>.GetInst();
        m_weaponPanel.Init(this, panel);

        hpProgessBar = panel.GetElementBase("(ProgressBar)avatarblood", true) as CProgressBar;
        mpProgessBar = panel.GetElementBase("(ProgressBar)avatarvigor", true) as CProgressBar;

        lab_avatarHp = panel.GetElementBase("(Label)avatarhp", true) as CLabel;
        lab_avatarMp = panel.GetElementBase("(Label)avatarmp", true) as CLabel;

        lab_avatarName = panel.GetElementBase("(Label)playername", true) as CLabel;
        lab_avatarLevel = panel.GetElementBase("(Label)level", true) as CLabel;
        btn_explain = panel.GetElementBase("(Button)explain", true) as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);


        // All five tabs join eToggleGroup.PlayerInfo. Switching tabs therefore fires an unchecked
        // call for the old tab and a checked call for the new one.
        cb_item = panel.GetElementBase("(Toggle)items", true) as CCheckbox;
        cb_item.SetStateChange(this.OnItemChange, eToggleGroup.PlayerInfo);

        cb_skill = panel.GetElementBase("(Toggle)skills", true) as CCheckbox;
        cb_skill.SetStateChange(this.OnSkillChange, eToggleGroup.PlayerInfo);

        cb_detail = panel.GetElementBase("(Toggle)detailed", true) as CCheckbox;
        cb_detail.SetStateChange(this.OnDetailChange, eToggleGroup.PlayerInfo);

        cb_fuwen = panel.GetElementBase("(Toggle)fuwen", true) as CCheckbox;
        cb_fuwen.SetStateChange(this.OnFuwenChange, eToggleGroup.PlayerInfo);

        cb_weapon = panel.GetElementBase("(Toggle)weapon", true) as CCheckbox;
        cb_weapon.SetStateChange(this.OnWeaponChange, eToggleGroup.PlayerInfo);

        tex_avatarIcon = panel.GetElementBase("(Texture)avatar", true) as CUITexture;

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_equipComponent = panel.GetElementBase("(DynamicComponent)equipitem", true) as CDynamicComponent;
        m_specialEquipComponent = panel.GetElementBase("(DynamicComponent)specialequip", true) as CDynamicComponent;
        m_holidayEquipComponent = panel.GetElementBase("(DynamicComponent)holidayequip", true) as CDynamicComponent;

        // Nine slots: six regular ones in the equipitem container, two in specialequip built as
        // EquipComponent2, and one in holidayequip.
        m_equipComponentArray = new BaseEquipComponent[9];

        eEquipType type;
        // Entry i becomes position i + 1. For example, the two Ring entries at indices 2 and 3
        // become positions 3 and 4, and HolidayEquip at index 8 becomes position 9.
        eEquipType[] typeArray = new eEquipType[] { 
            eEquipType.Head,
            eEquipType.Necklace,
            eEquipType.Ring,
            eEquipType.Ring,
            eEquipType.Foot,
            eEquipType.Hallows,
            eEquipType.SpaceEquip,
            eEquipType.SpaceEquip,
            eEquipType.HolidayEquip
        };
        for (int i = 0; i < 6; i++)
        {
            type = typeArray[i];
            m_equipComponentArray[i] = new EquipComponent(this, m_equipComponent, type, (eEquipPos)(i + 1));
        }
        // Each container is repositioned right after its batch is added, so its new children get
        // laid out.
        m_equipComponent.RepositionNow();

        for (int i = 6; i < 8; i++)
        {
            type = typeArray[i];
            m_equipComponentArray[i] = new EquipComponent2(this, m_specialEquipComponent, type, (eEquipPos)(i + 1));
        }
        m_specialEquipComponent.RepositionNow();

        for (int i = 8; i < 9; i++)
        {
            type = typeArray[i];
            m_equipComponentArray[i] = new EquipComponent(this, m_holidayEquipComponent, type, (eEquipPos)(i + 1));
        }
        m_holidayEquipComponent.RepositionNow();

        // Find returns null when a path is missing. The tab handlers check the transform before
        // calling SetActive.
        m_bagTrans = panel.ElementObj.transform.Find("center/pack");
        m_skillTrans = panel.ElementObj.transform.Find("center/skill");
        m_detailTrans = panel.ElementObj.transform.Find("center/detail");
        m_fuwenTrans = panel.ElementObj.transform.Find("center/fuwen");
        m_weaponTrans = panel.ElementObj.transform.Find("center/weapon");

        // Points the inherited drag parent at the center/drag child.
        m_dragParent = panel.FindChild("center/drag").transform;

        // The timer is given a one-second interval here.
        m_secondtimer.SetTimer(1.0f);
    }

    /// <summary>
    /// Closes this panel first, then reopens the main panel for the current state. In any state
    /// other than Battle or Home, nothing is opened.
    /// </summary>
    void OnClickBack(CButton button)
    {
        Close();

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            //打开战斗面板
            SingletonObject<BattleInfoMediator>.GetInst().Open();
        }
        else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
        {
            SingletonObject<HomeMainMediator>.GetInst().Open();
        }
    }

    /// <summary>
    /// Builds the rule text from text 9000090, three line breaks, then a colour-tagged line of text
    /// 9000091 followed by the maximum level, and hands it to RuleMediator.
    /// </summary>
    void OnClickExplain(CButton button)
    {
        string text = Common.GetText(9000090);
        text += "\n\n\n";
        text += "[47ffff]" + Common.GetText(9000091) + SingletonObject<AvatarDataManager>.GetInst().GetMaxLevel() + "[-]";
        SingletonObject<RuleMediator>.GetInst().SetRule(text);
    }

    /// <summary>
    /// All five tab handlers follow this pattern: set the subtree's visibility to the tab state,
    /// refresh the sub-panel when checked, and close it when unchecked.
    /// </summary>
    void OnItemChange(CCheckbox checkbox, bool state)
    {
        if (m_bagTrans)
        {
            m_bagTrans.gameObject.SetActive(state);
        }

        if (state == true)
        {
            m_itemInfoPanel.UpdatePanel();
        }
        else
        {
            m_itemInfoPanel.Close();
        }
    }

    void OnSkillChange(CCheckbox checkbox, bool state)
    {
        if (m_skillTrans)
        {
            m_skillTrans.gameObject.SetActive(state);
        }

        if (state == true)
        {
            m_skillInfoPanel.UpdatePanel();
        }
        else
        {
            m_skillInfoPanel.Close();
        }
    }

    //符文界面
    void OnFuwenChange(CCheckbox checkbox, bool state)
    {
        if (m_fuwenTrans)
        {
            m_fuwenTrans.gameObject.SetActive(state);
        }

        if (state)
        {
            m_fuwenPanel.UpdatePanel();
        }
        else
        {
            m_fuwenPanel.Close();
        }
    }

    //神兵界面
    void OnWeaponChange(CCheckbox checkbox, bool state)
    {
        if (m_weaponTrans)
        {
            m_weaponTrans.gameObject.SetActive(state);
        }

        if (state)
        {
            m_weaponPanel.UpdatePanel();
        }
        else
        {
            m_weaponPanel.Close();
        }
    }

    void OnDetailChange(CCheckbox checkbox, bool state)
    {
        if (m_detailTrans)
        {
            m_detailTrans.gameObject.SetActive(state);
        }

        if (state == true)
        {
            m_detailPanel.UpdatePanel();
        }
        else
        {
            m_detailPanel.Close();
        }
    }

    /// <summary>
    /// Base labels come first, then each sub-panel's labels, then the tab captions from their text
    /// ids. Tabs that are not yet bound are skipped.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        m_itemInfoPanel.ResetLabelLanguage();
        m_skillInfoPanel.ResetLabelLanguage();
        m_detailPanel.ResetLabelLanguage();
        m_fuwenPanel.ResetLabelLanguage();
        m_weaponPanel.ResetLabelLanguage();

        if (cb_item != null)
        {
            cb_item.Text = Common.GetText(2000041);
        }

        if (cb_skill != null)
        {
            cb_skill.Text = Common.GetText(2000042);
        }

        if (cb_detail != null)
        {
            cb_detail.Text = Common.GetText(2000043);
        }

        if (cb_fuwen != null)
        {
            cb_fuwen.Text = Common.GetText(5500003);
        }

        if (cb_weapon != null)
        {
            cb_weapon.Text = Common.GetText(5700011);
        }
    }

    /// <summary>
    /// Fills only the first slot whose EquipPos equals the item's Pos and plays its particle. An
    /// item with no matching position changes nothing.
    /// </summary>
    public void DoEquip(ItemData itemData)
    {
        for (int i = 0; i < 9; i++)
        {
            if (m_equipComponentArray[i].EquipPos == (eEquipPos)itemData.Pos)
            {
                m_equipComponentArray[i].SetEquipInfo(itemData);
                m_equipComponentArray[i].CreatreParticle();

                break;
            }
        }
    }

    /// <summary>
    /// Empties the matching slot, if there is one. The detail panel is refreshed either way, so the
    /// attributes reflect the removal.
    /// </summary>
    public void RemoveEquip(int nPos)
    {
        for (int i = 0; i < 9; i++)
        {
            if (m_equipComponentArray[i].EquipPos == (eEquipPos)nPos)
            {
                m_equipComponentArray[i].SetEquipInfo(null);

                break;
            }
        }
        //删除装备需要刷新属性
        m_detailPanel.UpdatePanel();
    }

    /// <summary>
    /// In battle, live HP and MP come from Avatar. At home, the character card's max HP and max MP
    /// serve as both the current and the maximum value, so both bars show full. At home, nothing
    /// happens if the player's static info is missing. In any other state the bars are left
    /// unchanged.
    /// </summary>
    public void UpdateHpAndMp()
    {
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar pPlayer = SingletonObject<Avatar>.GetInst();
            Int64 hp = pPlayer.GetHp();
            Int64 nMaxHp = pPlayer.GetMaxHp();
            Int64 mp = pPlayer.GetMp();
            Int64 nMaxMp = pPlayer.GetMaxMp();

            SetHPValue(hp, nMaxHp);
            SetEnergyValue(mp, nMaxMp);
        }
        else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
        {
            AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            Int32 myLevel = myAvatarData.Level;
            Int32 uiPlayerID = myAvatarData.PlayerID;
            PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
            if (playerContent == null)
            {
                return;
            }

            stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
            Int64 hp = (Int64)card.GetAttr(EnumAttr.ATTR_MAXHP);
            Int64 nMaxHp = (Int64)card.GetAttr(EnumAttr.ATTR_MAXHP);
            Int64 mp = (Int64)card.GetAttr(EnumAttr.ATTR_MAXMP);
            Int64 nMaxMp = (Int64)card.GetAttr(EnumAttr.ATTR_MAXMP);

            SetHPValue(hp, nMaxHp);
            SetEnergyValue(mp, nMaxMp);
        }
    }

    public override void Update()
    {
        base.Update();

        if(m_itemInfoPanel != null)
        {
            m_itemInfoPanel.Update();
        }
    }

    /// <summary>
    /// Returns before any display update if the player's static info is missing. Otherwise it fills
    /// the bars, name, experience, model, blur and equipment, in that order.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        Int32 uiPlayerID = myAvatarData.PlayerID;
        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
        if (playerContent == null)
        {
            return;
        }

        UpdateHpAndMp();
        lab_avatarName.Text = Common.GetText(playerContent.NpcName);
        UpdateExp();
        CreateAvatar(uiPlayerID);

        //气泡效果
        OpenEffect();

        //装备信息
        List<ItemData> equipItems = myAvatarData.EquipData;
        // Every slot is cleared first, so a slot whose item is no longer equipped does not keep
        // old data.
        for (int i = 0; i < 9; i++)
        {
            m_equipComponentArray[i].SetEquipInfo(null);
        }

        for (int i = 0; i < equipItems.Count; ++i )
        {
            int nEquipPos = equipItems[i].Pos;
            // Pos 1 to 9 maps to index Pos − 1. For example, Pos 9 goes to index 8, the holiday
            // slot, while Pos 0 or 10 is ignored.
            if (nEquipPos >= 1 && nEquipPos <= m_equipComponentArray.Length)
            {
                m_equipComponentArray[nEquipPos - 1].SetEquipInfo(equipItems[i]);
            }
        }

        // While the panel is open, a tab cannot be unchecked into a state with none selected.
        // Checking the item tab then opens the bag by default. Close sets these flags back to
        // true.
        cb_item.MyCheckBox.optionCanBeNone = false;
        cb_fuwen.MyCheckBox.optionCanBeNone = false;
        cb_skill.MyCheckBox.optionCanBeNone = false;
        cb_detail.MyCheckBox.optionCanBeNone = false;
        cb_weapon.MyCheckBox.optionCanBeNone = false;

        cb_item.IsChecked = true;

        // Avatar movement and the battle scene stay paused while this panel is open. Close resumes
        // them.
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
            SingletonObject<BattleScene>.GetInst().Pause(true);
        }
    }

    /// <summary>
    /// The blur is added only when the orthographic UI camera exists. Close removes it through
    /// eImageEffect.FastBlur.
    /// </summary>
    public override void OpenEffect()
    {
        Camera m_camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != m_camera)
        {
            //bg中使用的shader是有透明度的，图像效果不能添加到bg上, 否则将直接使用原画面, 无图像效果
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                new ImageEffectParamFastBlur(m_camera),
                8);
        }
    }

    /// <summary>
    /// Does nothing while the panel is closed. The bar takes cur / max as a float; for example, 750
    /// / 1000 gives 0.75, and the label reads "750 / 1000".
    /// </summary>
    public void SetHPValue(Int64 curHP, Int64 maxHP)
    {
        if (!this.IsOpen)
            return;

        float scale = ((float)curHP * 1.0f) / ((float)maxHP * 1.0f);

        if (hpProgessBar != null)
        {
            hpProgessBar.SetValue(scale);
        }

        if (lab_avatarHp != null)
        {
            lab_avatarHp.Text = curHP.ToString() + " / " + maxHP.ToString();
        }
    }

    /// <summary>
    /// Same pattern as SetHPValue, applied to the MP bar and label.
    /// </summary>
    public void SetEnergyValue(Int64 curEnergy, Int64 maxEnergy)
    {
        if (!this.IsOpen)
            return;

        float scale = ((float)curEnergy * 1.0f) / ((float)maxEnergy * 1.0f);

        if (mpProgessBar != null)
        {
            mpProgessBar.SetValue(scale);
        }

        if (lab_avatarMp != null)
        {
            lab_avatarMp.Text = curEnergy.ToString() + " / " + maxEnergy.ToString();
        }
    }

    /// <summary>
    /// Writes a label such as "Lv 12(EXP:a/b)", where a is the current experience and b is the
    /// maximum experience for the current level, both formatted by Common.ShowNum.
    /// </summary>
    public void UpdateExp()
    {
        if (!this.IsOpen)
            return;

        AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;

        Int64 curExp = Convert.ToInt64(data.Exp);
        Int64 maxExp = SingletonObject<AvatarDataManager>.GetInst().GetMaxExp(data.Level);

        lab_avatarLevel.Text = "Lv " + data.Level + "(EXP:" + Common.ShowNum(curExp) + "/" + Common.ShowNum(maxExp) + ")";
    }

    /// <summary>
    /// Any earlier loader is released before a new one is built, so a reopen shows a single model.
    /// The completion callback is assigned before CreatPartner starts loading.
    /// </summary>
    void CreateAvatar(Int32 uiPlayerID)
    {
        if (avatarLoad != null)
        {
            avatarLoad.Release();
            avatarLoad = null;
        }
        // After the release above, avatarLoad is always null here, so a new loader is made on
        // every call.
        if (avatarLoad == null)
        {
            avatarLoad = new AvatarLoading();
        }
        avatarLoad.Init();
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = new Vector3(0.94f, 0.0f, 1.74f);        
        avatarLoad.CreatPartner(uiPlayerID,
            SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice));
        avatarLoad.SetUITexture = tex_avatarIcon;
        avatarLoad.Depth = 18;

        avatarLoad.GetCamera.cullingMask = 133632;
    }
    /// <summary>
    /// Skips the setup if the loader or its model is gone. An existing MuoseSpin is re-enabled;
    /// otherwise one is added with speed 10, driven by the loader's camera.
    /// </summary>
    void AvatarLoadComplete()
    {
        if (avatarLoad == null || avatarLoad.avatarObj == null)
        {
            return;
        }

        MuoseSpin muose = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
        if (muose == null)
        {
            muose = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
            muose.speed = 10.0f;
            muose.mCamera = avatarLoad.GetCamera;
        }
        else
        {
            muose.enabled = true;
        }
        avatarLoad.avatarObj.transform.localPosition = new Vector3(0f, -0.77f, 5.34f);
        avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 160f, 0f));

        // The CharacterController is disabled. Its height picks the scale: a height of 3 gives
        // 0.6, and a height of 1.8 gives 0.8.
        CharacterController p_controller = avatarLoad.avatarObj.GetComponent<CharacterController>();
        if (p_controller != null)
        {
            p_controller.enabled = false;

            if (p_controller.height >= 2.5f)
            {
                avatarLoad.avatarObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else
            {
                avatarLoad.avatarObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
        if (muose != null) { muose.enabled = true; }

        //为模型添加一个触摸事件
        BoxCollider boxCollider = avatarLoad.avatarObj.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0f, 1.5f, 0f);
        boxCollider.size = new Vector3(2f, 3f, 2f);
    }

    /// <summary>
    /// Removes the added collider if the model still exists, then releases the loader and drops the
    /// reference, so the next CreateAvatar starts fresh.
    /// </summary>
    void ReleaseAvatar()
    {
        if (avatarLoad != null)
        {
            BoxCollider boxCollider = avatarLoad.avatarObj != null ? avatarLoad.avatarObj.GetComponent<BoxCollider>() : null;
            if (boxCollider != null)
            {
                UnityEngine.Object.Destroy(boxCollider);
            }

            avatarLoad.Release();
            avatarLoad = null;
        }
    }

    /// <summary>
    /// Allowing none before unchecking lets every tab end unchecked. Each uncheck runs its handler,
    /// which hides that tab's subtree.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);

        cb_item.MyCheckBox.optionCanBeNone = true;
        cb_fuwen.MyCheckBox.optionCanBeNone = true;
        cb_skill.MyCheckBox.optionCanBeNone = true;
        cb_detail.MyCheckBox.optionCanBeNone = true;
        cb_weapon.MyCheckBox.optionCanBeNone = true;

        cb_weapon.IsChecked = false;
        cb_fuwen.IsChecked = false;
        cb_skill.IsChecked = false;
        cb_detail.IsChecked = false;
        cb_item.IsChecked = false;

        // The sub-panels are closed directly as well as through the tab handlers. Then the model,
        // the blur and the battle pause are undone.
        m_itemInfoPanel.Close();
        m_skillInfoPanel.Close();
        m_detailPanel.Close();
        m_fuwenPanel.Close();

        ReleaseAvatar();

        //恢复正常效果
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            SingletonObject<BattleScene>.GetInst().Pause(false);
        }
    }

    /// <summary>
    /// Gives callers access to this mediator's own BagPanel instance.
    /// </summary>
    public BagPanel MyBagPanel
    {
        get { return m_itemInfoPanel; }
    }
}

/// <summary>
/// Skill tab: three active skill slots, a variable number of passive slots, a talent icon with a
/// long-press tooltip, and the remaining skill points.
/// </summary>
public class SkillPanel
{
    /// <summary>
    /// Set by Init. ResetLabelLanguage looks up its static labels on this panel.
    /// </summary>
    private CPanel m_panel;
    private BaseMediator m_parentMediator;

    #region UI控件
    CUITexture tex_tianfu;
    CButton btn_tianfu;

    CDynamicComponent m_zhudongComponent;
    CDynamicComponent m_beidongComponent;

    CLabel lab_skillpoint;
    CButton btn_resetZhudong;
    CButton btn_resetBeidong;
    CLabel lab_resetbeidong;//背景板，表示重置被动技能
    #endregion

    /// <summary>
    /// Both lists are rebuilt on every UpdatePanel. A slot's list index equals the Pos of the skill
    /// placed in it.
    /// </summary>
    List<ZhuDongComponent> m_zhudongList = new List<ZhuDongComponent>();
    List<BeiDongComponent> m_beidongList = new List<BeiDongComponent>();

    public SkillPanel()
    {

    }

    //被动技能位置
    static Vector3[] m_beidongPos = new Vector3[]
    {
        new Vector3(104.11f, 8.3f, 0),
        new Vector3(17.5f, -41.8f, 0),
        new Vector3(17.6f, -134.4f, 0),
        new Vector3(104.11f, -176.35f, 0),
        new Vector3(189.8f, -136.3f, 0),
        new Vector3(190.8f, -41.82f, 0),
        new Vector3(104.11f, -84.2f, 0)
    };

    /// <summary>
    /// Must run before UpdatePanel or ResetLabelLanguage, because it binds every control they use.
    /// The active-skill reset button is hidden from the start.
    /// </summary>
    public void Init(BaseMediator parentMediator, CPanel panel)
    {
        m_parentMediator = parentMediator;
        m_panel = panel;

        m_zhudongComponent = panel.GetElementBase("(DynamicComponent)zhudongskill", true) as CDynamicComponent;
        m_beidongComponent = panel.GetElementBase("(DynamicComponent)beidongskill", true) as CDynamicComponent;

        tex_tianfu = panel.GetElementBase("(Texture)tianfu", true) as CUITexture;
        btn_tianfu = panel.GetElementBase("(Button)tianfu", true) as CButton;
        btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
        btn_tianfu.IntervalTime = 10000.0f; //长时间点击的检测时间
        btn_tianfu.PressTime = 0.2f;        //长时间点击才会调用

        lab_skillpoint = panel.GetElementBase("(Label)skillpoint", true) as CLabel;
        btn_resetZhudong = panel.GetElementBase("(Button)resetzhudong", true) as CButton;
        btn_resetZhudong.SetClickDelegate(OnClickResetZhudong);
        btn_resetZhudong.SetActive(false);
        btn_resetBeidong = panel.GetElementBase("(Button)resetbeidong", true) as CButton;
        btn_resetBeidong.SetClickDelegate(OnClickResetBeidong);

        lab_resetbeidong = panel.GetElementBase("(Label)resetbeidong", true) as CLabel;  
    }

    /// <summary>
    /// Index has the form "SkillUpID$n" and is set by UpdatePanel to the talent's id plus "$1". For
    /// example, "1203$1" looks up id 1203 and passes byte 1. A press shows the tip; a release
    /// closes it.
    /// </summary>
    void OnTianfuPress(CButton button, bool pressed)
    {
        string[] strs = button.Index.Split('$');
        if (strs.Length < 2) { return; }

        SkillUpContent skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert_Convert.ToInt32(strs[0]) );
        if (skillUpInfo == null)
        {
            return;
        }

        if (pressed)
        {
            SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillUpInfo, MyConvert_Convert.ToByte(strs[1]), (byte)1);
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    void OnClickResetZhudong(CButton button)
    {

    }

    /// <summary>
    /// Asks for confirmation. On OK, every skill whose SkillType is 0 calls deleteKey, is removed
    /// from the avatar's local skill list, and the tab is refreshed.
    /// </summary>
    void OnClickResetBeidong(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(
                PopFrameType.okCancelButton,
                Common.GetText(9000049),
                delegate(PopFrameMediator.ClickType clickType)
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        List<SkillData> allSkillDatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
                        for (int j = 0; j < allSkillDatas.Count; ++j)
                        {
                            SkillUpContent skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(allSkillDatas[j].SkillUpID);
                            if (skillUpInfo == null)
                            {
                                continue;
                            }

                            if (skillUpInfo.SkillType == 0)
                            {
                                allSkillDatas[j].deleteKey();
                                allSkillDatas.RemoveAt(j);
                                // Steps back after RemoveAt so the next skill is not skipped. For
                                // example, with [A, B] and A removed at j = 0, j becomes −1, then
                                // 0, and B is checked.
                                j--;
                            }
                        }

                        UpdatePanel();
                    }
                }, true);
    }

    public void ResetLabelLanguage()
    {
        Common.SetStaticLabel(m_panel, "(Label)tianfu", 2000012);
        Common.SetStaticLabel(m_panel, "(Label)skill_zhudong", 2000046);
        Common.SetStaticLabel(m_panel, "(Label)skill_beidong", 2000047);

        lab_resetbeidong.Text = Common.GetText(9000081);
    }

    /// <summary>
    /// Clears and recreates every slot, then places the skills only when the player's static info
    /// exists. Skills without SkillUp data, or with an out-of-range Pos, are skipped.
    /// </summary>
    public void UpdatePanel()
    {
        m_zhudongComponent.ClearItem();
        m_zhudongList.Clear();

        // There are always three active slots. The number of passive slots comes from
        // SkillManager.GetMaxBeidongNum.
        for (int i = 0; i < 3; ++i)
        {
            ZhuDongComponent skill = new ZhuDongComponent(this, m_zhudongComponent);
            m_zhudongList.Add(skill);
        }
        m_zhudongComponent.RepositionNow(true);

        m_beidongComponent.ClearItem();
        m_beidongList.Clear();

        int maxBeiDongNum = SingletonObject<SkillManager>.GetInst().GetMaxBeidongNum();
        for (int i = 0; i < maxBeiDongNum; ++i)
        {
            BeiDongComponent skill = new BeiDongComponent(m_beidongComponent, m_parentMediator);
            if (i < m_beidongPos.Length)
            {
                skill.SetPosition(m_beidongPos[i]);
            }
            m_beidongList.Add(skill);
        }

        Int32 uiPlayerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
        if (playerContent != null)
        {
            foreach (ZhuDongComponent skill in m_zhudongList)
            {
                skill.Clear();
            }

            foreach (BeiDongComponent skill in m_beidongList)
            {
                skill.Clear();
            }

            List<SkillData> allSkillDatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
            for (int i = 0; i < allSkillDatas.Count; ++i)
            {
                SkillData persisteData = allSkillDatas[i];

                SkillUpContent skillUpInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(persisteData.SkillUpID);
                if (skillUpInfo == null)
                {
                    continue;
                }

                if (skillUpInfo.SkillType == (Byte)eSkillType.SkillType_MainSkill)
                {
                    //主动技能
                    if (persisteData.Pos < m_zhudongList.Count && persisteData.Pos >= 0)
                    {
                        m_zhudongList[persisteData.Pos].SetSkill(persisteData);
                    }
                }
                else if (skillUpInfo.SkillType == (Byte)eSkillType.SkillType_PassiveSkill)
                {
                    //被动技能
                    if (persisteData.Pos < m_beidongList.Count && persisteData.Pos >= 0)
                    {
                        m_beidongList[persisteData.Pos].SetSkillData(persisteData);
                    }
                }
                else if (skillUpInfo.SkillType == (Byte)eSkillType.SkillType_Talent)
                {
                    //天赋技能
                    UITool.LoadIconTexture(tex_tianfu, skillUpInfo.SkillIcon, eResType.ItemOrEquip);

                    // The "$1" suffix becomes the second field that OnTianfuPress reads.
                    btn_tianfu.Index = persisteData.SkillUpID.ToString() + "$1";
                }
            }
            UpdateSkillPoint();

            Int32 level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
            // The passive reset button and its label appear only below level 100.
            if (level < 100)
            {
                btn_resetBeidong.SetActive(true);
                lab_resetbeidong.SetActive(true);
            }
            else
            {
                btn_resetBeidong.SetActive(false);
                lab_resetbeidong.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the points as "X 5", then lets each active slot decide whether its level-up control is
    /// active.
    /// </summary>
    public void UpdateSkillPoint()
    {
        Int32 skillPoint = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint;
        {
            lab_skillpoint.Text = "X " + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint;
        }

        foreach (ZhuDongComponent skill in m_zhudongList)
        {
            skill.CheckAddlevelActive();
        }
    }

    /// <summary>
    /// The skill tab's visibility is handled by the mediator's tab handler, not here.
    /// </summary>
    public void Close()
    {
    }
}
