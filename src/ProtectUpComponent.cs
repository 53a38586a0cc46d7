/// <summary>
/// 键值属性提升
/// </summary>
public class ProtectUpComponent
{
    private CLabel lab_Name;
    private CLabel lab_total;
    private CLabel lab_heroTotal;
    private CLabel lab_level;
    private CLabel lab_price;
    private CButton btn_buy;
    private CLabel lab_max;
    private CButton btn_item;
    private CUITexture tex_skill;
    private CUITexture tex_quality;
    private CSprite spr_card_frame;

    /// <summary>
    /// Level of the attribute chosen by SetProtectUp; it drives the price, the totals, the quality
    /// tier and the cap of 120.
    /// </summary>
    private int m_nProtectAttrLevel;
    private CPanel m_panel;
    BaseMediator m_parentMediator;
    /// <summary>
    /// SetProtectUp sets this and OnClickBuy reads it, so SetProtectUp must run before the buy
    /// button is used.
    /// </summary>
    private eProtectUpType m_type;

    /// <summary>
    /// Creates the card as a new item of the parent container and wires its buy button. The card
    /// shows nothing until SetProtectUp is called.
    /// </summary>
    public ProtectUpComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem(UIPanelName.component_protectup, true);

        lab_Name = m_panel.GetElementBase("(Label)name") as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level") as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price") as CLabel;
        lab_max = m_panel.GetElementBase("(Label)max") as CLabel;
        tex_skill = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        tex_skill.ReleaceParticle(eObjectDestroyType.Memory);//直接销毁技能特效
        tex_quality = m_panel.GetElementBase("(Texture)quality") as CUITexture;
        spr_card_frame = m_panel.GetElementBase("(Sprite)cardframe") as CSprite;
        lab_total = m_panel.GetElementBase("(Label)total") as CLabel;
        lab_heroTotal = m_panel.GetElementBase("(Label)herototal") as CLabel;

        btn_buy = m_panel.GetElementBase("(Button)buy") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
    }

    private int GetPrice()
    {
        // The price grows with the square of the next level: level 0 costs 25, level 3 costs
        // 25*16=400, and level 119 costs 25*14400=360000.
        return 25 * (m_nProtectAttrLevel + 1) * (m_nProtectAttrLevel + 1);
    }

    public void CheckPrice(int currGold)
    {
        int price = GetPrice();
        // An unaffordable price is wrapped in NGUI colour markup; an affordable one is plain text.
        if (price > currGold)
        {
            lab_price.Text = "[ff2222]" + price + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }

    /// <summary>
    /// 设置要提升的键值属性
    /// </summary>
    /// <param name="type"></param>
    public void SetProtectUp(eProtectUpType type)
    {
        m_type = type;
        string powerItemIconName = string.Empty;
        // The level is reset first, so a type outside the three cases shows level 0 and leaves the
        // label texts as they were.
        m_nProtectAttrLevel = 0;
        switch (type)
        {
            case eProtectUpType.Hp:
                // Each type has a fixed gain per level: 200, 6 or 2. The total is level times
                // gain, and the hero total is half of that with integer division; Defence level 3
                // gives 18 and 9, and HpRate level 3 gives 6 and 3.
                lab_Name.Text = Common.GetText(2000074) + "[22ff22] +" + 200 + " [-]";
                powerItemIconName = "item_relicsjewel_red";
                m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel;
                lab_total.Text = Common.GetText(2930002) + Common.GetText(2000074) + " [22ff22]" + (m_nProtectAttrLevel * 200) + "[-]";
                lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000074) + " [22ff22]" + (m_nProtectAttrLevel * 200 / 2) + "[-]";
                break;
            case eProtectUpType.Defence:
                lab_Name.Text = Common.GetText(2000054) + "[22ff22] +" + 6 + " [-]";
                powerItemIconName = "item_relicsjewel_yellow";
                m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel;
                lab_total.Text = Common.GetText(2930002) + Common.GetText(2000054) + " [22ff22]" + (m_nProtectAttrLevel * 6) + "[-]";
                lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000054) + " [22ff22]" + (m_nProtectAttrLevel * 6 / 2) + "[-]";
                break;
            case eProtectUpType.HpRate:
                lab_Name.Text = Common.GetText(2000060) + "[22ff22] +" + 2 + " [-]";
                powerItemIconName = "item_relicsjewel_green";
                m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel;
                lab_total.Text = Common.GetText(2930002) + Common.GetText(2000060) + " [22ff22]" + (m_nProtectAttrLevel * 2) + "[-]";
                lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000060) + " [22ff22]" + (m_nProtectAttrLevel * 2 / 2) + "[-]";
                break;
        }

        // At level 120 or above, the buy row is hidden and the max label is shown. Below that, the
        // price is recoloured against the current gold.
        if (m_nProtectAttrLevel >= 120)
        {
            lab_max.ElementObj.transform.parent.gameObject.SetActive(true);
            btn_buy.ElementObj.transform.parent.gameObject.SetActive(false);
            lab_max.Text = Common.GetText(2930004);
        }
        else
        {
            lab_max.ElementObj.transform.parent.gameObject.SetActive(false);
            btn_buy.ElementObj.transform.parent.gameObject.SetActive(true);

            CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
            btn_buy.Text = Common.GetText(2000206);
        }
        
        // Each 20 levels raise the frame tier, clamped to the frame table: level 45 gives tier 2,
        // and levels past the table's end reuse its last entry. The icon table is read with the
        // same index.
        int qulity = m_nProtectAttrLevel / 20;
        if (qulity >= DEFINE.PROTECT_QULITY_FROOL.Length)
        {
            qulity = DEFINE.PROTECT_QULITY_FROOL.Length - 1;
        }
        if (qulity < 0)
        {
            qulity = 0;
        }
        spr_card_frame.spriteName = DEFINE.PROTECT_QULITY_FROOL[qulity];
        UITool.LoadIconTexture(tex_quality, DEFINE.PROTECT_QULITY_ICON[qulity], eResType.Public);
        UITool.LoadIconTexture(tex_skill, powerItemIconName, eResType.ItemOrEquip);
        lab_level.Text = m_nProtectAttrLevel.ToString();
    }

    /// <summary>
    /// 升级键值属性
    /// </summary>
    private void OnClickBuy(CButton button = null)
    {
        int price = GetPrice();
        // The gold check comes first, so no level changes when gold is short; it receives the
        // negative price and the parent mediator.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, m_parentMediator))
        {
            return;
        }

        switch (m_type)
        {
            case eProtectUpType.Hp:
                int hpLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel;
                // Each case re-reads the stored level and stops at 120, so only a level below the
                // cap is raised and charged.
                if (hpLevel >= 120)
                {
                    return;
                }
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel++;
                SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
                break;
            case eProtectUpType.Defence:
                int defenceLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel;
                if (defenceLevel >= 120)
                {
                    return;
                }
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel++;
                SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
                break;
            case eProtectUpType.HpRate:
                int hpRateLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel;
                if (hpRateLevel >= 120)
                {
                    return;
                }
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel++;
                SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
                break;
        }

        // After the change, the card is redrawn from the stored level, the avatar card is updated,
        // and the upgrade effect and sound play on the icon.
        SetProtectUp(m_type);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        tex_skill.ReleaceParticle(eObjectDestroyType.Memory);//直接销毁技能特效
        tex_skill.CreateParticle(10001601, onCallBack);
        SingletonObject<CMusicManager>.GetInst().CreateUISound(1065);
    }    

    private void onCallBack(params object[] args)
    {
        if (tex_skill != null && tex_skill.EffectObj != null && tex_skill.EffectObj.EffectObj != null)
        {
            // Runs once the effect is created. It makes sure the effect object has a particle
            // renderer one depth above the icon texture, then enables that renderer.
            UIParticleRenderQuquq particleRender = tex_skill.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particleRender == null)
            {
                particleRender = tex_skill.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            particleRender.Depth = tex_skill.Depth + 1;
            particleRender.enabled = true;
        }
    }
}
