/*
 * Runs the mercenary management panel: a left list of the player's mercenaries, a centre view with
 * the selected one's stats, stars and a 3D model, and a right area that switches between an
 * attribute page and a skill page. Opening the panel rebuilds the list, and each row's checkbox
 * calls back into InitMercenaryInfo, which fills the centre and right areas and loads the model.
 * The evolve, promote, fight, fire and refresh actions each change data through MercenaryManager
 * or AvatarDataManager and then rebuild the list so the views match. Close undoes what UpdatePanel
 * set up: the blur, the model and, in battle, the pause. m_currData holds the current selection
 * and is shared by every handler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mediator for the mercenary panel; the fields are filled once in AddEvent and read by every other
/// method.
/// </summary>
public class MercenaryMediator : ResourceMediator
{
    CButton btn_back;
    CButton btn_evolve;
    CButton btn_promotion;
    CButton btn_fight;
    CButton btn_fire;
    CButton btn_tianfu;
    CButton btn_refreshskill;

    CLabel lab_mercenaryNum;
    CLabel lab_name;
    CLabel lab_phyle;
    CLabel lab_level;
    CLabel lab_exp;

    CProgressBar progress_exp;

    CUITexture tex_bg;
    CUITexture tex_model;
    CUITexture tex_tianfu;

    CSprite spr_hpRate;
    CSprite spr_attackRate;
    CSprite spr_defenceRate;

    CDynamicComponent m_mercenaryComponent;
    CDynamicComponent m_starComponent;
    CDynamicComponent m_attrComponent;
    CDynamicComponent m_zhudongSkillComponent;
    CDynamicComponent m_beidongSkillComponent;

    UIScrollView m_attrScrollView;

    CCheckbox check_attr;
    CCheckbox check_skill;

    /// <summary>
    /// Loader for the 3D model shown in tex_model; CreateNpc replaces it and Close releases it.
    /// </summary>
    NpcLoading m_avatarLoading;

    /// <summary>
    /// Passive skill rows kept alongside m_beidongSkillComponent so UpdateSkillData can refresh
    /// them in place without recreating the items.
    /// </summary>
    List<MercenaryBeidongSkill> m_beidongSkillList = new List<MercenaryBeidongSkill>();
    /// <summary>
    /// One entry per list row, in list order; OnClickFire reads entry 0 to pick a new selection
    /// after a removal.
    /// </summary>
    List<MercenaryComponent> m_mercenaryList = new List<MercenaryComponent>();

    GameObject m_leftObj;
    GameObject m_centerObj;
    GameObject m_rightObj;
    GameObject obj_attr;
    GameObject obj_skill;
    /// <summary>
    /// The mercenary whose details are shown; it is null until a row is selected and is reset to
    /// null by InitMercenaryInfo(null, ...).
    /// </summary>
    MercenaryData m_currData;

    /// <summary>
    /// When true the panel is in a view-only mode: there is no list, no gold button and no action
    /// buttons, and closing returns to the shop or the battle info.
    /// </summary>
    bool m_bFromShop;
    /// <summary>
    /// Index of the row that InitData checks when it rebuilds the list; rows write it on selection,
    /// and UpdatePanel resets it to 0 on every open.
    /// </summary>
    int m_selectIndex;

    /// <summary>
    /// Write-only flag read by UpdatePanel, InitData, InitMercenaryInfo, OnAttrStateChange and
    /// OnClickClose, so it has to be set before the panel opens.
    /// </summary>
    public bool FromShop
    {
        set { m_bFromShop = value; }
    }

    /// <summary>
    /// Setting this before opening has no effect, because UpdatePanel overwrites it with 0; between
    /// rebuilds, MercenaryComponent sets it so that InitData keeps the same row selected.
    /// </summary>
    public int SelectIndex
    {
        set { m_selectIndex = value; }
    }
    /// <summary>
    /// Passes the panel name, three flags and the names of the component templates used here to
    /// ResourceMediator; "component_mercenary_select" is the template that MercenaryComponent
    /// instantiates.
    /// </summary>
    public MercenaryMediator()
        : base("panel_ui_mercenary", true, false, false, "component_mercenary_select", "component_mercenary_star", "(Button)detailattr", "component_mercenary_zhudong", "component_mercenary_beidong")
    {

    }

    /// <summary>
    /// Looks up each widget by its typed element name and attaches the handlers; the other methods
    /// dereference these fields with no null checks.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickClose);
        btn_evolve = panel.GetElementBase("(Button)evolve", true) as CButton;
        btn_evolve.SetClickDelegate(OnClickEvolve);
        btn_promotion = panel.GetElementBase("(Button)promotion", true) as CButton;
        btn_promotion.SetClickDelegate(OnClickPromotion);
        btn_fight = panel.GetElementBase("(Button)fight", true) as CButton;
        btn_fight.SetClickDelegate(OnClickFight);
        btn_fire = panel.GetElementBase("(Button)fire", true) as CButton;
        btn_fire.SetClickDelegate(OnClickFire);
        btn_tianfu = panel.GetElementBase("(Button)tianfu", true) as CButton;
        // The talent button uses a press-duration delegate rather than a click, so OnTianfuPress
        // receives true on press and false on release and shows the tip only while the button is
        // held.
        btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
        btn_tianfu.IntervalTime = 10000;
        btn_tianfu.PressTime = 0.2f;

        btn_refreshskill = panel.GetElementBase("(Button)refreshskill", true) as CButton;
        btn_refreshskill.SetClickDelegate(OnClickRefreshSkill);

        lab_mercenaryNum = panel.GetElementBase("(Label)mercenarynum", true) as CLabel;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_phyle = panel.GetElementBase("(Label)phyle", true) as CLabel;
        lab_level = panel.GetElementBase("(Label)level", true) as CLabel;
        lab_exp = panel.GetElementBase("(Label)exp", true) as CLabel;

        progress_exp = panel.GetElementBase("(ProgressBar)exp", true) as CProgressBar;

        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
        tex_model = panel.GetElementBase("(Texture)model", true) as CUITexture;
        tex_tianfu = panel.GetElementBase("(Texture)tianfu", true) as CUITexture;

        m_mercenaryComponent = panel.GetElementBase("(DynamicComponent)mercenarycomponent", true) as CDynamicComponent;
        m_starComponent = panel.GetElementBase("(DynamicComponent)mercenarystar", true) as CDynamicComponent;
        m_attrComponent = panel.GetElementBase("(DynamicComponent)detailgrid", true) as CDynamicComponent;
        m_zhudongSkillComponent = panel.GetElementBase("(DynamicComponent)zhudongskill", true) as CDynamicComponent;
        m_beidongSkillComponent = panel.GetElementBase("(DynamicComponent)beidongskill", true) as CDynamicComponent;

        // The attribute grid's parent holds the scroll view, which each DetailComponent row
        // receives in AddAttr.
        m_attrScrollView = m_attrComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();

        check_attr = panel.GetElementBase("(Toggle)attr", true) as CCheckbox;
        // Both toggles share eToggleGroup.Mercenary, so checking one unchecks the other; that is
        // how the right side switches between the detail page and the skill page.
        check_attr.SetStateChange(OnAttrStateChange, eToggleGroup.Mercenary, 0);
        check_skill = panel.GetElementBase("(Toggle)skill", true) as CCheckbox;
        check_skill.SetStateChange(OnSkillStateChange, eToggleGroup.Mercenary, 0);

        m_leftObj = panel.FindChild("left");
        m_centerObj = panel.FindChild("center");
        m_rightObj = panel.FindChild("right");

        // The two pages that OnAttrStateChange and OnSkillStateChange show and hide in turn.
        obj_attr = m_rightObj.transform.Find("detail").gameObject;
        obj_skill = m_rightObj.transform.Find("skill").gameObject;

        spr_hpRate = panel.GetElementBase("(Sprite)hprate", true) as CSprite;
        spr_attackRate = panel.GetElementBase("(Sprite)attackrate", true) as CSprite;
        spr_defenceRate = panel.GetElementBase("(Sprite)defencerate", true) as CSprite;
    }

    /// <summary>
    /// Fills the fixed texts from localized text IDs; each activate/deactivate label pair gets the
    /// same ID because the pair covers the two visual states of one toggle.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)mercenarylist", 3800007);
        Common.SetStaticLabel(panel, "(Label)choiceequip", 3800008);

        btn_evolve.Text = Common.GetText(3800010);
        Common.SetStaticLabel(panel, "(Label)activateattr", 3800011);
        Common.SetStaticLabel(panel, "(Label)deactivateattr", 3800011);
        Common.SetStaticLabel(panel, "(Label)activateskill", 1090009);
        Common.SetStaticLabel(panel, "(Label)deactivateskill", 1090009);
        Common.SetStaticLabel(panel, "(Label)tianfu", 2000084);
        Common.SetStaticLabel(panel, "(Label)skill_zhudong", 1090009);
        Common.SetStaticLabel(panel, "(Label)skill_beidong", 2000081);
        Common.SetStaticLabel(panel, "(Label)hprate", 3900107);
        Common.SetStaticLabel(panel, "(Label)attackrate", 3900108);
        Common.SetStaticLabel(panel, "(Label)defencerate", 3900109);
        btn_fire.Text = Common.GetText(3800014);
        btn_promotion.Text = Common.GetText(3800026);

    }

    /// <summary>
    /// Runs on each open: it resets the selection to the first row, adds the blur, sets the gold
    /// button, forces the skill tab, rebuilds the list and pauses battle if needed.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null);

        m_selectIndex = 0;
        OpenEffect();

        if (m_bFromShop)
        {
            // btn_gold comes from the base mediator; it is hidden in the view-only mode opened
            // from the shop.
            btn_gold.SetActive(false);
        }
        else
        {
            btn_gold.SetActive(true);
        }

        // Allowing no option for a moment lets the skill toggle be set to false inside its group;
        // setting it back to true with the option off then fires a real state change and leaves
        // the skill page as the active tab.
        check_skill.MyCheckBox.optionCanBeNone = true;
        check_skill.IsChecked = false;
        check_skill.MyCheckBox.optionCanBeNone = false;
        check_skill.IsChecked = true;

        // Runs after the tab is set, so the row that InitData selects calls InitMercenaryInfo,
        // which sees check_skill checked and fills the skill page for that mercenary.
        InitData();

        // The pause is undone in Close, under the same battle-state check.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
            SingletonObject<BattleScene>.GetInst().Pause(true);
        }
    }

    /// <summary>
    /// Rebuilds the left list from the avatar's mercenary data and hides the centre and right
    /// areas; they reappear only once InitMercenaryInfo gets a non-null mercenary with valid static
    /// info.
    /// </summary>
    void InitData()
    {
        List<MercenaryData> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        m_mercenaryComponent.ClearItem();
        m_mercenaryList.Clear();
        m_centerObj.SetActive(false);
        m_rightObj.SetActive(false);

        // In shop mode the list is not built, so nothing here selects a row, and the centre and
        // right areas stay hidden until InitMercenaryInfo is called directly.
        if (m_bFromShop)
        {
            m_leftObj.SetActive(false);
            btn_refreshskill.SetActive(false);
        }
        else
        {
            m_leftObj.SetActive(true);
            btn_refreshskill.SetActive(true);
            int pos = 0;
            // Each row gets its position in the list, and the row whose position equals
            // m_selectIndex checks itself and so shows its details. For example, with 3
            // mercenaries and m_selectIndex 1 the second row is selected; with m_selectIndex 5 no
            // row is selected and the detail areas stay hidden.
            foreach (MercenaryData data in list)
            {
                MercenaryComponent mc = new MercenaryComponent(m_mercenaryComponent, data, pos, m_selectIndex);
                ++pos;
                m_mercenaryList.Add(mc);
            }
            m_mercenaryComponent.RepositionNow(true);

            // Shows the count against the literal 10, for example "3 / 10".
            lab_mercenaryNum.Text = list.Count.ToString() + " / " + 10;
        }
    }

    /// <summary>
    /// Blurs the orthographic UI camera behind the panel; Close removes the effect with
    /// CloseEffect(eImageEffect.FastBlur). Nothing is done if that camera does not exist.
    /// </summary>
    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cam)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                new ImageEffectParamFastBlur(cam, 1, 3f, 0.25f), 8);
        }
    }

    /// <summary>
    /// Fills the centre and right areas for one mercenary. isEvolve only reaches the newest star,
    /// and OnClickEvolve is the caller that passes true.
    /// </summary>
    public void InitMercenaryInfo(MercenaryData data, bool isEvolve)
    {
        m_currData = data;

        // A null mercenary clears the view and releases the model, which is the path OnClickFire
        // takes when the last mercenary is fired.
        if (data == null)
        {
            m_centerObj.SetActive(false);
            m_rightObj.SetActive(false);

            if (null != m_avatarLoading)
            {
                m_avatarLoading.Release(eObjectDestroyType.Memory);
            }

            return;
        }

        MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        // With no static entry the method returns early, so m_currData is already updated while
        // the widgets still show the previous mercenary.
        if (null == staticInfo)
        {
            return;
        }

        m_centerObj.SetActive(true);
        m_rightObj.SetActive(true);
        lab_name.Text = Common.GetText(staticInfo.Name);
        lab_name.SetColor(Common.GetQualityColor(staticInfo.Quality));
        lab_phyle.Text = Common.GetText(3800009) + ":" + Common.GetPhyleString((ePhyleType)staticInfo.PhyleType);
        // Each rate sprite is chosen from the mercenary's own rate and element 1 of the matching
        // static array.
        spr_hpRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.HpRate, staticInfo.Hp[1]);
        spr_attackRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.AttackRate, staticInfo.Attack[1]);
        spr_defenceRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.DefenceRate, staticInfo.Defence[1]);

        int nShowLevel = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data);
        int nCurExp = data.Exp;
        int nMaxExp = SingletonObject<MercenaryManager>.GetInst().GetMaxExp(data.Level, staticInfo.MaxLevel);
        lab_level.Text = "Lv." + nShowLevel.ToString();
        lab_exp.Text = nCurExp.ToString() + "/" + nMaxExp;
        // The cast to float avoids integer division; for example 150/300 gives a fill of 0.5
        // rather than 0.
        progress_exp.SetValue((float)nCurExp / nMaxExp);
        // The number of evolutions comes from how many full MaxLevel spans the level has passed.
        // For example, Level 45 with MaxLevel 20 gives 44/20 = 2, and Level 1 gives 0.
        int nEvolveCount = (data.Level - 1) / staticInfo.MaxLevel;
        int nMaxStarCount = SingletonObject<MercenaryManager>.GetInst().GetMaxStar();


        if (m_bFromShop)
        {
            btn_evolve.SetActive(false);
            btn_fight.SetActive(false);
            btn_fire.SetActive(false);
            btn_promotion.SetActive(false);
        }
        else
        {
            // Evolve is offered only when the shown level has reached MaxLevel, the experience is
            // full and the star count is below the maximum. Otherwise promotion is offered only
            // when Quality is 7 and there are at least 20 evolutions; below MaxLevel neither
            // button is offered.
            if (nShowLevel >= staticInfo.MaxLevel)
            {
                if (SingletonObject<MercenaryManager>.GetInst().IsExpMax(m_currData, staticInfo.MaxLevel) && nEvolveCount < nMaxStarCount)
                {
                    btn_evolve.SetActive(true);
                    btn_promotion.SetActive(false);
                }
                else
                {
                    btn_evolve.SetActive(false);
                    if (staticInfo.Quality == 7)
                    {
                        if (nEvolveCount < 20)
                        {
                            btn_promotion.SetActive(false);
                        }
                        else
                        {
                            btn_promotion.SetActive(true);
                        }
                    }
                    else { btn_promotion.SetActive(false); }
                }
            }
            else
            {
                btn_evolve.SetActive(false);
                btn_promotion.SetActive(false);
            }

            btn_fight.SetActive(true);
            btn_fire.SetActive(true);

            // The fight button's text depends on whether this mercenary's Pos equals the avatar's
            // fight position; OnClickFight uses the same comparison to decide which way to toggle.
            if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
            {
                btn_fight.Text = Common.GetText(3800013);
            }
            else
            {
                btn_fight.Text = Common.GetText(3800012);
            }
        }
        m_starComponent.ClearItem();
        // Draws one filled star per evolution, and only the last one receives isEvolve. Each
        // MercenaryStarComponent adds its own item to m_starComponent, so the locals need not be
        // kept.
        for (int i = 0; i < nEvolveCount; ++i)
        {
            if (i == nEvolveCount - 1)
            {
                MercenaryStarComponent msc = new MercenaryStarComponent(m_starComponent, isEvolve, false);
            }
            else
            {
                MercenaryStarComponent msc = new MercenaryStarComponent(m_starComponent, false, false);
            }
        }
        // Fills the remaining slots up to the maximum with stars whose third argument is true. For
        // example, with 2 evolutions and a maximum of 5 there are 2 filled stars and 3 of these.
        for (int i = nEvolveCount; i < nMaxStarCount; ++i)
        {
            MercenaryStarComponent msc = new MercenaryStarComponent(m_starComponent, false, true);
        }
        m_starComponent.RepositionNow(true);

        // Refreshes whichever tab is active so that it shows the newly selected mercenary.
        if (check_skill.IsChecked)
        {
            OnSkillStateChange(check_skill, true);
        }
        else if (check_attr.IsChecked)
        {
            OnAttrStateChange(check_attr, true);
        }

        CreateNpc();
    }



    /// <summary>
    /// Replaces the model loader for m_currData; the earlier loader is released first so that only
    /// one model is held.
    /// </summary>
    void CreateNpc()
    {
        if (m_currData == null)
        {
            return;
        }

        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        m_avatarLoading = new NpcLoading(true);

        m_avatarLoading.Init();

        // The callback is set before CreatNpc, so it is already in place when loading completes.
        m_avatarLoading.loadComplete = NpcLoadComplete;

        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;

        m_avatarLoading.CreatNpc((uint)m_currData.MercenaryID, 1);

        m_avatarLoading.SetUITexture = tex_model;

        // The loader renders into tex_model with depth 18.
        m_avatarLoading.Depth = 18;
    }
    /// <summary>
    /// Runs when the model has loaded; the guards cover a loader that was released or a selection
    /// that was cleared while loading went on.
    /// </summary>
    void NpcLoadComplete()
    {
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null || m_currData == null)
        {
            return;
        }

        MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
        if (staticInfo == null)
        {
            return;
        }

        // A reused model may still have its spin component, so it is enabled again rather than
        // added twice.
        MuoseSpin comp = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (comp == null)
        {
            comp = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            comp.enabled = true;
        }
        comp.speed = 10;
        comp.mCamera = m_avatarLoading.GetCamera;

        // Scales the model by the static Size and sets a fixed position and a 180-degree turn
        // about Y.
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one * staticInfo.Size;
        m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-0.56f, -1.67f, 9f);
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0f));
    }
    /// <summary>
    /// Closes the panel, clears the NPC and weapon factory caches, then opens the screen that leads
    /// back: in shop mode, the battle info in battle or the mercenary shop elsewhere; otherwise the
    /// home screen.
    /// </summary>
    void OnClickClose(CButton button = null)
    {
        Close();
        SingletonObject<NpcFactory>.GetInst().ClearAllMemory(false);
        SingletonObject<WeaponFactory>.GetInst().ClearAllMemory(false);

        if (m_bFromShop)
        {
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
            {
                SingletonObject<BattleInfoMediator>.GetInst().Open();
            }
            else
            {
                SingletonObject<MercenaryShopMediator>.GetInst().OpenDirect();
            }
        }
        else
        {
            SingletonObject<HomeMainMediator>.GetInst().Open();
        }
    }
    /// <summary>
    /// Returns at once if the panel is already closed, so calling it twice does not undo the battle
    /// pause twice or release items twice. It clears every dynamic list, removes the blur, releases
    /// the model and resumes battle, in the reverse of what UpdatePanel set up.
    /// </summary>
    public override void Close(CButton source = null)
    {
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }

        base.Close(source);
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_mercenaryComponent != null)
        {
            m_mercenaryComponent.ClearItem();
        }
        if (m_starComponent != null)
        {
            m_starComponent.ClearItem();
        }
        if (m_zhudongSkillComponent != null)
        {
            m_zhudongSkillComponent.ClearItem();
        }
        if (m_beidongSkillComponent != null)
        {
            m_beidongSkillComponent.ClearItem();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
        m_mercenaryList.Clear();

        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            SingletonObject<BattleScene>.GetInst().Pause(false);
        }
    }


    /// <summary>
    /// Asks for confirmation and then evolves the selected mercenary; the prompt shows the item
    /// cost from static Cost[0] (item ID) and Cost[1] (count) together with the gold price.
    /// </summary>
    void OnClickEvolve(CButton button = null)
    {
        if (m_currData == null)
        {
            return;
        }

        MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
        if (staticInfo == null)
        {
            return;
        }

        int itemID = staticInfo.Cost[0];
        int itemCount = staticInfo.Cost[1];


        ItemContent itemStaticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (itemStaticInfo == null)
        {
            return;
        }

        Color mercenaryNameColor = Common.GetQualityColor(staticInfo.Quality);
        // Wraps the name in the colour markup used by the labels, the same form as the list rows.
        string strMercenaryName = "[" + Common.GetColorString(mercenaryNameColor) + "]" + Common.GetText(staticInfo.Name) + "[-]";

        int evolveGold = SingletonObject<MercenaryManager>.GetInst().GetEvolvePrice(m_currData, staticInfo.MaxLevel);
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                                                                    Common.GetTextS(3800015, itemCount, Common.GetText(itemStaticInfo.Name), evolveGold, strMercenaryName),
                                                                    delegate(PopFrameMediator.ClickType clickType)
                                                                    {
                                                                        if (clickType == PopFrameMediator.ClickType.clickOk)
                                                                        {
                                                                            // Result 0 means success, and -2, -3 and -4 each
                                                                            // have their own response; any other value shows
                                                                            // nothing.
                                                                            int nResult = SingletonObject<MercenaryManager>.GetInst().EvolveMercenary(m_currData);
                                                                            if (nResult == 0)
                                                                            {
                                                                                // InitData re-selects the current row, and its
                                                                                // callback redraws the info with isEvolve false. The
                                                                                // explicit call after it, with isEvolve true, runs
                                                                                // last, so the newest star receives the flag.
                                                                                InitData();
                                                                                InitMercenaryInfo(m_currData, true);

                                                                                // The mercenary that follows the player is reloaded
                                                                                // only in the Home state.
                                                                                if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
                                                                                {
                                                                                    SingletonObject<CPlayer>.GetInst().ReloadMercenary(m_currData);
                                                                                }
                                                                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800017), Color.green);
                                                                            }
                                                                            else if (nResult == -2)
                                                                            {
                                                                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800020), Color.red);
                                                                            }
                                                                            else if (nResult == -3)
                                                                            {
                                                                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800016), Color.red);
                                                                            }
                                                                            else if (nResult == -4)
                                                                            {
                                                                                // The gold check receives the price as a negative
                                                                                // amount.
                                                                                SingletonObject<AvatarDataManager>.GetInst().CheckGold(-evolveGold, this);
                                                                            }

                                                                        }
                                                                    });
    }
    /// <summary>
    /// Asks for confirmation, with the value 10 passed into the prompt text, then calls
    /// FateMercenary; results 0 to -3 each show their own tip, with a sound on -2 and on success.
    /// </summary>
    void OnClickPromotion(CButton button = null)
    {
        if (m_currData == null)
        {
            return;
        }

        MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
        if (staticInfo == null)
        {
            return;
        }

        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(3800021, 10), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                int nResult = SingletonObject<MercenaryManager>.GetInst().FateMercenary(m_currData);
                if (nResult == -1)
                {
                    Common.ShowTip(3800022, Color.red);
                }else if (nResult == -2)
                {
                    Common.ShowTip(3800023, Color.red);
                    SingletonObject<CMusicManager>.GetInst().CreateUISound(8301);
                }else if (nResult == -3){
                    Common.ShowTip(3800025, Color.red);
                }else if (nResult == 0){
                    Common.ShowTip(3800024, Color.green);
                    // The rebuild re-selects the current row, which refreshes the info and loads
                    // the model again through CreateNpc, before the effect is attached to the
                    // loader's avatar object.
                    InitData();
					SingletonObject<CParticleManager>.GetInst().CreateBindEffect(70000117, m_avatarLoading.avatarObj, true);
                    SingletonObject<CMusicManager>.GetInst().CreateUISound(8302);
                }
            }
        });
    }

    /// <summary>
    /// Toggles whether the selected mercenary is the one fighting: if it already holds the fight
    /// position, the value 255 is written there and the player's mercenary is reloaded with null;
    /// otherwise its Pos is written and it is reloaded.
    /// </summary>
    void OnClickFight(CButton button = null)
    {
        if (m_currData.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = 255;
            SingletonObject<CPlayer>.GetInst().ReloadMercenary(null);
        }
        else
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = m_currData.Pos;
            SingletonObject<CPlayer>.GetInst().ReloadMercenary(m_currData);
        }
        // Rebuilding the list updates each row's state sprite, and the reselected row refreshes
        // the fight button text.
        InitData();
    }
    /// <summary>
    /// Asks for confirmation and then dismisses the selected mercenary, reselecting the first
    /// remaining row or clearing the view.
    /// </summary>
    void OnClickFire(CButton button = null)
    {
        if (m_currData == null)
        {
            return;
        }

        MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
        if (staticInfo == null)
        {
            return;
        }

        Color mercenaryNameColor = Common.GetQualityColor(staticInfo.Quality);
        string strMercenaryName = "[" + Common.GetColorString(mercenaryNameColor) + "]" + Common.GetText(staticInfo.Name) + "[-]";

        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                                                                    Common.GetTextS(3800018, strMercenaryName),
                                                                    delegate(PopFrameMediator.ClickType clickType)
                                                                    {
                                                                        if (clickType == PopFrameMediator.ClickType.clickOk)
                                                                        {
                                                                            // Whether the dismissed mercenary is the fighting
                                                                            // one is recorded before FireMercenary runs, because
                                                                            // the check compares against the data as it was
                                                                            // before the removal.
                                                                            bool bFightMercenary = false;
                                                                            MercenaryData currFightMercenary = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
                                                                            if (currFightMercenary != null)
                                                                            {
                                                                                if (m_currData.Pos == currFightMercenary.Pos)
                                                                                {
                                                                                    bFightMercenary = true;
                                                                                }
                                                                            }
                                                                            if (SingletonObject<MercenaryManager>.GetInst().FireMercenary(m_currData))
                                                                            {
                                                                                // After the rebuild, the first row is checked, which
                                                                                // makes it the selection through its callback, and
                                                                                // its info is then drawn again with isEvolve false;
                                                                                // with no rows left the view is cleared.
                                                                                InitData();
                                                                                if (m_mercenaryList.Count > 0)
                                                                                {
                                                                                    m_mercenaryList[0].SetSelect(true);
                                                                                    InitMercenaryInfo(m_mercenaryList[0].Data, false);
                                                                                }
                                                                                else
                                                                                {
                                                                                    InitMercenaryInfo(null, false);
                                                                                }

                                                                                if (bFightMercenary)
                                                                                {
                                                                                    SingletonObject<CPlayer>.GetInst().ReloadMercenary(null);
                                                                                }
                                                                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(3800019, strMercenaryName), Color.white);
                                                                            }
                                                                        }
                                                                    });


    }

    /// <summary>
    /// Asks for confirmation and rerolls the passive skills; only on result 0 is the passive list
    /// rebuilt, and result -1 shows a failure tip.
    /// </summary>
    void OnClickRefreshSkill(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(3900104),
            delegate(PopFrameMediator.ClickType clickType)
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    int nResult = SingletonObject<MercenaryManager>.GetInst().RefreshSkill(m_currData);
                    if (nResult == -1)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3900105), Color.red);
                    }
                    else if (nResult == 0)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3900106), Color.green);

                        SetUnactiveSkill();
                    }
                }
            });
    }

    /// <summary>
    /// Shows the talent skill tip while the button is held and closes it on release. The tip uses
    /// the static PhyleSkill entry with the arguments 1 and 2.
    /// </summary>
    void OnTianfuPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
            if (staticInfo == null)
            {
                return;
            }
            SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(staticInfo.PhyleSkill);
            if (skillContent != null)
            {
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillContent, 1, (byte)2);
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }



    /// <summary>
    /// Builds the attribute page from a character card when the attribute tab becomes active.
    /// </summary>
    void OnAttrStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            obj_attr.SetActive(true);
            obj_skill.SetActive(false);
            m_attrComponent.ClearItem();

            bool bBattle = SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle;
            // The second argument to GetCard is 2 in battle, 0 in shop mode and 1 otherwise;
            // battle is checked first, so shop mode during battle also gives 2.
            byte minAttrType = bBattle ? (byte)2 : (m_bFromShop ? (byte)0 : (byte)1);
            stCharacterCard avatarCard = SingletonObject<MercenaryManager>.GetInst().GetCard(m_currData, minAttrType);

            AddAttr(EnumAttr.ATTR_MAXHP, avatarCard);
            AddAttr(EnumAttr.ATTR_ATTACK, avatarCard);
            AddAttr(EnumAttr.ATTR_DEFENSE, avatarCard);
            AddAttr(EnumAttr.ATTR_CRITRATE, avatarCard);
            AddAttr(EnumAttr.ATTR_CRITHURT, avatarCard);
            // Dodge rate is the only row given an explicit maxValue; the other card rows keep the
            // default of 0.
            AddAttr(EnumAttr.ATTR_DODGERATE, avatarCard, 0.8999999761581421);
            // These rows use the overload that takes a value read beforehand, which passes no
            // maxValue at all.
            AddAttr(EnumAttr.ATTR_SPEED, avatarCard.GetAttr(EnumAttr.ATTR_SPEED));
            AddAttr(EnumAttr.ATTR_ATTACKSPEED, avatarCard);
            double hpRecover = avatarCard.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
            AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, hpRecover);
            AddAttr(EnumAttr.ATTR_HURTREDUCE, avatarCard);
            AddAttr(EnumAttr.ATTR_HURTADD, avatarCard.GetAttr(EnumAttr.ATTR_HURTADD));
            AddAttr(EnumAttr.ATTR_DAMAGERETURN, avatarCard);
            AddAttr(EnumAttr.ATTR_SUCKBLOOD, avatarCard);

            AddAttr(EnumAttr.ATTR_GETEXP, avatarCard);
            AddAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT, avatarCard);
            AddAttr(EnumAttr.ATTR_FIX_DAMAGE, avatarCard);
            AddAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE, avatarCard);

            m_attrComponent.RepositionNow(true);
        }
    }
    /// <summary>
    /// Fills the skill page when the skill tab becomes active: the talent icon, one row per active
    /// skill whose ID is found, then the passive rows.
    /// </summary>
    void OnSkillStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            if (m_currData == null)
            {
                return;
            }
            MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
            if (staticInfo == null)
            {
                return;
            }

            obj_attr.SetActive(false);
            obj_skill.SetActive(true);

            SkillUpContent tianfuContent = HolderManager.m_SkillUpHolder.GetStaticInfo(staticInfo.PhyleSkill);
            if (tianfuContent != null)
            {
                UITool.LoadShieldIcon(eResType.Skill, tex_tianfu, tianfuContent.SkillIcon, eShieldHeadIconType.Round, null);
            }



            List<int> zhudong = staticInfo.ActiveSkillList;
            m_zhudongSkillComponent.ClearItem();
            // Active skill IDs with no static entry are skipped, so the row count can be lower
            // than the count in the static list.
            for (int i = 0, icount = zhudong.Count; i < icount; ++i)
            {
                SkillContent zhudongContent = HolderManager.m_SkillHolder.GetStaticInfo(zhudong[i]);
                if (zhudongContent == null)
                {
                    continue;
                }
                MercenaryZhudongSkill mzs = new MercenaryZhudongSkill(m_zhudongSkillComponent);
                mzs.SetSkill(zhudongContent);
            }
            m_zhudongSkillComponent.RepositionNow(true);

            SetUnactiveSkill();
        }
    }

    /// <summary>
    /// Rebuilds the passive skill rows from the mercenary's current unactive skill list and keeps
    /// m_beidongSkillList in step with them; IDs not found in the SkillUp table are skipped.
    /// </summary>
    void SetUnactiveSkill()
    {
        List<int> beidong = m_currData.UnActiveSkill();
        m_beidongSkillComponent.ClearItem();
        m_beidongSkillList.Clear();
        for (int i = 0, icount = beidong.Count; i < icount; ++i)
        {
            SkillUpContent beidongContent = HolderManager.m_SkillUpHolder.GetStaticInfo(beidong[i]);
            if (beidongContent == null)
            {
                continue;
            }
            MercenaryBeidongSkill mbs = new MercenaryBeidongSkill(m_beidongSkillComponent);
            mbs.SetSkillData(m_currData, beidongContent);
            m_beidongSkillList.Add(mbs);
        }
        m_beidongSkillComponent.RepositionNow(true);
    }

    /// <summary>
    /// Refreshes each existing passive row with the current data and the row's own SkillContent; it
    /// never adds or removes rows, so a change in the set of skills needs SetUnactiveSkill instead.
    /// </summary>
    public void UpdateSkillData()
    {
        for (int i = 0; i < m_beidongSkillList.Count; ++i)
        {
            m_beidongSkillList[i].SetSkillData(m_currData, m_beidongSkillList[i].SkillContent);
        }
    }

    /// <summary>
    /// Adds one row with the value read from the card for attrType and an optional maxValue, scaled
    /// to 0.9.
    /// </summary>
    void AddAttr(EnumAttr attrType, stCharacterCard avatarCard, double maxValue = 0)
    {
        DetailComponent dc = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, avatarCard.GetAttr(attrType), maxValue);
        dc.SetScale(0.9f);
    }
    /// <summary>
    /// Adds one row with a value computed by the caller and no maxValue, scaled like the other
    /// overload.
    /// </summary>
    void AddAttr(EnumAttr attrType, double value)
    {
        DetailComponent dc = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, value);
        dc.SetScale(0.9f);
    }

}
    
/// <summary>
/// One row of the left list; checking its box makes its mercenary the mediator's selection.
/// </summary>
public class MercenaryComponent
{
    CCheckbox checkbox_select;
    CLabel lab_name;
    CSprite spr_state;

    MercenaryData m_data;

    int m_index;

    public MercenaryComponent(CDynamicComponent parent, MercenaryData data, int index, int selectIndex)
    {
        // Creates the row from the "component_mercenary_select" template inside the given list.
        CPanel panel = parent.AddItem("component_mercenary_select");
        m_index = index;
        m_data = data;
        checkbox_select = panel.GetElementBase("(Toggle)select", true) as CCheckbox;
        checkbox_select.SetStateChange(OnStateChange, eToggleGroup.MercenarySelect, 0);
        // Allowing no option while the row is built lets a row start unchecked inside the group.
        // For the selected row, setting false and then true fires a state change, so OnStateChange
        // runs and the mediator shows this mercenary.
        checkbox_select.MyCheckBox.optionCanBeNone = true;
        if (selectIndex == index)
        {
            checkbox_select.IsChecked = false;
            checkbox_select.IsChecked = true;
        }
        else
        {
            checkbox_select.IsChecked = false;
        }
        // With the option off again, the group keeps one row checked from then on.
        checkbox_select.MyCheckBox.optionCanBeNone = false;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        spr_state = panel.GetElementBase("(Sprite)state", true) as CSprite;
        SetInfo(data);
    }

    public MercenaryData Data
    {
        get { return m_data; }
    }

    /// <summary>
    /// Checking the box runs OnStateChange, which records this row's index as the mediator's
    /// SelectIndex and shows its details.
    /// </summary>
    public void SetSelect(bool selected)
    {
        checkbox_select.IsChecked = true;
    }

    /// <summary>
    /// Reacts only to becoming checked; the row that is unchecked at the same moment does nothing.
    /// The mediator is reached through its singleton instance.
    /// </summary>
    void OnStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            SingletonObject<MercenaryMediator>.GetInst().SelectIndex = m_index;
            SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(m_data, false);
        }
    }

    /// <summary>
    /// Shows the name in its quality colour followed by the shown level, and turns the state sprite
    /// on only for the mercenary at the avatar's fight position.
    /// </summary>
    public void SetInfo(MercenaryData data)
    {
        MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (mercenaryContent == null)
        {
            return;
        }

        Color mercenaryNameColor = Common.GetQualityColor(mercenaryContent.Quality);

        lab_name.Text = "[" + Common.GetColorString(mercenaryNameColor) + "]" + Common.GetText(mercenaryContent.Name) + "[-]" + " Lv." + SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data).ToString();

        if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            spr_state.SetActive(true);
        }
        else{
            spr_state.SetActive(false);
        }

        if (mercenaryContent.ShopType == 100)
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsAccountLocked = 2;
        }
    }
}
