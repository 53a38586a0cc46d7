/*
 * Shows a buyable fighter gift pack. Each panel update takes the first granted ID from the shop
 * entry, builds a level-1 MercenaryData from that fighter's static base values, fills the name,
 * phyle and rate sprites, and loads a rotatable 3D model into a texture. Two grouped toggles
 * switch the right side between a stat grid built from a card and the active skill list, and every
 * open is forced onto the skill tab. Paying is refused at 10 owned fighters. The pay callback
 * closes the panel and opens the home screen, while Back reopens the fighter shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryGiftMediator : BaseGiftMediator
{
    private CDynamicComponent m_attrComponent;
    private CDynamicComponent m_zhudongSkillComponent;
    private CUITexture tex_model;
    private CUITexture tex_tianfu;
    private CSprite spr_hpRate;
    private CSprite spr_attackRate;
    private CSprite spr_defenceRate;
    private CLabel lab_phyle;
    private CLabel lab_name;
    private UIScrollView m_attrScrollView;
    private CCheckbox check_attr;
    private CCheckbox check_skill;
    private NpcLoading m_avatarLoading;
    private CButton btn_tianfu;
    private GameObject obj_attr;
    private GameObject obj_skill;
    /// <summary>
    /// Set in InitData from the shop entry; every static lookup in this class uses it.
    /// </summary>
    private int m_mercenaryID;
    /// <summary>
    /// A level-1 preview fighter that the player doesn't own. OnAttrStateChange turns it into a
    /// card, and OnSkillStateChange returns early while it is null.
    /// </summary>
    private MercenaryData m_mercenaryData;

    /// <summary>
    /// Passes the panel name, a fixed number and three component names to BaseGiftMediator.
    /// </summary>
    public MercenaryGiftMediator()
        : base("panel_ui_mercenarygift", 4004, new string[]
        {
            "component_mercenary_zhudong",
            "component_mercenary_beidong",
            "(Button)detailattr"
        })
    {
    }

    /// <summary>
    /// Looks up each widget once. The rest of the class uses these fields without null checks, so
    /// each named element must exist in the panel.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_tianfu = panel.GetElementBase("(Button)tianfu", true) as CButton;
        // The press delegate is called with true on press and false on release. OnTianfuPress uses
        // that to open and close the skill tip.
        btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
        btn_tianfu.IntervalTime = 10000;
        btn_tianfu.PressTime = 0.2f;

        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_phyle = panel.GetElementBase("(Label)phyle", true) as CLabel;
        tex_model = panel.GetElementBase("(Texture)model", true) as CUITexture;
        tex_tianfu = panel.GetElementBase("(Texture)tianfu", true) as CUITexture;

        m_attrComponent = panel.GetElementBase("(DynamicComponent)detailgrid", true) as CDynamicComponent;
        m_zhudongSkillComponent = panel.GetElementBase("(DynamicComponent)zhudongskill", true) as CDynamicComponent;
        // The scroll view is taken from the grid's parent object, so the detail grid must sit
        // directly under a UIScrollView. AddAttr hands it to every DetailComponent.
        m_attrScrollView = m_attrComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();

        check_attr = panel.GetElementBase("(Toggle)attr", true) as CCheckbox;
        // Both toggles join the same group, so checking one tab unchecks the other.
        check_attr.SetStateChange(OnAttrStateChange, eToggleGroup.Mercenary, 0);
        check_skill = panel.GetElementBase("(Toggle)skill", true) as CCheckbox;
        check_skill.SetStateChange(OnSkillStateChange, eToggleGroup.Mercenary, 0);

        obj_attr = panel.FindChild("center/right/detail");
        obj_skill = panel.FindChild("center/right/skill");
        spr_hpRate = panel.GetElementBase("(Sprite)hprate", true) as CSprite;
        spr_attackRate = panel.GetElementBase("(Sprite)attackrate", true) as CSprite;
        spr_defenceRate = panel.GetElementBase("(Sprite)defencerate", true) as CSprite;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // Each activate/deactivate label pair uses the same text ID, so a tab reads the same
        // checked or not.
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
    }

    protected override void OnClickBack(CButton button)
    {
        // After the base back handling, the fighter shop list is reopened.
        base.OnClickBack(button);
        SingletonObject<MercenaryShopMediator>.GetInst().OpenDirect();
    }

    protected override void OnClickPay(CButton button)
    {
        // With 10 or more owned fighters a tip is shown and the SDK is not called. For example,
        // with exactly 10 owned, payment never starts.
        if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData.Count >= 10)
        {
            Common.ShowTip(3900110, Color.white);
            return;
        }
        // The callback given to Pay closes this panel and then opens the home screen.
        SingletonObject<SDKManager>.GetInst().Pay(m_shopID, () =>
        {
            Close(null);
            SingletonObject<HomeMainMediator>.GetInst().Open();
        });
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (content != null)
        {
			lab_title1.Text = Common.GetText(4900028);
			lab_title2.Text = Common.GetText(4900029);
			// The price shown comes from the shop entry through GetShopPrice. InitData runs even
			// when the entry is missing, but then does nothing.
			lab_title3.Text = Common.GetTextS(4900022, Common.GetShopPrice(content));
        }
        InitData();
    }

    private void InitData()
    {
        // The skill tab is first unchecked while optionCanBeNone allows it, then checked with it
        // disallowed. So every open starts on the skill tab, and the group can't be left with
        // neither tab set.
        check_skill.MyCheckBox.optionCanBeNone = true;
        check_skill.IsChecked = false;
        check_skill.MyCheckBox.optionCanBeNone = false;
        check_skill.IsChecked = true;

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (content != null)
        {
            // Only the first value of the first item list is used as the fighter ID, so the shop
            // entry must hold at least one list with one value.
            m_mercenaryID = content.GetItem[0].list[0];
            m_mercenaryData = new MercenaryData(string.Empty);
            // Preview data is level 1 with zero exp and position 0, whatever the player owns.
            m_mercenaryData.MercenaryID = m_mercenaryID;
            m_mercenaryData.Level = 1;
            m_mercenaryData.Exp = 0;
            m_mercenaryData.Pos = 0;
            MercenaryContent m_content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
            if (m_content != null)
            {
                // Element 0 of each Hp, Attack and Defence array fills the base stat, and element
                // 1 fills the matching rate field.
                m_mercenaryData.MaxHp = (int)(m_content.Hp[0] * 1f);
                m_mercenaryData.Attack = (int)(m_content.Attack[0] * 1f);
                m_mercenaryData.Defence = (int)(m_content.Defence[0] * 1f);
                m_mercenaryData.HpRate = (int)(m_content.Hp[1] * 1f);
                m_mercenaryData.AttackRate = (int)(m_content.Attack[1] * 1f);
                m_mercenaryData.DefenceRate = (int)(m_content.Defence[1] * 1f);
                lab_name.Text = Common.GetText(m_content.Name);
                lab_name.SetColor(Common.GetQualityColor(m_content.Quality));
                lab_phyle.Text = Common.GetText(3800009) + ":" + Common.GetPhyleString((ePhyleType)m_content.PhyleType);
                // GetRateSprite gets both the stored rate and the raw static rate. Here both come
                // from the same element 1.
                spr_hpRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.HpRate, m_content.Hp[1]);
                spr_attackRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.AttackRate, m_content.Attack[1]);
                spr_defenceRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.DefenceRate, m_content.Defence[1]);

                // The forced check above raised its state change before this fighter's data was
                // set; on first open OnSkillStateChange returns early on null. So the current tab
                // is redrawn here explicitly.
                if (check_skill.IsChecked)
                {
                    OnSkillStateChange(check_skill, true);
                }
                else if (check_attr.IsChecked)
                {
                    OnAttrStateChange(check_attr, true);
                }
                // The model is created only when the fighter's static entry exists.
                CreateNpc();
            }

        }
    }

    private void CreateNpc()
    {
        // Any earlier loader is released first, so only one loader is held at a time.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }
        m_avatarLoading = new NpcLoading(true, false);
        m_avatarLoading.Init();
        // The completion callback is set before CreatNpc starts loading, so it is in place
        // whenever the model finishes.
        m_avatarLoading.loadComplete = new BaseRenderAvatar.AllLoadCompleteDelegate(NpcLoadComplete);

        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
        m_avatarLoading.CreatNpc((uint)m_mercenaryID, 1);
        m_avatarLoading.SetUITexture = tex_model;
        m_avatarLoading.Depth = 35;

    }

    private void NpcLoadComplete()
    {
        // Returns if the loader was released or the model object doesn't exist yet.
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null)
        {
            return;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
        if (content == null)
        {
            return;
        }
        // Reuses an existing MuoseSpin by re-enabling it, or adds one. Its camera comes from the
        // loader so it can rotate the model.
        MuoseSpin m_spin = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (m_spin == null)
        {
            m_spin = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            m_spin.enabled = true;
        }
        m_spin.speed = 10f;
        m_spin.mCamera = m_avatarLoading.GetCamera;

        // Scale comes from the fighter's static Size. Position and the 150-degree Y rotation are
        // fixed values for this panel.
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one * content.Size;
        m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-2.1f, -2.59f, 9);
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 150, 0));
    }

    private void OnTianfuPress(CButton button, bool pressed)
    {
        // While btn_tianfu is held, the tip shows the fighter's PhyleSkill entry; it closes on
        // release. If the fighter or skill entry is missing, nothing opens.
        if (pressed)
        {
            MercenaryContent m_content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
            if (m_content == null)
            {
                return;
            }
            SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_content.PhyleSkill);
            if (skillUpContent != null)
            {
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillUpContent, 1, 2);
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close(null);
        }
    }

    /// <summary>
    /// Rebuilds the stat grid from scratch each time the attr tab turns on. The false state does
    /// nothing, because the skill handler hides this group.
    /// </summary>
    private void OnAttrStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            obj_attr.SetActive(true);
            obj_skill.SetActive(false);
            m_attrComponent.ClearItem();
            // The card is built from the level-1 preview data with a second argument of 0. Every
            // value below is read from it.
            stCharacterCard m_card = SingletonObject<MercenaryManager>.GetInst().GetCard(m_mercenaryData, 0);

            AddAttr(EnumAttr.ATTR_MAXHP, m_card);
            AddAttr(EnumAttr.ATTR_ATTACK, m_card);
            AddAttr(EnumAttr.ATTR_DEFENSE, m_card);
            AddAttr(EnumAttr.ATTR_CRITRATE, m_card);
            AddAttr(EnumAttr.ATTR_CRITHURT, m_card);
            AddAttr(EnumAttr.ATTR_DODGERATE, m_card);
            // Speed, HP recovery and HURTADD are read from the card first and passed through the
            // double overload. The card overload reads the same GetAttr value, so both paths show
            // the same number.
            AddAttr(EnumAttr.ATTR_SPEED, m_card.GetAttr(EnumAttr.ATTR_SPEED));
            AddAttr(EnumAttr.ATTR_ATTACKSPEED, m_card);
            double recover = m_card.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
            AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, recover);
            AddAttr(EnumAttr.ATTR_HURTREDUCE, m_card);
            AddAttr(EnumAttr.ATTR_HURTADD, m_card.GetAttr(EnumAttr.ATTR_HURTADD));
            AddAttr(EnumAttr.ATTR_DAMAGERETURN, m_card);
            AddAttr(EnumAttr.ATTR_SUCKBLOOD, m_card);
            AddAttr(EnumAttr.ATTR_GETEXP, m_card);

            // Repositioning once after all rows are added lays out the grid in a single pass.
            m_attrComponent.RepositionNow(true);
        }
    }

    private void OnSkillStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            // The tab switch happens only after both lookups succeed. If one fails, the previous
            // tab stays visible.
            if (m_mercenaryData == null)
            {
                return;
            }
            MercenaryContent m_content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
            if (m_content == null)
            {
                return;
            }
            obj_attr.SetActive(false);
            obj_skill.SetActive(true);

            SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_content.PhyleSkill);
            // The round icon is loaded only when the skill-up entry exists; otherwise tex_tianfu
            // keeps its old image.
            if (skillUpContent != null)
            {
                UITool.LoadShieldIcon(eResType.Skill, tex_tianfu, skillUpContent.SkillIcon, eShieldHeadIconType.Round);
            }

            List<int> skillList = m_content.ActiveSkillList;
            m_zhudongSkillComponent.ClearItem();
            // Skill IDs with no static entry are skipped, so the list can hold fewer rows than
            // ActiveSkillList.
            for (int i = 0, imax = skillList.Count; i < imax; i++)
            {
                SkillContent temp = HolderManager.m_SkillHolder.GetStaticInfo(skillList[i]);
                if (temp == null)
                {
                    continue;
                }
                MercenaryZhudongSkill skill = new MercenaryZhudongSkill(m_zhudongSkillComponent);
                skill.SetSkill(temp);
            }

            m_zhudongSkillComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// Both overloads create a DetailComponent row at scale 0.9. This one reads the value from the
    /// card.
    /// </summary>
    private void AddAttr(EnumAttr attrType, stCharacterCard avatarCard)
    {
        DetailComponent detail = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, avatarCard.GetAttr(attrType), 0);
        detail.SetScale(0.9f);
    }

    private void AddAttr(EnumAttr attrType, double value)
    {
        DetailComponent detail = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, value, 0);
        detail.SetScale(0.9f);
    }

    public override void Close(CButton source = null)
    {
        // After base.Close, both grids are emptied and the model loader is released from memory.
        base.Close(source);

        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();

        }
        if (m_zhudongSkillComponent != null)
        {
            m_zhudongSkillComponent.ClearItem();
        }
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
    }

}
