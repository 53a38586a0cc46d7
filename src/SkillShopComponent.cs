/*
 * Drives one card of the skill shop: it shows a skill offer, prices it in gold and learns it from
 * the shop on purchase. The owning mediator creates the card and then feeds it through
 * SetSkillInfo, which stores the skill data and redraws the labels. GetPrice derives the cost from
 * that stored data; CheckPrice uses it for display and OnClickBuy uses it for the charge. A
 * successful purchase clears the card by passing null back to SetSkillInfo, and holding the icon
 * button shows a skill tip until release.
 */
using UnityEngine;

public class SkillShopComponent
{
    private CLabel lab_skillName;
    private CLabel lab_level;
    private CLabel lab_price;
    private CButton btn_buy;
    private CButton btn_item;
    private CUITexture tex_skill;
    private CSprite spr_card_frame;

    /// <summary>
    /// Null means the slot is empty. GetPrice returns 0 for it, and AutoLearn and OnClickBuy do
    /// nothing.
    /// </summary>
    private SkillData m_skillData;
    private CPanel m_panel;

    /// <summary>
    /// Child objects of the icon button that switch between the filled and empty look. Either may
    /// be missing, so each use checks for null.
    /// </summary>
    private Transform skillTrans;
    private Transform unSkillTrans;

    private BaseMediator m_parentMediator;

    public SkillShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem("component_skill");
        lab_skillName = m_panel.GetElementBase("(Label)name") as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level") as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price") as CLabel;
        tex_skill = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        spr_card_frame = m_panel.GetElementBase("(Sprite)cardframe") as CSprite;

        btn_buy = m_panel.GetElementBase("(Button)buy") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);

        btn_item = m_panel.GetElementBase("(Button)skillitem") as CButton;
        btn_item.SetDurationPressDelegate(OnSkillPress);
        btn_item.IntervalTime = 10000f;
        btn_item.PressTime = 0.20f;

        skillTrans = btn_item.ElementObj.transform.Find("skill");
        unSkillTrans = btn_item.ElementObj.transform.Find("noskill");
    }

    int GetPrice()
    {
        if (m_skillData == null)
            return 0;

        int skillLevel = m_skillData.Level;
        SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_skillData.SkillUpID);
        if (skillContent == null)
            return 0;

        int price = 0;
        // The price is level squared times 100 below the skill's top level, and times 1000 at or
        // above it. Example: level 3 below the cap gives 900, and level 5 at the cap gives 25000.
        // Both tarot adjustments are then added in turn, the second one computed on the already
        // adjusted price. The result is clamped at zero.
        if (skillLevel >= skillContent.SkillMostLevel)
            price = 1000 * skillLevel * skillLevel;
        else
            price = 100 * skillLevel * skillLevel;

        double learnPriceR = SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.SkillLearnPrice, true);
        price += (int)learnPriceR;
        int learnPrice = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.SkillLearnPrice, false);
        price += learnPrice;

        if (price < 0)
            price = 0;

        return price;
    }

    public void CheckPrice(int currGold)
    {
        int price = GetPrice();
        // An unaffordable price is wrapped in a red colour tag for the label.
        if (price > currGold)
            lab_price.Text = "[ff2222]" + price + "[-]";
        else
            lab_price.Text = price.ToString();
    }
	/**
	 *  自动学习Skill
	 */
	public void AutoLearn()
	{
		//技能不为空且等级大于1才自动升级
		if(m_skillData != null && m_skillData.Level > 1)
		{
			OnClickBuy(null);
		}
	}
    /// <summary>
    /// Null hides the skill child, shows the empty one and returns. A skill with no upgrade record
    /// returns before any widget changes, so the card keeps its previous look.
    /// </summary>
    public void SetSkillInfo(SkillData data)
    {
        m_skillData = data;
        if (data == null)
        {
            if (null != skillTrans)
            {
                skillTrans.gameObject.SetActive(false);
            }
            if (null != unSkillTrans)
            {
                unSkillTrans.gameObject.SetActive(true);
            }

            return;
        }

        SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
        if (skillContent == null)
            return;

        if (null != skillTrans)
        {
            skillTrans.gameObject.SetActive(true);
        }
        if (null != unSkillTrans)
        {
            unSkillTrans.gameObject.SetActive(false);
        }   
        
        CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);

        // Above level 1 the button gets another text and the red sprite. Level 1 gets the blue
        // one.
        if (m_skillData.Level > 1)
        {
            btn_buy.Text = Common.GetText(2000206);
            btn_buy.MySprite.spriteName = "btn_red";
        }
        else
        {
            btn_buy.Text = Common.GetText(2000205);
            btn_buy.MySprite.spriteName = "btn_blue2";
        }

        // The frame index moves up one step per five levels and is clamped into the frame table.
        // Example: level 4 gives 0, level 12 gives 2, and a level past the table uses its last
        // entry.
        int framePos = m_skillData.Level / 5;
        if (framePos >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
        {
            framePos = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
        }
        if (framePos < 0)
        {
            framePos = 0;
        }
        spr_card_frame.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[framePos];   
        UITool.LoadIconTexture(tex_skill, skillContent.SkillIcon, eResType.Skill);
        lab_skillName.Text = Common.GetText(skillContent.SkillName);
        lab_level.Text = data.Level.ToString();
    }

    void OnSkillPress(CButton button, bool pressed)
    {
        if (pressed)
        {

            if (m_skillData != null)
            {
                SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_skillData.SkillUpID);
                if (skillContent != null)
                {
                    SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillContent, m_skillData.Level, 0);
                }
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    void OnClickBuy(CButton button = null)
    {
        if (m_skillData == null)
            return;

        int emptyPos = SingletonObject<SkillManager>.GetInst().GetEmptyPos();
        // A level 1 skill needs a free slot, and when none is left the tip shows the maximum
        // count. Higher levels skip this check.
        if (emptyPos == -1 && m_skillData.Level == 1)
        {
            int maxBeidongNum = SingletonObject<SkillManager>.GetInst().GetMaxBeidongNum();
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000209, maxBeidongNum), Color.red);
            return;
        }

        int cost = GetPrice();
        // Gold is checked before learning but deducted only after LearnSkillFromShop succeeds, so
        // a failed learn costs nothing.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-cost, m_parentMediator))
            return;

        if (SingletonObject<SkillManager>.GetInst().LearnSkillFromShop(m_skillData.Pos))
        {
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-cost);
            SetSkillInfo(null);
        }
    }
}
