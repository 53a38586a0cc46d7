/*
 * Runs the battle skill bar. SkillBarMediator.AddEvent builds three SkillButtonComponent slots, a
 * RollComponent and the normal attack button from one panel. BindSkill sorts skills by unlock
 * level and fills the slots, and SetSkillCD and SetRollCD restart cooldowns. UpdateSkill must be
 * called repeatedly to advance each slot's timer-driven shade, countdown text and cost check. A
 * click reaches the Avatar only while that slot's SkillState is CanFree, and the attack button and
 * the J key share one attack path that picks or chases a target first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// The roll button, with a fixed 20 second cooldown that a successful click of its own starts. It
/// keeps its own SkillState without any bound skill.
/// </summary>
public class RollComponent
{
    private CButton skillButton;
    private CSprite CDShade;
    private CUITexture m_cutSkill_Icon;
    private CLabel cdCountDown;
    /// <summary>
    /// Full cooldown length set by SetCountDown; it is the divisor for the shade ratio.
    /// </summary>
    private float countDown;
    private int iCountDown;
    private float remainTime;


    private Timer timeControl;
    public SkillState skillState;

    public RollComponent(CPanel panel, SkillBarMediator mediator)
    {
        skillButton = panel.GetElementBase("(Button)roll") as CButton;
        skillButton.SetClickDelegate(OnSkillButton);

        CDShade = panel.GetElementBase("(Sprite)rollcd") as CSprite;
        CDShade.SetFillAmount(0);

        m_cutSkill_Icon = panel.GetElementBase("(Texture)rollskillicon") as CUITexture;
        cdCountDown = panel.GetElementBase("(Label)rollcdtime") as CLabel;

        m_cutSkill_Icon.ElementObj.transform.localPosition = new Vector3(0f, 0f, 1.5f);
        timeControl = new Timer();
    }
    public void Show(bool bVisible)
    {
        skillButton.SetActive(bVisible);
        CDShade.SetActive(bVisible);
        m_cutSkill_Icon.SetActive(bVisible);
    }
    public bool IsActive()
    {
        return skillButton != null && skillButton.IsActive();
    }
    /// <summary>
    /// Sets the roll icon and makes the button ready at once: a timer of 0 puts the state in
    /// CanFree, with 20 kept as the full length for the shade.
    /// </summary>
    public void BindRoll()
    {
        SetSkillIcon("skillicon_lingminqianghua");
        SetCountDown(0, 20);
    }

    public void UpdateCDShade()
    {
        // remainTime divided by countDown, so 5 of 20 gives 0.25, which SetCDShade then clamps.
        float value = remainTime / countDown;
        SetCDShade(value);
    }

    public void UpdateSkillState()
    {
        if (timeControl != null)
        {
            // Reads the timer first. An expired timer clears the label, empties the shade and
            // frees the button; a running timer keeps the state at CoolDowning and shrinks the
            // shade.
            remainTime = timeControl.GetLeftTime();
            if (timeControl.IsExpired())
            {
                if (cdCountDown != null)
                {
                    cdCountDown.Text = string.Empty;
                }
                remainTime = 0;
                UpdateCDShade();
                // 进入空闲状态
                SetSkillState(SkillState.CanFree);
            }
            else
            {
                if (remainTime > 0)
                {
                    if (skillState != SkillState.CoolDowning)
                    {
                        SetSkillState(SkillState.CoolDowning);
                    }

                    UpdateCDShade();
                }
            }

            if (remainTime > 0)
            {
                // The label counts to the next whole second, so 3.4 s left shows 4 and 0.2 s shows
                // 1.
                iCountDown = (int)remainTime + 1;
                if (iCountDown > 0 && cdCountDown != null)
                {
                    cdCountDown.Text = iCountDown.ToString();
                }
            }
        }
    }
    private void SetSkillState(SkillState state)
    {
        skillState = state;
    }
    /// <summary>
    /// Returns early without a timer. Otherwise a time of 0 means ready and any other time means
    /// cooling down.
    /// </summary>
    public void SetCountDown(float time, float maxTime)
    {
        if (timeControl == null)
        {
            return;
        }

        countDown = maxTime;

        timeControl.SetTimer(time);

        if (time == 0)
        {
            SetSkillState(SkillState.CanFree);
        }
        else
        {
            SetSkillState(SkillState.CoolDowning);
        }
    }

    /// <summary>
    /// Clamps the fill to the range 0 to 1, so 1.3 becomes 1 and −0.1 becomes 0.
    /// </summary>
    public void SetCDShade(float fValue)
    {
        if (fValue < 0)
        {
            fValue = 0;
        }
        if (fValue > 1)
        {
            fValue = 1;
        }
        CDShade.SetFillAmount(fValue);
    }

    /// <summary>
    /// Null or empty names are ignored, and the icon loads as a round shield icon.
    /// </summary>
    public void SetSkillIcon(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (m_cutSkill_Icon != null)
        {
            UITool.LoadShieldIcon(eResType.Skill, m_cutSkill_Icon,
                   spriteName, eShieldHeadIconType.Round, null, false);
        }
    }

    public CButton GetSkillButton()
    {
        return skillButton;
    }

    /// <summary>
    /// The checks run in this order: missing button, dead, not controllable, not yet CanFree
    /// (logged), movement paused. Any one of them drops the click.
    /// </summary>
    private void OnSkillButton(CButton button)
    {
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        if (button == null)
        {
            return;
        }
        // 死亡状态下不能释放技能
        if (avatar.IsDead())
        {
            return;
        }

        if (avatar.IsNotCtrl())
        {
            return;
        }

        if (skillState != SkillState.CanFree)
        {
            MyLog.Log("----------------------OnSkillButton---------------------" + button.ElementName + "   cd ing");

            return;
        }

        if (avatar.IsPauseMove)
        {
            return;
        }
        // The double-click is aimed one unit ahead of the avatar along its facing. The 20 second
        // cooldown starts only if HandelClick returns true.
        if (avatar.HandelClick(eMouseClick.OnDoubleClick, avatar.GetPosition() + avatar.GetTransform().forward))
        {
            SetCountDown(20, 20);
        }
    }
}

/// <summary>
/// One of the three skill slots. It keeps the bound skill, its lock state, a cooldown timer and
/// whether the current MP or HP covers the skill's cost.
/// </summary>
public class SkillButtonComponent
{

    private CSprite spr_bg;
    private CLabel lab_unlock;
    protected CButton skillButton;
    protected CSprite CDShade;
    protected CUITexture m_cutSkill_Icon;
    protected CLabel cdCountDown;

    /// <summary>
    /// Lock state set by BindSkill: 0 is usable, while 1 and 2 are greyed and disabled, with 2 also
    /// showing the unlock level.
    /// </summary>
    protected int m_state;
    protected Timer timeControl;     //时间控制对象
    protected CInitiativeSkill m_pSkill;
    protected float remainTime;      //剩余的时间
    protected SkillState skillState;

    protected float countDown;
    /// <summary>
    /// Remaining time at which the skill counts as cooled down. Nothing in this class sets it, so
    /// it stays 0 unless changed, and SetCountDown and UpdateSkillState compare against it.
    /// </summary>
    protected float cooledDownTime;
    protected int iCountDown;

    private CLabel mpCost;
    /// <summary>
    /// Result of the last MP or HP cost check in UpdateSkillState. It starts false, so a click
    /// before the first check is refused with the tip.
    /// </summary>
    private bool m_bMpEnough;

    /// <summary>
    /// Finds the slot's widgets by appending index to each element name; index 2, for example,
    /// reads (Button)joystick_skill2.
    /// </summary>
    public SkillButtonComponent(CPanel panel, SkillBarMediator mediator, int index)
    {
        skillButton = panel.GetElementBase("(Button)joystick_skill" + index) as CButton;
        skillButton.SetClickDelegate(OnSkillButton);

        CDShade = panel.GetElementBase("(Sprite)joystick_cd" + index) as CSprite;
        CDShade.SetFillAmount(0);

        m_cutSkill_Icon = panel.GetElementBase("(Texture)joystick_skillicon" + index) as CUITexture;
        cdCountDown = panel.GetElementBase("(Label)joystick_cdtime" + index) as CLabel;
        spr_bg = panel.GetElementBase("(Sprite)joystick_skillfloor" + index) as CSprite;
        lab_unlock = panel.GetElementBase("(Label)unlock" + index) as CLabel;
        mpCost = panel.GetElementBase("(Label)mp" + index) as CLabel;
        timeControl = new Timer();
    }

    public CInitiativeSkill GetSkill()
    {
        return m_pSkill;
    }

    private void LoadShieldCompleted(string interim, UnityEngine.Object asset)
    {
        m_cutSkill_Icon.MyTexture.material.SetTexture("_AlphaTex", asset as UnityEngine.Texture);
    }
    
    /// <summary>
    /// Hiding also drops the bound skill and releases the button particle. A hidden slot therefore
    /// ignores clicks and SetSkillCD and skips the cost check.
    /// </summary>
    public virtual void Show(bool bVisible)
    {
        skillButton.SetActive(bVisible);
        CDShade.SetActive(bVisible);
        m_cutSkill_Icon.SetActive(bVisible);

        if (!bVisible)
        {
            m_pSkill = null;
            skillButton.ReleaceParticle();
        }
    }
    /// <summary>
    /// After loading the icon it reapplies CheckGray, so the greyness follows whatever m_state is
    /// set at that moment.
    /// </summary>
    public void SetSkillIcon(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (m_cutSkill_Icon != null)
        {
            UITool.LoadShieldIcon(eResType.Skill, m_cutSkill_Icon,
                   spriteName, eShieldHeadIconType.Round);
        }
        CheckGray();
    }
    /// <summary>
    /// While the avatar cannot be controlled, only the background greys; the button events and
    /// unlock label are left as they were.
    /// </summary>
    public void CheckGray()
    {
        if (SingletonObject<Avatar>.GetInst().IsNotCtrl())
        {
            spr_bg.SetGrayscale(true);
        }
        else
        {
            if (m_state == 0)
            {
                spr_bg.SetGrayscale(false);
                lab_unlock.Text = string.Empty;
                skillButton.EnabledEvent(true);
            }
            else if (m_state == 1)
            {
                spr_bg.SetGrayscale(true);
                skillButton.EnabledEvent(false);
                lab_unlock.Text = string.Empty;
            }
            else if (m_state == 2)
            {
                spr_bg.SetGrayscale(true);
                skillButton.EnabledEvent(false);
                if (m_pSkill != null)
                {
                    // Shows the unlock level, such as Lv.20, only when a skill is bound.
                    lab_unlock.Text = "Lv." + m_pSkill.GetSkillUpInfo().skilluploader.NeedLevel;
                }
            }
        }
    }
    /// <summary>
    /// m_state is stored before the icon load because SetSkillIcon calls CheckGray. The icon comes
    /// from the upgrade info when that exists, and falls back to the base skill icon only when the
    /// upgrade info is null.
    /// </summary>
    public void BindSkill(CInitiativeSkill pSkill, int state)
    {
        m_pSkill = pSkill;
        m_state = state;
        if (m_pSkill != null)
        {
            SkillContent sinfo = m_pSkill.GetSkillInfo();
            CSkillupInfo upinfo = m_pSkill.GetSkillUpInfo();
            if (upinfo != null)
            {
                if (upinfo.skilluploader != null)
                {
                    SetSkillIcon(upinfo.skilluploader.SkillIcon);
                }
            }
            else
            {
                if (sinfo != null)
                {
                    SetSkillIcon(sinfo.Icon);
                }
            }

            if (sinfo != null)
            {
                // Starts the slot from the skill's current CD against the static CD as the full
                // length, so 4 of 10 shows a 0.4 shade on the next update.
                SetCountDown(pSkill.CD, sinfo.CD);
            }
        }
    }
    public void SetCountDown(float time, float maxTime)
    {
        if (timeControl == null)
        {
            return;
        }

        // remainTime resets to cooledDownTime. A time equal to it, 0 by default, makes the skill
        // ready at once before the timer is set.
        countDown = maxTime;
        remainTime = cooledDownTime;
        if (time == cooledDownTime)
        {
            SetSkillState(SkillState.CooledDown);
        }
        timeControl.SetTimer(time);
    }
    public void SetSkillState(SkillState state)
    {
        // CooledDown never persists: it zeroes the timer and shade and recurses once into CanFree,
        // so callers always see CanFree afterwards.
        skillState = state;

        if (skillState == SkillState.CooledDown)
        {
            timeControl.SetTimer(0);   
            SetCDShade(0);          
            SetSkillState(SkillState.CanFree);
        }
    }
    public void SetCDShade(float fValue)
    {
        if (fValue < 0)
        {
            fValue = 0;
        }
        if (fValue > 1)
        {
            fValue = 1;
        }
        CDShade.SetFillAmount(fValue);
    }

    /// <summary>
    /// The guards run in this order: no button, no skill, not controllable, locked state 1 or 2,
    /// cost not met (red text tip 2600001), dead, not CanFree (logged). Only after all of them is
    /// the skill used by ID.
    /// </summary>
    protected void OnSkillButton(CButton button)
    {
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        if (button == null)
        {
            return;
        }
        if (m_pSkill == null)
        {
            return;
        }

        if (SingletonObject<Avatar>.GetInst().IsNotCtrl())
        {
            return;
        }

        if (m_state == 1)
        {
            return;
        }
        if (m_state == 2)
        {
            return;
        }
        if (!m_bMpEnough)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600001), Color.red);
            return;
        }

        // 死亡状态下不能释放技能
        if (SingletonObject<Avatar>.GetInst().IsDead())
        {
            return;
        }

        if (skillState != SkillState.CanFree)
        {
            MyLog.Log("----------------------OnSkillButton---------------------" + button.ElementName + "   cd ing");

            return;
        }
        bool isSuc = avatar.UseSkillManully(m_pSkill.GetSkillID());
    }

    public void UpdateSkillState()
    {
        if (timeControl != null)
        {
            // An expired timer forces CooledDown, which SetSkillState turns straight into CanFree,
            // so this branch zeroes the timer and shade on every call while expired. A running
            // timer above cooledDownTime keeps the state at CoolDowning and updates the shade.
            remainTime = timeControl.GetLeftTime();
            if (timeControl.IsExpired())
            {
                if (skillState != SkillState.CooledDown)
                {
                    SetSkillState(SkillState.CooledDown);
                }
                if (cdCountDown != null)
                {
                    cdCountDown.Text = string.Empty;
                }
            }
            else
            {
                if (remainTime > cooledDownTime)
                {
                    if (skillState != SkillState.CoolDowning)
                    {
                        SetSkillState(SkillState.CoolDowning);
                    }
            
                    UpdateCDShade();
                }
            }

            if (remainTime > 0)
            {
                // The countdown text is the next whole second, so 2.7 s shows 3.
                iCountDown = (int)remainTime + 1;
                if (iCountDown > 0 && cdCountDown != null)
                {
                    cdCountDown.Text = iCountDown.ToString();
                }
            }
        }

        // The MpValue and MaxMp cost types compare current MP against GetCostValue, and the
        // HpValue and MaxHp types compare current HP. Passing shows a white icon and the cost in
        // its colour tag; failing tints the icon half grey and greys the text. Any other cost
        // type, or missing upgrade info, leaves m_bMpEnough and the display unchanged.
        if (m_pSkill != null && m_pSkill.GetSkillUpInfo() != null)
        {
            switch ((eSkillUpCostType)m_pSkill.GetSkillUpInfo().skilluploader.CostType)
            {
                case eSkillUpCostType.MpValue:
                case eSkillUpCostType.MaxMp:
                    long mp = SingletonObject<Avatar>.GetInst().GetMp();
                    int cost = m_pSkill.GetSkillUpInfo().GetCostValue();
                    if (mp >= cost)
                    {
                        m_cutSkill_Icon.MyTexture.color = Color.white;
                        m_bMpEnough = true;
                        mpCost.Text = "[00c0ff]Mp:" + cost + "[-]";
                    }
                    else
                    {
                        m_cutSkill_Icon.MyTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
                        m_bMpEnough = false;
                        mpCost.Text = "[b6b6b6]Mp:" + cost + "[-]";
                    }
                    break;
                case eSkillUpCostType.HpValue:
                case eSkillUpCostType.MaxHp:
                    long hp = SingletonObject<Avatar>.GetInst().GetHp();
                    int hpcost = m_pSkill.GetSkillUpInfo().GetCostValue();
                    if (hp >= hpcost)
                    {
                        m_cutSkill_Icon.MyTexture.color = Color.white;
                        m_bMpEnough = true;
                        mpCost.Text = "[ff3c68]Hp:" + hpcost + "[-]";
                    }
                    else
                    {
                        m_cutSkill_Icon.MyTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
                        m_bMpEnough = false;
                        mpCost.Text = "[b6b6b6]Hp:" + hpcost + "[-]";
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same shade ratio as the roll button: remainTime divided by countDown, clamped by SetCDShade.
    /// </summary>
    public void UpdateCDShade()
    {
        float value = remainTime / countDown;
        SetCDShade(value);
    }
}

/// <summary>
/// Owns the three skill slots, the roll button and the attack button. All of them are created in
/// AddEvent, which must run before UpdateSkill, SetSkillCD, SetRollCD or UpdatePanel.
/// </summary>
public class SkillBarMediator
{
    private BattleInfoMediator parentMediator;
    private SkillButtonComponent[] skillButton;
    private RollComponent rollBurron;

    private CButton btn_attack;

    /// <summary>
    /// Restarted at 2 seconds by each attack. Once it has expired, the next attack drops the
    /// current target and searches again.
    /// </summary>
    private Timer m_attackTimer;
    public SkillBarMediator()
    {
    }
    public void AddEvent(BattleInfoMediator mediator, CPanel panel)
    {
        parentMediator = mediator;
        // Slot i uses elements suffixed with i + 1, so slots 0 to 2 map to names ending in 1 to 3.
        skillButton = new SkillButtonComponent[3];
        for (int i = 0; i < skillButton.Length; ++i)
        {
            skillButton[i] = new SkillButtonComponent(panel, this, i + 1);
        }
        rollBurron = new RollComponent(panel, this);

        btn_attack = panel.GetElementBase("(Button)joystick_normalattack") as CButton;
        btn_attack.SetClickDelegate(OnClickAttack);
        // A click and a duration press both reach OnClickAttack.
        btn_attack.SetDurationPressDelegate(OnPressAttack);
        btn_attack.PressTime = 0.1f;
        btn_attack.IntervalTime = 0.1f;
    }

    /// <summary>
    /// Ignores input while the avatar is not controllable or busy with an action. UpdateSkill calls
    /// this with null for the J key.
    /// </summary>
    private void OnClickAttack(CButton button)
    {
        if (SingletonObject<Avatar>.GetInst().IsNotCtrl())
        {
            return;
        }
        Avatar me = SingletonObject<Avatar>.GetInst();
        if (!me.NotInAction())
        {
            return;
        }
        // If more than 2 seconds have passed since the last attack, the target is cleared, so the
        // search below picks the nearest enemy again.
        if (m_attackTimer != null && m_attackTimer.IsExpired())
        {
            me.CurrTarget = null;
        }
        eActionState state = me.GetStateMgr().GetCurrActState();
        if (state != eActionState.Idle 
            && state != eActionState.Run
            && state != eActionState.Walk
            && state != eActionState.Attack
            && state !=eActionState.Turning)
        {
            return;
        }
        // For a living target that is not being switched, the attack skill's JudgeArgs[1] is its
        // reach. Out of reach, the avatar runs toward the target and this call ends without
        // attacking.
        if (me.CurrTarget != null &&
            !me.CurrTarget.IsDead() &&
            !me.IsChangeTarget())
        {
            uint id = me.attackID;
            SkillContent content = HolderManager.m_SkillHolder.GetStaticInfo(id);
            if (content != null)
            {
                Vector3 meVec = me.GetPosition();
                Vector3 target = me.CurrTarget.GetPosition();
                float range = content.JudgeArgs[1];
                bool inRange = CBaseNpc.InRange(range, me, me.CurrTarget);
                if (!inRange)
                {
                    // The run length passed on is the flat distance less both radii, so 10 − 0.5 −
                    // 0.5 = 9.
                    float dis = Common.Get2DVecter3Length(meVec, target);
                    Vector3 position = Common.GetRayPosition(meVec, target, dis - me.CurrTarget.CharacterRadius - me.CharacterRadius);
                    me.Command(eCommandType.RunTo, new RunToCommandArg(position, canAbort: false, bDoubleClicked: true));
                    me.Chase = true;
                    me.CountingNormalSkill();
                    return;
                }
            }
        }
        // Without a living target, the nearest enemy within the same reach becomes the target, and
        // the avatar turns toward it on the ground plane with y zeroed.
        if (me.CurrTarget == null || me.CurrTarget.IsDead())
        {
            SkillContent content = HolderManager.m_SkillHolder.GetStaticInfo(me.attackID);
            if (content != null)
            {
                CBaseNpc result = SingletonObject<BattleScene>.GetInst().GetNearestNpc(me,
                    eCheckNpcType.Emeny, content.JudgeArgs[1], 360, false, true, null);
                if (result != null)
                {
                    Vector3 v = result.GetPosition() - me.GetPosition();
                    v.y = 0;
                    me.UpdateTurn(v, true);
                    me.CurrTarget = result;
                }
            }
        }
        if (m_attackTimer == null)
        {
            m_attackTimer = new Timer();
        }
        // Each attack that gets this far restarts the 2 second window and then issues
        // DefaultSkillID, while the range checks above use attackID.
        m_attackTimer.SetTimer(2.0f);
        me.Command(eCommandType.UseSkill, new UseSkillCommandArg(me.DefaultSkillID));       
    }
     
    /// <summary>
    /// Only a pressed callback attacks; the release callback does nothing.
    /// </summary>
    private void OnPressAttack(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (SingletonObject<Avatar>.GetInst().IsNotCtrl())
            {
                return;
            }
            this.OnClickAttack(button);
        }
    }

    /// <summary>
    /// Does nothing before AddEvent. It sorts the caller's list in place by unlock level, fills the
    /// slots in that order and hides any slots past the end of the list.
    /// </summary>
    public void BindSkill(List<CInitiativeSkill> skillList)
    {
        if (skillButton == null)
        {
            return;
        }

        skillList.Sort(Compare);

        int iLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        for (int i = 0, size = skillButton.Length; i < size; ++i)
        {
            if (i < skillList.Count)
            {
                skillButton[i].Show(true);
                // Slot state follows the player's skill data. Level above 0 means usable and ready
                // now. Level 0 means state 2 below the unlock level and state 1 otherwise, so
                // NeedLevel 20 at player level 15 gives state 2. With no skill data the slot is
                // shown but not rebound.
                SkillData skill = SingletonObject<SkillManager>.GetInst().GetSkill((int) skillList[i].GetSkillUpID());
                if (skill != null )
                {
                    if (skill.Level > 0)
                    {
                        skillButton[i].BindSkill(skillList[i], 0);
                        skillButton[i].SetSkillState(SkillState.CanFree);
                    }
                    else
                    {
                        if (iLevel < skillList[i].GetSkillUpInfo().skilluploader.NeedLevel)
                        {
                            skillButton[i].BindSkill(skillList[i], 2);
                        }
                        else
                        {
                            skillButton[i].BindSkill(skillList[i], 1);
                        }
                        
                        
                    }
                }
            }
            else
            {
                skillButton[i].Show(false);
            }
        }
    }

    /// <summary>
    /// Only the first slot holding the skill ID gets the cooldown, with cd as both the remaining
    /// and full time so the shade starts full.
    /// </summary>
    public void SetSkillCD(uint uiSkillID, float cd)
    {
        for(int i =0,size = skillButton.Length ; i < size; ++i)
        {
            CInitiativeSkill skill = skillButton[i].GetSkill();
            if ( skill != null && skill.GetSkillID() == uiSkillID )
            {                
                skillButton[i].SetCountDown(cd, cd);
                break;
            }
        }        
    }

    public void SetRollCD() 
    {
        rollBurron.SetCountDown(20, 20);
    }
    
    /// <summary>
    /// Sorts by ascending NeedLevel, so 5 comes before 10.
    /// </summary>
    private int Compare(CInitiativeSkill a, CInitiativeSkill b)
    {
        return a.GetSkillUpInfo().skilluploader.NeedLevel.CompareTo(b.GetSkillUpInfo().skilluploader.NeedLevel);
    }
    
    /*
     * brief 更新技能冷却
     */
    public void UpdateSkill()
    {
        // Slot and roll cooldowns only advance while the battle panel is open.
        if (parentMediator.IsOpen)
        {
            for (int i = 0, size = skillButton.Length; i < size; ++i)
            {
                skillButton[i].UpdateSkillState();
            }

            if (rollBurron != null)
            {
                rollBurron.UpdateSkillState();
            }
        }   

        // The J key check runs whether or not the panel is open, calling the attack path on every
        // update while J is held.
        if (Input.GetKey(KeyCode.J))
        {
            OnClickAttack(null);
        }
    }

    public void UpdatePanel()
    {
        // A DoubleMiss extra arg of 1 shows the roll button and resets it to ready; any other
        // value hides it.
        int rollType = (int)(SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.DoubleMiss));
        if (rollType == 1)
        {
            rollBurron.Show(true);
            rollBurron.BindRoll();
        }
        else
        {
            rollBurron.Show(false);
        }
    }
}
