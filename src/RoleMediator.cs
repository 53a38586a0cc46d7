/*
 * Drives the player status panel. RoleMediator looks up its widgets once in AddEvent, and
 * UpdatePanel then fills in HP, MP, name, head icon, experience and the three drop bonus buttons.
 * UpdateDropPanel rebuilds the drop bonuses and the row of timed gift buffs. It runs both from
 * UpdatePanel and whenever TimeGiftManager fires its UpdateCallback. Each TimeGiftBuffComponent
 * wraps one rebuilt row and handles its own tooltip press, and RoleMediator.Update must be called
 * repeatedly to refresh their remaining-time labels. AddEvent has to run first, because every
 * RoleMediator widget field is null until it does.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row in the buff strip, created for each TimeGiftData by UpdateDropPanel. It keeps the data
/// reference, so Update and the tooltip read that object's current values rather than a snapshot.
/// </summary>
public class TimeGiftBuffComponent
{
    private CUITexture tex_icon;
    private CLabel     lab_time;
    private TimeGiftData m_timeGiftData;
    private GameObject doubleObj;
    
    public TimeGiftBuffComponent(CDynamicComponent parent, string name,TimeGiftData data)
    {
        // Adds a new item to the dynamic component and finds the row's widgets inside it, so each
        // construction adds one more row.
        CPanel panel = parent.AddItem(name);
        tex_icon = panel.GetElementBase("(Texture)icon") as CUITexture;
        tex_icon.SetDurationPressDelegate(OnPressTexture);
        tex_icon.IntervalTime = 10000f;
        tex_icon.PressTime = 0.2f;

        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        m_timeGiftData = data;

        doubleObj = panel.FindChild("double");
        // With null data the icon stays unloaded, and Update later leaves the row as set below:
        // empty time text and a hidden double marker.
        if (data != null)
        {
            // A gift ID with no static entry also leaves the icon unloaded.
            TimeGiftContent content = HolderManager.m_TimeGiftHolder.GetStaticInfo(data.TimeGiftID);
            if (content != null)
            {
                UITool.LoadIconTexture(tex_icon, content.Icon, eResType.ItemOrEquip);
            }
        }
        lab_time.Text = string.Empty;
        doubleObj.SetActive(false);
    }

    /// <summary>
    /// Holding the icon passes this row's gift data to BuffTipMediator, and releasing closes the
    /// tip.
    /// </summary>
    private void OnPressTexture(CUITexture source, bool pressed)
    {
        if (pressed)
        { 
            SingletonObject<BuffTipMediator>.GetInst().SetBuffInfo(m_timeGiftData);
           
        }
        else
        {
            SingletonObject<BuffTipMediator>.GetInst().Close();
        }
    }
    public void Update()
    {
        if (m_timeGiftData != null)
        {
            // The double marker is visible only while Num is above 1, and it is rechecked on every
            // Update.
            if (m_timeGiftData.Num > 1)
            {
                doubleObj.SetActive(true);
            }
            else
            {
                doubleObj.SetActive(false);
            }
            // Remaining seconds are truncated to int. Under 14400 (four hours) the time gets one
            // colour tag, otherwise the other: for example, 3600 takes the first and 20000 the
            // second.
            int leftTime = (int)(m_timeGiftData.m_pTimer.GetLeftTime());
            if (leftTime < 14400)
            {
                lab_time.Text = "[ff2222]" + Common.TimeToString(leftTime) + "[-]";
            }
            else
            {
                lab_time.Text = "[22ffff]" + Common.TimeToString(leftTime) + "[-]";
            }
        }
    }
}

/// <summary>
/// Base for the home and battle variants. It holds the status panel widgets and the buff rows, and
/// UpdateDropPanel replaces those rows wholesale.
/// </summary>
public class RoleMediator
{
    private BaseMediator parentMediator;
    private CButton btn_playerInfo;
    private CProgressBar hpProgessBar;
    private CProgressBar mpProgessBar;
    private CLabel lab_avatarHp;
    private CLabel lab_avatarMp;
    private CLabel lab_level;
    private CLabel lab_name;
    private CUITexture tex_icon;

    private CSprite tex_exp;

    private CButton btn_dropNum;
    private CButton btn_dropRate;
    private CButton btn_rareRate;

    private CUITexture tex_dropNum;
    private CUITexture tex_dropRate;
    private CUITexture tex_rareRate;

    private CDynamicComponent buffComponent;

    /// <summary>
    /// Rows currently shown in buffComponent. It is cleared together with that component's items so
    /// the two stay in step.
    /// </summary>
    private List<TimeGiftBuffComponent> m_buffList = new List<TimeGiftBuffComponent>();
    public RoleMediator()
    { }

    /// <summary>
    /// Must run before any other member. It fills every widget field from the panel by element name
    /// and subscribes UpdateDropPanel to TimeGiftManager, so later gift changes rebuild the drop
    /// panel without a call from the owner.
    /// </summary>
    public virtual void AddEvent(BaseMediator mediator,CPanel panel)
    {
        parentMediator = mediator;
        hpProgessBar = panel.GetElementBase("(ProgressBar)avatarblood") as CProgressBar;
        mpProgessBar = panel.GetElementBase("(ProgressBar)avatarvigor") as CProgressBar;

        lab_level = panel.GetElementBase("(Label)level") as CLabel;
        lab_name = panel.GetElementBase("(Label)playername") as CLabel;
        tex_icon = panel.GetElementBase("(Texture)headicon") as CUITexture;
        tex_exp = panel.GetElementBase("(Sprite)exp") as CSprite;

        lab_avatarHp = panel.GetElementBase("(Label)avatarhp") as CLabel;
        lab_avatarMp = panel.GetElementBase("(Label)avatarmp") as CLabel;

        btn_playerInfo = panel.GetElementBase("(Button)playerinfo") as CButton;
        btn_playerInfo.SetClickDelegate(OnClickPlayerInfo);

        // All three bonus buttons get the same duration-press setup, and each one's handler opens
        // an attribute tooltip while it is held.
        btn_dropNum = panel.GetElementBase("(Button)dropnum") as CButton;
        btn_dropNum.SetDurationPressDelegate(OnPressDropNum);
        btn_dropNum.IntervalTime = 10000f;
        btn_dropNum.PressTime = 0.2f;
        btn_dropRate = panel.GetElementBase("(Button)droprate") as CButton;
        btn_dropRate.SetDurationPressDelegate(OnPressDropRate);
        btn_dropRate.IntervalTime = 10000f;
        btn_dropRate.PressTime = 0.2f;
        btn_rareRate = panel.GetElementBase("(Button)rarerate") as CButton;
        btn_rareRate.SetDurationPressDelegate(OnPressRareRate);
        btn_rareRate.IntervalTime = 10000f;
        btn_rareRate.PressTime = 0.2f;

        tex_dropNum = panel.GetElementBase("(Texture)dropnum") as CUITexture;
        tex_dropRate = panel.GetElementBase("(Texture)droprate") as CUITexture;
        tex_rareRate = panel.GetElementBase("(Texture)rarerate") as CUITexture;

        buffComponent = panel.GetElementBase("(DynamicComponent)buffcomponent") as CDynamicComponent;

        SingletonObject<TimeGiftManager>.GetInst().UpdateCallback += UpdateDropPanel;
    }
    /// <summary>
    /// Each of the three press handlers passes its own attribute to AttrTipMediator on press and
    /// closes the tip on release; they differ only in the attribute.
    /// </summary>
    private void OnPressDropNum(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_DROP_NUM, string.Empty);

        }
        else
        {
            SingletonObject<AttrTipMediator>.GetInst().Close();
        }
    }
    private void OnPressDropRate(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_DROP_RATE, string.Empty);

        }
        else
        {
            SingletonObject<AttrTipMediator>.GetInst().Close();
        }
    }
    private void OnPressRareRate(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_DROP_ITEM_RARE, string.Empty);

        }
        else
        {
            SingletonObject<AttrTipMediator>.GetInst().Close();
        }
    }
    /// <summary>
    /// Rebuilds the buff rows and the drop bonus texts. Outside the Home and Battle states it
    /// returns at once, leaving the previous rows and texts in place.
    /// </summary>
    private void UpdateDropPanel()
    {
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Home &&
          SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Battle)
        {
            return;
        }
        // Clearing both the component items and the list before re-adding keeps rows from piling
        // up across repeated calls.
        buffComponent.ClearItem();
        m_buffList.Clear();
        List<TimeGiftData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.TimeGiftList; ;
        for (int i = 0; i < list.Count; ++i)
        {
            TimeGiftBuffComponent component = new TimeGiftBuffComponent(buffComponent, "component_timegift_buff", list[i]);
            m_buffList.Add(component);
        }
        buffComponent.RepositionNow(true);

        double num = 0;
        double rate = 0;
        
        CheckDropNumAndRate(ref num, ref rate);

        // A drop count bonus of 0 or less shows +0 with a greyed icon.
        if (num > 0)
        {
            btn_dropNum.Text = "[22ff22]+" + num + "[-]";
            tex_dropNum.SetGrayscale(false);
        }
        else
        {
            btn_dropNum.Text = "[ff2222]" + "+0" + "[-]";
            tex_dropNum.SetGrayscale(true);
        }
        // rate is the total bonus as a fraction, so 1.0625 becomes CeilToInt(106.25) = 107 and
        // shows as + followed by Common.ShowNum(107) and %. A negative rate skips both the plus
        // sign and ShowNum.
        if (rate >= 0)
        {
            btn_dropRate.Text = "[22ff22]+" + Common.ShowNum(Mathf.CeilToInt((float)(rate * 100))) + "%[-]";
        }
        else
        {
            btn_dropRate.Text = "[22ff22]" + Mathf.CeilToInt((float)(rate * 100)) + "%[-]";
        }

        // Quality and title args are in units of 1/10000 and compound. For example, 2000 and 1000
        // give (1.2 × 1.1 − 1) × 100, about 32, and the float is concatenated without rounding.
        int qualityRate = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.Quality);
        int titleRate = SingletonObject<TitleManager>.GetInst().GetExtraPerfectArg();
        if (qualityRate > 0 || titleRate > 0)
        {
            btn_rareRate.Text = "[22ff22]+" + ((1f + qualityRate / 10000f) * (1f + titleRate / 10000f) - 1f) * 100f + "%[-]";
            tex_rareRate.SetGrayscale(false);
        }
        else
        {
            btn_rareRate.Text = "[ff2222]" + "+0%" + "[-]";
            tex_rareRate.SetGrayscale(true);
        }
    }

    /// <summary>
    /// Closes the owning mediator, if there is one, before opening the player info view.
    /// </summary>
    private void OnClickPlayerInfo(CButton button)
    {
        if (parentMediator != null)
        {
            parentMediator.Close();
        }

        SingletonObject<PlayerInfoMediator>.GetInst().Open();
    }


    /*
     * brief 更新角色信息面板
     */
    public void UpdatePanel(bool bInHome)
    {
        // In battle the bars show the live avatar HP and MP. At home both bars are filled to the
        // current character card's maxima, so a max HP of 1200 shows 1200 / 1200.
        int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;

        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
        if (!bInHome)
        {
            Avatar pAvatar = SingletonObject<Avatar>.GetInst();
            long curHP = pAvatar.GetHp();
            long maxHP = pAvatar.GetMaxHp();
            long curEnergy = pAvatar.GetMp();
            long maxEnergy = pAvatar.GetMaxMp();
            SetHPValue(curHP, maxHP);
            SetEnergyValue(curEnergy, maxEnergy);
        }
        else
        {
            stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
            long maxHp = (long)(card.GetAttr(EnumAttr.ATTR_MAXHP));
            SetHPValue(maxHp, maxHp);

            long maxMp = (long)(card.GetAttr(EnumAttr.ATTR_MAXMP));
            SetEnergyValue(maxMp, maxMp);
        }

        // Name and head icon only change when the player ID has a static entry; otherwise they
        // keep their previous values.
        if (playerContent != null)
        {
            lab_name.Text = Common.GetText(playerContent.NpcName);
            UITool.LoadIconTexture(tex_icon, playerContent.Icon, eResType.HeadIcon);
            AvatarData pAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        }
        UpdateExp();

        // The three bonus icons are loaded after UpdateDropPanel, which only sets their texts and
        // grayscale.
        UpdateDropPanel();
        
        UITool.LoadIconTexture(tex_dropNum, "chests_gold_open", eResType.ItemOrEquip);
        UITool.LoadIconTexture(tex_dropRate, "chests_mystery_open", eResType.ItemOrEquip);
        UITool.LoadIconTexture(tex_rareRate, "chests_bestequip_open", eResType.ItemOrEquip);
    }

    /// <summary>
    /// Combines the drop sources into num and rate. num is the additive extra item count; rate is
    /// the total multiplier minus 1. The tarot rate is used as returned, while the fuwen,
    /// forever-data and map rates are converted from 1/10000 units.
    /// </summary>
    private void CheckDropNumAndRate(ref double num,  ref double rate)
    {
        double dropNum = 0;
        dropNum = SingletonObject<AvatarDataManager>.GetInst().ExtraDropItem();

        double tarotRate = SingletonObject<TarotManager>.GetInst().GetTarotAttr(1, eTarotEffectType.ItemDropRate);

        double fuwenRate = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ItemDropRate) / 10000f;

        double dropRate = SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraDropRate / 10000f;
        #region 增加地图丰饶属性
        double mapInc = 0;
        // Map buffs count only in PhypleMap battles. DropItemNum entries add straight to the item
        // count, DropItemRate entries add Value / 10000 to the rate (1500 adds 0.15), and other
        // attribute types are ignored.
        if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.PhypleMap)
        {
            Dictionary<int, double> dic = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;
            foreach (var data in dic)
            {
                MapBuffContent content = HolderManager.m_MapBuffHolder.GetStaticInfo(data.Key);
                if (content != null)
                {
                    bool isBuff = content.BuffOrDebuff == 2;
                    switch ((eMapAttr)content.AttrType)
                    {
                        case eMapAttr.DropItemNum:
                            dropNum += data.Value;
                            break;
                        case eMapAttr.DropItemRate:
                            mapInc += data.Value / 10000;
                            break;
                    }
                }
            }
        }
        dropRate += mapInc;
        #endregion
        num = dropNum;
        // Luck counts per 1000. Worked example: luck 100, dropRate 0.2, tarot 0.05 and fuwen 0
        // give 1.1 × 1.25 = 1.375; a time gift arg of 5000 then makes it 1.375 × 1.5 = 2.0625.
        int iLucky = (int)(SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK));
        rate = ((1 + iLucky / 1000f) * (1 + dropRate + tarotRate + fuwenRate));

        int iBuffRate = SingletonObject<TimeGiftManager>.GetInst().GetTimeGiftArg(eTimeGiftType.DropRate);
        rate = rate * (1 + (iBuffRate / 10000f));

        // Subtracting 1 turns the multiplier into a bonus, so 2.0625 becomes 1.0625, and with no
        // bonuses at all rate ends at exactly 0.
        rate -= 1;
    }

    /// <summary>
    /// Fills the experience bar with Exp divided by the level's max experience (250 of 1000 gives
    /// 0.25) and shows the level number.
    /// </summary>
    public void UpdateExp()
    {
        AvatarData pAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        long CurrExp = Convert.ToInt64(pAvatarData.Exp);
        long MaxExp = SingletonObject<AvatarDataManager>.GetInst().GetMaxExp(pAvatarData.Level);


        tex_exp.MySprite.fillAmount = (float)((double)CurrExp / (double)MaxExp);
        lab_level.Text = pAvatarData.Level.ToString();
    }

    /// <summary>
    /// Does nothing while the owning mediator is missing or closed. The fill is the plain ratio, so
    /// 750 of 1000 gives 0.75 with the label 750 / 1000, and the bar and label are each skipped if
    /// absent.
    /// </summary>
    public void SetHPValue(long curHP, long maxHP)
    {
        if (parentMediator == null)
        {
            return;
        }
        if (!parentMediator.IsOpen)
        {
            return;
        }
        
        float fillAmount = curHP * 1.0f / maxHP * 1.0f;

        if (hpProgessBar != null)
        {
            hpProgessBar.SetValue(fillAmount);
        }

        if (lab_avatarHp != null)
        {
            lab_avatarHp.Text = curHP.ToString() + " / " + maxHP.ToString();
        }
    }

    /// <summary>
    /// Follows the same rules as SetHPValue, applied to the MP bar and label.
    /// </summary>
    public void SetEnergyValue(long curEnergy, long maxEnergy)
    {
        if (parentMediator == null)
        {
            return;
        }
        if(!parentMediator.IsOpen)
        {
            return;
        }

        float fillAmount = curEnergy * 1.0f / maxEnergy * 1.0f;
        if (mpProgessBar != null)
        {
            mpProgessBar.SetValue(fillAmount);
        }
        if (lab_avatarMp != null)
        {
            lab_avatarMp.Text = curEnergy.ToString() + " / " + maxEnergy.ToString();
        }
    }

    /// <summary>
    /// Refreshes the double marker and time label of every current buff row. Rows dropped by the
    /// last UpdateDropPanel are no longer in the list and are not touched.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            m_buffList[i].Update();
        }
    }
}
