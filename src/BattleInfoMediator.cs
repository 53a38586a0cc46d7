/*
 * Drives the in-battle HUD panel. AddEvent binds widgets and click handlers once, UpdatePanel
 * rebuilds the HUD for the current battle type each time the panel is refreshed, and the per-frame
 * Update ticks item cooldowns, the final-wave countdown, tower win/lose text, the combo bar and
 * the map-trusteeship strip. Other game code pushes state in through public setters such as
 * SetWave, SetSpecialSkill, CreateComboWord, SetCityHp and SetLeftTimeText. The m_bInit flag, set
 * through IsInit, gates the one-time intro and reset work inside the next UpdatePanel. Auto-battle
 * and double-speed choices are mirrored in fields so UpdatePanel can restore them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleInfoMediator : ResourceMediator {
    /// <summary>
    /// Returns the shared instance held by SingletonObject, so the fields below keep their values
    /// between openings of the panel unless code here resets them.
    /// </summary>
    public static BattleInfoMediator GetInst() { return SingletonObject<BattleInfoMediator>.GetInst(); }
    /// <summary>
    /// Role and skill-bar mediators are attached to this panel in AddEvent, and UpdatePanel and
    /// Update forward to them so their parts of the HUD refresh in step with this one.
    /// </summary>
    BattleRoleMediator roleBattleInfo;
    SkillBarMediator skillBarInfo;

	private CButton pauseButton = null;
    private CButton autoButton = null;
    private CButton speedButton = null;
    private CSprite spr_speed = null;
    /// <summary>
    /// Last auto-battle state chosen through OnClickAuto; while it is true, UpdatePanel compares it
    /// with the avatar's Trusteeship flag and toggles back when they differ.
    /// </summary>
    private bool m_bUseAuto = false;
    /// <summary>
    /// Last speed state chosen through OnClickSpeed; UpdatePanel uses it the same way to turn
    /// double speed back on when BattleScene.ChangeBattleSpeed no longer matches.
    /// </summary>
    private bool m_bSpeed = false;

    private CButton mercenaryButton;
    private CLabel mercenaryLevel;
    private CProgressBar mercenaryHpBar;

    /// <summary>
    /// Holds the two use-item slots built in UpdatePanel for battle types that allow them; Close
    /// clears its items.
    /// </summary>
    private CDynamicComponent m_dynamicComponent;

    /// <summary>
    /// UpdateUseItem binds index 0 to item 48000007 and the other slots to item 48000008; Close
    /// empties the list and the item branch of UpdatePanel appends two slots.
    /// </summary>
    private List<CUseItem> m_useItemList = new List<CUseItem>();

    /// <summary>
    /// leftTimeobj is the final-frame sprite's object; SetLeftTimeText fades it and the label in,
    /// and Update fades both out when the countdown ends.
    /// </summary>
    private GameObject leftTimeobj;
    private CLabel leftTimelabel;

    /// <summary>
    /// Protect-NPC health widgets, activated only for the Protect battle type and filled by
    /// SetCityHp.
    /// </summary>
    private CProgressBar cityHpBar;
    private CLabel cityHpLabel;
    private CUITexture cityIconTex;
	private CSprite spr_finalFrame;

    //副本类型(概率/秘境)
    private CSprite spr_typeSpr;
    private CSprite spr_typeBg;
    private CLabel lab_typeTip;
    private CButton btn_viewSpecial;
    private CButton btn_eatSpecial;
    private CUITexture m_cuitTypeIconBottom;

    //副本玩法
    private CLabel lab_battleMode;

    //副本波数
    private CLabel lab_battle_wave;
    //当前副本出现的怪物的特殊属性(比如概率和秘境里的buff)
    private CLabel lab_monsterSpecialSkill;

    //主副本的，走完进度，到达最终层boss出现前的界面特效
    private float m_showTextTime = 0f;
    /// <summary>
    /// m_showTextTime is the countdown length given to SetLeftTimeText and this is the time elapsed
    /// since then; Update shows their difference and stops once elapsed reaches the length.
    /// </summary>
    private float m_updateTextTime = 0f;

    /// <summary>
    /// Remaining cooldown seconds for the two use-item slots, parallel to m_useItemList by index;
    /// Update counts them down and feeds them to each slot's SetCD.
    /// </summary>
    private float[] m_itemTimes;

    /// <summary>
    /// Last wave passed to SetWave, replayed by UpdatePanel for the Protect type so the wave label
    /// keeps its value across a refresh.
    /// </summary>
    private int m_nWave;

    /// <summary>
    /// The eight "move" child transforms, one per screen anchor, which AnimatorMove pushes 200
    /// units outward and tweens back in.
    /// </summary>
    private Transform m_topLeft;
    private Transform m_top;
    private Transform m_topRight;
    private Transform m_left;
    private Transform m_right;
    private Transform m_bottomLeft;
    private Transform m_bottomRight;
    private Transform m_bottom;

    /// <summary>
    /// Combo display: up to four digit sprites under comboObj plus a title, all inside
    /// comboComponent, which stays hidden until a combo reaches the threshold in combos.
    /// </summary>
    private CSprite comboTitle;
    private CSprite[] comboSprites = null;
    private CSprite m_csComFloor = null;
    private GameObject comboObj;
    private GameObject comboComponent;
    private TweenScale comboScale = null;

    /// <summary>
    /// Times the 3-second combo window started in CreateComboWord; while m_bStartUpdate is true,
    /// Update fills m_csComFloor with its remaining real time divided by 3, e.g. 1.5 seconds left
    /// gives 0.5.
    /// </summary>
    public Timer m_tCombo_Timer = null;
    private bool m_bStartUpdate = false;
    /// <summary>
    /// Minimum combo that gets shown; CreateComboWord raises it to each combo it displays and
    /// OnComboBreakFinish resets it to 3.
    /// </summary>
    int combos = 3;

    /// <summary>
    /// Set from outside through IsInit; when true, the next UpdatePanel plays the intro, clears
    /// special-skill state and zeroes item timers, then clears the flag.
    /// </summary>
    private bool m_bInit = false;
    public bool IsInit
    {
        set { m_bInit = value; }
    }

    /// <summary>
    /// Container for the special-skill rows added by SetSpecialTip. The m_extraSkillList below
    /// holds monster IDs already handled by SetSpecialSkill, so each monster is reported once until
    /// ClearSpecialList.
    /// </summary>
    private CDynamicComponent m_specialComponent;

    //异界之门特殊属性
    private List<int> m_extraSkillList = new List<int>();

    /// <summary>
    /// Added and configured in AddEvent; UpdatePanel sets its IsHolding to false on each refresh.
    /// </summary>
    private Joystick m_joyStick;
    private CSprite spr_joyStick_area;
    private CSprite spr_joyStick_touch;

    //全自动副本
    private CLabel lab_mapTrusteeship_num;
    /// <summary>
    /// Labels of the map-trusteeship strip under bottom/maptrusteeship, filled by
    /// CheckMapTrusteeship from MapTrusteeshipManager counters.
    /// </summary>
    private CLabel lab_mapTrusteeship_costValue;
    private CLabel lab_mapTrusteeship_reviveNum;
    private CLabel lab_mapTrusteeship_spaceNum;

    private CButton btn_mapTrusteeship_stop;

    private GameObject m_mapTrusteeshipObj;

    /// <summary>
    /// Passes the panel name and three component names; component_special_skill is the prefab that
    /// SetSpecialTip adds as rows.
    /// </summary>
    public BattleInfoMediator()
        : base("panel_ui_battle", true, true, false, new string[] { "component_useitem", "component_special_skill", "component_timegift_buff" })
    {

    }

    /// <summary>
    /// Runs when the panel is set up: looks up each widget by its "(Type)name" key, wires the click
    /// handlers, and hides or blanks the parts that later calls reveal.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        // Both helper mediators receive this same panel, so their widgets are found inside this
        // HUD rather than a separate window.
        roleBattleInfo = SingletonObject<BattleRoleMediator>.GetInst();
        roleBattleInfo.AddEvent(this, this.panel);

        skillBarInfo = SingletonObject<SkillBarMediator>.GetInst();
        skillBarInfo.AddEvent(this, this.panel);

        this.pauseButton = this.panel.GetElementBase("(Button)pause") as CButton;
        this.pauseButton.SetClickDelegate(this.OnClickPause);

        //返回自动战斗模式
        this.autoButton = this.panel.GetElementBase("(Button)auto") as CButton;
        this.autoButton.SetClickDelegate(this.OnClickAuto);

        //雇佣兵按钮
        mercenaryButton = this.panel.GetElementBase("(Button)mercenary") as CButton;
        mercenaryButton.SetClickDelegate(this.OnClickMercenary);
        mercenaryHpBar = this.panel.GetElementBase("(ProgressBar)mercenaryblood") as CProgressBar;
        mercenaryLevel = this.panel.GetElementBase("(Label)mercenarylevel") as CLabel;

        leftTimelabel = this.panel.GetElementBase("(Label)finalwavetip") as CLabel;
		this.spr_finalFrame = panel.GetElementBase("(Sprite)finalframe") as CSprite;
		// The final frame starts fully transparent while its object is activated just below;
		// SetLeftTimeText later fades it to alpha 1.
		this.spr_finalFrame.SetAlpha(0f);

        leftTimeobj = this.spr_finalFrame.ElementObj;
        leftTimeobj.SetActive(true);

        //保护NPC
        cityHpBar = this.panel.GetElementBase("(ProgressBar)cityblood") as CProgressBar;
        cityHpLabel = this.panel.GetElementBase("(Label)cityhp") as CLabel;
        cityIconTex = this.panel.GetElementBase("(Texture)cityicon") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)useitem") as CDynamicComponent;

        m_specialComponent = panel.GetElementBase("(DynamicComponent)specialcomponent") as CDynamicComponent;

        //副本类型(概率/秘境)
        spr_typeSpr = this.panel.GetElementBase("(Sprite)battletypeicon") as CSprite;
        spr_typeBg = this.panel.GetElementBase("(Sprite)typebottom") as CSprite;
        lab_typeTip = this.panel.GetElementBase("(Label)typename") as CLabel;
        m_cuitTypeIconBottom = this.panel.GetElementBase("(Texture)typeicon") as CUITexture;

        //副本移动动画
        m_topLeft = this.panel.ElementObj.transform.Find("topleft/move");
        // Each anchor's "move" child is found by path so AnimatorMove can offset and tween it
        // without moving the anchor itself.
        m_top = this.panel.ElementObj.transform.Find("top/move");
        m_topRight = this.panel.ElementObj.transform.Find("topright/move");
        m_left = this.panel.ElementObj.transform.Find("left/move");
        m_right = this.panel.ElementObj.transform.Find("right/move");
        m_bottomLeft = this.panel.ElementObj.transform.Find("bottomleft/move");
        m_bottom = this.panel.ElementObj.transform.Find("bottom/move");
        m_bottomRight = this.panel.ElementObj.transform.Find("bottomright/move");

        this.lab_battleMode = this.panel.GetElementBase("(Label)currmode") as CLabel;
        this.lab_battle_wave = this.panel.GetElementBase("(Label)currwave") as CLabel;
        this.lab_monsterSpecialSkill = this.panel.GetElementBase("(Label)currmonster") as CLabel;

        this.speedButton = this.panel.GetElementBase("(Button)speed") as CButton;
        this.speedButton.SetClickDelegate(this.OnClickSpeed);
        this.spr_speed = this.panel.GetElementBase("(Sprite)speed") as CSprite;

        //战斗连击技能
        this.m_csComFloor = this.panel.GetElementBase("(Sprite)combfloor") as CSprite;
        this.comboTitle = panel.GetElementBase("(Sprite)combotitle") as CSprite;
        // comboComponent is the title's parent and holds the combo display, so hiding it hides the
        // title and the digits together.
        this.comboComponent = comboTitle.ElementObj.transform.parent.gameObject;
        this.comboComponent.SetActive(false);

        // Four digit sprites cover combos up to 9999, the cap applied in CreateComboWord; each
        // starts with no sprite.
        this.comboSprites = new CSprite[4];
        for (int i = 0; i < this.comboSprites.Length; i++)
        {
            this.comboSprites[i] = this.panel.GetElementBase("(Sprite)combo_0" + i.ToString()) as CSprite;
            this.comboSprites[i].SetSprite(string.Empty, false);
        }
        // comboObj is the parent of the digit sprites and is the object the combo bounce tween
        // scales.
        this.comboObj = comboSprites[0].ElementObj.transform.parent.gameObject;

        m_tCombo_Timer = new Timer();
        m_bStartUpdate = false;

        // One entry per use-item slot; SetItemTimer ignores indexes at or past this length.
        m_itemTimes = new float[2];

        //left joy stick
        GameObject joystickController = this.panel.FindChild("bottomleft/NguiJoystick");
        // The joystick component is added at run time to the NguiJoystick node and given the area
        // and touch sprites as its background and thumb.
        joystickController.SetActive(true);

        this.spr_joyStick_area = this.panel.GetElementBase("(Sprite)area") as CSprite;
        this.spr_joyStick_touch = this.panel.GetElementBase("(Sprite)touch") as CSprite;

        this.m_joyStick = joystickController.AddComponent<Joystick>();
        this.m_joyStick.Radius = 65;
        this.m_joyStick.MinAlpha = 1.0f;
        this.m_joyStick.Bg = this.spr_joyStick_area.MySprite;
        this.m_joyStick.Thumb = this.spr_joyStick_touch.MySprite;

        this.lab_mapTrusteeship_num = this.panel.GetElementBase("(Label)maptrusteeship_num") as CLabel;
        this.lab_mapTrusteeship_costValue = this.panel.GetElementBase("(Label)maptrusteeship_costvalue") as CLabel;
        this.lab_mapTrusteeship_reviveNum = this.panel.GetElementBase("(Label)maptrusteeship_revivenum") as CLabel;
        this.lab_mapTrusteeship_spaceNum = this.panel.GetElementBase("(Label)maptrusteeship_space") as CLabel;
        this.btn_mapTrusteeship_stop = this.panel.GetElementBase("(Button)maptrusteeship_stop") as CButton;
        // The stop button asks for confirmation before ending map trusteeship.
        this.btn_mapTrusteeship_stop.SetClickDelegate(this.OnClickMapTrusteeshipStop);
        this.m_mapTrusteeshipObj = this.panel.FindChild("bottom/maptrusteeship");

        this.btn_viewSpecial = this.panel.GetElementBase("(Button)viewspecial") as CButton;
        this.btn_viewSpecial.SetClickDelegate(this.OnClickViewSpecial);
        this.btn_eatSpecial = this.panel.GetElementBase("(Button)eatspecial") as CButton;
        this.btn_eatSpecial.SetClickDelegate(this.OnClickEatSpecial);
    }

    /// <summary>
    /// Reapplies localized text; autoButton is null-checked, but btn_mapTrusteeship_stop is used
    /// directly, so this relies on AddEvent having already set it.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (autoButton != null)
        {
            autoButton.Text = Common.GetText(2600015);
        }

        Common.SetStaticLabel(panel, "(Label)maptrusteeship_cost", 6900010);

        this.btn_mapTrusteeship_stop.Text = Common.GetText(6900013);
    }

    /// <summary>
    /// Indexes 0 and 1 start a 30-second cooldown on that slot; larger indexes are ignored.
    /// </summary>
    public void SetItemTimer(int index)
    {
        if (index < m_itemTimes.Length)
        {
            // Update counts this down on each unpaused frame and pushes it to the slot's SetCD,
            // e.g. 30 becomes about 29.98 after a 0.02-second frame.
            m_itemTimes[index] = 30f;
        }
    }

    /// <summary>
    /// Rebuilds the HUD for the current BattleScene type on each refresh: gold and diamond, role
    /// and skill bars, item slots, the Protect or other header, a combo reset, the edge tween, and
    /// auto, speed and mercenary state. Work tied to m_bInit runs only on the first refresh after
    /// IsInit was set.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if (this.m_joyStick != null)
        {
            this.m_joyStick.IsHolding = false;
        }

        roleBattleInfo.UpdatePanel(false);

        int gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
        this.SetGold(gold);

        int diamond = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        this.SetDiamond(diamond);

        // The protect-NPC icon is loaded for every battle type, though its widget is activated
        // only in the Protect branch below.
        UITool.LoadIconTexture(cityIconTex, "item_longzhibaoshi", eResType.ItemOrEquip, null, true);

        Monster protectNpc = SingletonObject<BattleScene>.GetInst().ProtectNpc;
        // SetCityHp returns at once when the scene has no protect NPC.
        SetCityHp(protectNpc);

        if (this.skillBarInfo != null)
        {
            this.skillBarInfo.UpdatePanel();
            SingletonObject<Avatar>.GetInst().UpdateSkillPanel();
        }

        BattleScene battleScene = SingletonObject<BattleScene>.GetInst();

        //使用的法宝和药水
        if (battleScene.BattleType == eBattleType.Tower || battleScene.BattleType == eBattleType.GodTomb)
        {
            // Tower and GodTomb hide the item slots; types named in neither branch leave the
            // component as it was.
            m_dynamicComponent.SetActive(false);
        }
        else if (battleScene.BattleType == eBattleType.Forver
            || battleScene.BattleType == eBattleType.Protect
            || battleScene.BattleType == eBattleType.Challenge
            || battleScene.BattleType == eBattleType.Destiny
            || battleScene.BattleType == eBattleType.PhypleMap
            || battleScene.BattleType == eBattleType.CityMaster)
        {
            m_dynamicComponent.SetActive(true);

            // Adds two slots each time this branch runs, then UpdateUseItem binds each slot to its
            // item and cooldown.
            for (int i = 0; i < 2; i++)
            {
                CUseItem useItem = new CUseItem(this, m_dynamicComponent, i);
                m_useItemList.Add(useItem);
            }
            m_dynamicComponent.RepositionNow(true);

            this.UpdateUseItem();
        }
        // Protect gets a header of difficulty mode and wave count, while the non-Protect types
        // listed below hide the city health and may play the intro.
        if (battleScene.BattleType == eBattleType.Protect)
        {
            cityHpBar.SetActive(true);
            cityIconTex.SetActive(true);

            string str_beginnerMode = Common.GetText(1800002);
            string str_professionalMode = Common.GetText(1800003);
            string str_bomOutMode = Common.GetText(1800004);

            int currentChallenge = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent cc = HolderManager.m_ChallengeHolder.GetStaticInfo(currentChallenge);
            if (cc != null)
            {
                // Modes 1, 2 and 3 select one of three mode texts; any other mode leaves the label
                // text unchanged.
                if (cc.Mode == 1)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + str_beginnerMode;
                }
                else if (cc.Mode == 2)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + str_professionalMode;
                }
                else if (cc.Mode == 3)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + str_bomOutMode;
                }
            }

            // Reapplies the stored wave so the label reads "wave / 50"; SetWave also clears the
            // special-skill rows.
            SetWave(m_nWave);

            lab_battle_wave.SetColor(Color.white);
            lab_battleMode.SetColor(Color.white);
            // Mode label at the origin and wave label 40 units below it; UpdateTowerCondition
            // repositions these same labels for Tower.
            lab_battleMode.ElementObj.transform.localPosition = new Vector3(0, 0, 0);
            lab_battle_wave.ElementObj.transform.localPosition = new Vector3(0, -40f, 0);
            spr_typeBg.SetActive(false);
            lab_typeTip.SetActive(false);
            m_cuitTypeIconBottom.SetActive(false);

            this.spr_finalFrame.SetActive(true);
        }
        else if (battleScene.BattleType == eBattleType.Tower
            || battleScene.BattleType == eBattleType.Forver
            || battleScene.BattleType == eBattleType.Challenge
            || battleScene.BattleType == eBattleType.Destiny || battleScene.BattleType == eBattleType.PhypleMap || battleScene.BattleType == eBattleType.GodTomb
            || battleScene.BattleType == eBattleType.CityMaster)
        {
            // The listed non-Protect types hide the protect-NPC widgets and the final frame.
            cityHpBar.SetActive(false);
            cityIconTex.SetActive(false);

            this.spr_finalFrame.SetActive(false);

            // Only on the first refresh after IsInit: blanks the header labels, drops old
            // special-skill rows and the view list, and starts the battle-type intro chain.
            if (this.m_bInit)
            {
                UITool.LoadIconTexture(this.m_cuitTypeIconBottom, "floor_levelicon_boss", eResType.Public, null, false);

                this.lab_battleMode.Text = string.Empty;
                this.lab_battle_wave.Text = string.Empty;
                this.lab_monsterSpecialSkill.Text = string.Empty;
                this.btn_viewSpecial.SetActive(false);

                m_specialComponent.ClearItem();
                SingletonObject<ViewSpecialMediator>.GetInst().ClearAll();

                ShowStartTween();
            }

            // Forver shows no wave text; PhypleMap fills special rows from the current map's
            // buffs.
            if (battleScene.BattleType == eBattleType.Forver)
            {
                this.lab_battle_wave.Text = string.Empty;
            }
            else if (battleScene.BattleType == eBattleType.PhypleMap)
            {
                this.UpdatePhypleSpecial();
            }
        }

        // Shows or hides the map-trusteeship strip, and for PhypleMap may switch on auto-battle
        // and double speed.
        CheckMapTrusteeship();

        // Resets the combo display to empty digits and a hidden component, and stops the fill-bar
        // update until the next combo.
        this.m_bStartUpdate = false;
        this.comboComponent.SetActive(false);
        for (int i = 0, j = this.comboSprites.Length; i < j; i++)
        {
            UITool.LoadSprite(this.comboSprites[i], "atlas_ui_singlegame", string.Empty, false, false);
        }
        UITool.LoadSprite(this.comboTitle, "atlas_ui_singlegame", "combo_state", false, false);

        // Slides the HUD edges in and applies the current speed state to the time scale.
        AnimatorMove();

        if (SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            // Shows the auto-button particle when trusteeship is already on at refresh; the
            // restore step below creates it through OnClickAuto when it turns trusteeship back on.
            this.autoButton.CreateParticle(10002302, OnLoadEffect);
        }

        //雇佣兵
        MercenaryData md = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
        // Mercenary button and health bar show only when a mercenary is set to fight and the scene
        // allows summoning.
        if (md != null && battleScene.IsForbidSummon() == false)
        {
            this.mercenaryButton.SetActive(true);
            this.mercenaryHpBar.SetActive(true);
        }
        else
        {
            this.mercenaryButton.SetActive(false);
            this.mercenaryHpBar.SetActive(false);
        }

        //加速
        List<int> giftShopIdList = SingletonObject<AvatarDataManager>.GetInst().ForverData.GiftShopList;
        // Double speed is usable only when the gift shop list contains 4003; otherwise the button
        // is greyed and OnClickSpeed shows a tip.
        if (giftShopIdList.Contains(4003))
        {
            this.speedButton.SetGrayscale(false);
        }
        else
        {
            this.speedButton.SetGrayscale(true);
        }

        //恢复界面
        if (m_bUseAuto && m_bUseAuto != SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            // When m_bUseAuto is true but the avatar's flag is false, for instance after something
            // cleared it between refreshes, OnClickAuto flips the flag back on and records it
            // again.
            OnClickAuto();
        }

        //恢复界面
        if (m_bSpeed && m_bSpeed != SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed)
        {
            // Same restore for speed: OnClickSpeed flips ChangeBattleSpeed back on, provided 4003
            // is still in the gift shop list.
            OnClickSpeed(null);
        }

        // Item cooldowns start at zero for a fresh battle, overwriting the CD values UpdateUseItem
        // may have set earlier in this refresh.
        if (this.m_bInit)
        {
            for (int i = 0; i < 2; i++)
            {
                m_itemTimes[i] = 0f;
            }
        }

        // Clearing the flag makes later refreshes skip the intro until IsInit is set again.
        this.m_bInit = false;

        this.m_specialComponent.RepositionNow(true);
    }

    //异界之门
    private void UpdatePhypleSpecial()
    {
        // Lists the current PhypleMap's effects as special rows: first the description of the map
        // item's skill-up, then one row per entry in CurrPhypleMapData keyed by map-buff ID. Rows,
        // label and buttons are cleared first, so a missing item or missing data leaves the list
        // empty.
        this.m_specialComponent.ClearItem();

        this.lab_monsterSpecialSkill.Text = string.Empty;
        this.btn_viewSpecial.SetActive(false);
        this.btn_eatSpecial.SetActive(false);

        int itemID = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapItemID;
        ItemContent itemCont = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (itemCont == null)
        {
            return;
        }

        Dictionary<int, double> currPhypleMap = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;
        if (currPhypleMap == null)
        {
            return;
        }

        // The skill-up row uses offset 122 like each buff row, placing the container 122 units
        // above the point one label height under lab_monsterSpecialSkill.
        SkillUpContent uInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(itemCont.ExtraArg);
        if (uInfo != null)
        {
            SetSpecialTip("[ffffff]" + Common.GetText(uInfo.Des) + "[-]", 122f);
        }

        // Each value is a buff amount; most attributes show it divided by 100 with format "0.#",
        // e.g. 1250 gives "12.5%" and 1234 gives "12.3%".
        foreach (var item in currPhypleMap)
        {
            string action = string.Empty;

            // Keys with no map-buff entry produce no row.
            MapBuffContent mbc1 = HolderManager.m_MapBuffHolder.GetStaticInfo(item.Key);
            if (mbc1 != null)
            {
                // ObjType 1, 2 or 3 picks a red prefix text; other types start with an empty
                // prefix.
                if (mbc1.ObjType == 1)
                {
                    action = "[ff2222]" + Common.GetText(2500008) + "[-]";
                }
                else if (mbc1.ObjType == 2)
                {
                    action = "[ff2222]" + Common.GetText(1000020) + "[-]";
                }
                else if (mbc1.ObjType == 3)
                {
                    action = "[ff2222]" + Common.GetText(2500005) + "[-]";
                }

                // str_typeType is the text placed between attribute name and amount, chosen by
                // BuffOrDebuff, AdditionType and ObjType; combinations not covered leave it empty.
                string str_typeType = string.Empty;

                if (mbc1.BuffOrDebuff == 1)
                {
                    if (mbc1.ObjType == 4)
                        str_typeType += Common.GetText(1000025) + "[-]";
                }
                else if (mbc1.BuffOrDebuff == 2)
                {
                    if (mbc1.AdditionType == 1)
                    {
                        if (mbc1.ObjType == 3)
                            str_typeType += Common.GetText(2500010) + "[-]";
                        else
                            str_typeType += Common.GetText(2500007) + "[-]";
                    }
                    else if (mbc1.AdditionType == 2)
                    {
                        if (mbc1.ObjType == 3)
                            str_typeType += Common.GetText(1000026) + "[-]";
                        else
                            str_typeType += Common.GetText(1000025) + "[-]";
                    }
                }

                // Stat attributes append name and percentage to the red prefix; SkillUpID and
                // DoubleBoss replace the text in cyan, and drop attributes replace it in green,
                // discarding the red prefix.
                switch ((eMapAttr)mbc1.AttrType)
                {
                    case eMapAttr.MaxHp:
                        action += "[ff2222]" + Common.GetText(2000051) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.MaxMp:
                        action += "[ff2222]" + Common.GetText(2000052) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.Attack:
                        action += "[ff2222]" + Common.GetText(2000053) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.Armor:
                        action += "[ff2222]" + Common.GetText(2000054) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.HitRate:
                        action += "[ff2222]" + Common.GetText(2000127) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.DodgeRate:
                        action += "[ff2222]" + Common.GetText(2000057) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.BingoRate:
                        action += "[ff2222]" + Common.GetText(2000055) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.MoveSpeed:
                        action += "[ff2222]" + Common.GetText(2000058) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.MpRecover:
                        action += "[ff2222]" + Common.GetText(2000061) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.BingoDamage:
                        action += "[ff2222]" + Common.GetText(2000056) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.DamageReduce:
                        action += "[ff2222]" + Common.GetText(2000062) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.DamageAdd:
                        action += "[ff2222]" + Common.GetText(2000063) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.SuckBlood:
                        action += "[ff2222]" + Common.GetText(2000065) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.DamageReflex:
                        action += "[ff2222]" + Common.GetText(2000064) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.CDReduce:
                        action += "[ff2222]" + Common.GetText(2000066) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.HpRecover:
                        action += "[ff2222]" + Common.GetText(2000060) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.AttackSpeed:
                        action += "[ff2222]" + Common.GetText(2000059) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.Luck:
                        action += "[ff2222]" + Common.GetText(2000067) + str_typeType;
                        action += "[ff2222]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    // The skill-up ID comes from AttrArgs[0], not the dictionary value; when it
                    // has no entry, the row keeps only the red prefix.
                    case eMapAttr.SkillUpID:
                        SkillUpContent suc1 = HolderManager.m_SkillUpHolder.GetStaticInfo(mbc1.AttrArgs[0]);
                        if (suc1 != null)
                        {
                            if (mbc1.ObjType == 1)
                            {
                                action = "[8cfaff]" + Common.GetText(2500008) + "[-]";
                            }
                            else if (mbc1.ObjType == 2)
                            {
                                action = "[8cfaff]" + Common.GetText(1000020) + "[-]";
                            }
                            else if (mbc1.ObjType == 3)
                            {
                                action = "[8cfaff]" + Common.GetText(2500005) + "[-]";
                            }

                            action += "[8cfaff]" + Common.GetText(suc1.Des) + "[-]";
                        }
                        break;
                    case eMapAttr.DoubleBoss:
                        action = "[8cfaff]" + Common.GetText(1000021) + "[-]";
                        break;
                    case eMapAttr.DropItemRate:
                        action = "[22ff22]" + Common.GetText(2500040) + str_typeType;
                        action += "[22ff22]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    // Count attributes show the raw value with no division or percent sign, e.g. 3
                    // gives "3".
                    case eMapAttr.DropItemNum:
                        action = "[22ff22]" + Common.GetText(1000022) + str_typeType;
                        action += "[22ff22]" + item.Value.ToString() + "[-]";
                        break;
                    case eMapAttr.DropSoulRate:
                        action = "[22ff22]" + Common.GetText(1000023) + str_typeType;
                        action += "[22ff22]" + ((double)item.Value / 100).ToString("0.#") + "%[-]";
                        break;
                    case eMapAttr.DropSoulNum:
                        action = "[22ff22]" + Common.GetText(1000024) + str_typeType;
                        action += "[22ff22]" + item.Value.ToString() + "[-]";
                        break;
                }

                // A row is added for every known buff, even when no case matched and the text is
                // only the prefix or empty.
                SetSpecialTip(action, 122f);
            }
        }
        
        // Reposition runs only when both lookups succeeded, because the early returns above skip
        // it.
        this.m_specialComponent.RepositionNow(true);
    }

    /// <summary>
    /// Adds one special row and moves the whole container so its origin is one label height below
    /// lab_monsterSpecialSkill plus offset. Example: label at y=-100 with height 30 and offset 122
    /// gives y=-8.
    /// </summary>
    private void SetSpecialTip(string text, float offset = 0)
    {
        CPanel panel = this.m_specialComponent.AddItem("component_special_skill");
        CLabel lab_special = panel.GetElementBase("(Label)special") as CLabel;

        lab_special.Text = text;
        lab_special.SetColor(Color.white);

        this.m_specialComponent.ElementObj.transform.localPosition = this.lab_monsterSpecialSkill.ElementObj.transform.localPosition - (float)this.lab_monsterSpecialSkill.MyLabel.height * Vector3.up + offset * Vector3.up;
    }

    /// <summary>
    /// Starts the intro chain: background fade-in, then OnTweenAlphaFinished, then
    /// OnTweenPositionFinished, which fades all three parts out after 1.5 seconds. For Forver the
    /// mode label also shows floor plus one and the difficulty.
    /// </summary>
    public void ShowStartTween()
    {
        if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.Forver)
        {
            this.lab_battleMode.Text = Common.GetText(1810003) + " " + Common.GetTextS(1810012, SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor + 1) + "[ff2222](" + Common.GetText(2600008) + SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty + ")[-]";
        }

        this.spr_typeBg.SetActive(true);
        this.spr_typeBg.SetAlpha(1f);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(this.spr_typeBg.ElementObj, 0.3f, 1f);
        tweenAlpha.from = 0f;

        // The callback is added to this tween's onFinished, so the title text and icon tweens wait
        // for the 0.3-second fade.
        EventDelegate.Add(tweenAlpha.onFinished, OnTweenAlphaFinished);
    }

    private void OnTweenAlphaFinished()
    {
        this.lab_typeTip.SetActive(true);

        // ChallengeContent.BattleType 2 shows the challenge ID minus 2001 plus 1, e.g. 2005 gives
        // 5; 3 shows the Forver floor plus one; 4, 5, 6, 8 and 9 show the challenge name; other
        // values keep the previous text.
        int currentChallenge = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        ChallengeContent cc = HolderManager.m_ChallengeHolder.GetStaticInfo(currentChallenge);
        if (cc != null)
        {
            //异界之门
            if (cc.BattleType == 2)
            {
                this.lab_typeTip.Text = Common.GetTextS(1810004, currentChallenge - 2001 + 1);
            }
            //主线迷宫
            else if (cc.BattleType == 3)
            {
                this.lab_typeTip.Text = Common.GetTextS(1810012, SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor + 1);
            }
            //守护城墙和挑战副本和区域活动副本
            else if (cc.BattleType == 4 || cc.BattleType == 5 || cc.BattleType == 6 || cc.BattleType == 8 || cc.BattleType == 9)
            {
                this.lab_typeTip.Text = Common.GetText(cc.Name);
            }
        }

        this.m_cuitTypeIconBottom.SetActive(true);
        this.m_cuitTypeIconBottom.SetAlpha(1f);
        // The icon shrinks from 10 times size to 1 over 0.5 seconds while the label slides from
        // x=574 to x=0.
        TweenScale tweenScale = TweenScale.Begin(this.m_cuitTypeIconBottom.ElementObj, 0.5f, new Vector3(1, 1, 1));
        tweenScale.from = new Vector3(10, 10, 10);

        this.lab_typeTip.SetAlpha = 1f;
        TweenPosition tweenPosition = TweenPosition.Begin(this.lab_typeTip.ElementObj, 0.5f, new Vector3(0, -16, 0));
        tweenPosition.from = new Vector3(574, -16, 0);

        EventDelegate.Add(tweenPosition.onFinished, OnTweenPositionFinished);
    }

    private void OnTweenPositionFinished()
    {
        // The 1.5-second delay runs through UnityCallBackManager; the three 0.3-second fades then
        // end the intro with all parts transparent.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(1.5f, delegate(object[] args)
        {
            TweenAlpha.Begin(this.spr_typeBg.ElementObj, 0.3f, 0f);
            TweenAlpha.Begin(this.m_cuitTypeIconBottom.ElementObj, 0.3f, 0f);
            TweenAlpha.Begin(this.lab_typeTip.ElementObj, 0.3f, 0f);
        },
            null);
    }

    /// <summary>
    /// Called every frame from Update; only the Tower type with a known challenge and scene writes
    /// anything. Builds the win line in lab_battleMode and the lose list in lab_battle_wave from
    /// the scene's conditions and live counters.
    /// </summary>
    private void UpdateTowerCondition()
    {
        BattleScene battleScene = SingletonObject<BattleScene>.GetInst();

        if (battleScene.BattleType == eBattleType.Tower)
        {
            int currentID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent challenge = HolderManager.m_ChallengeHolder.GetStaticInfo(currentID);
            if (challenge != null)
            {
                int sceneID = challenge.MapID;

                SceneContent scene = HolderManager.m_SceneHolder.GetStaticInfo(sceneID);
                if (scene != null)
                {
                    this.lab_battleMode.SetColor(new Color(69f / 255f, 249f / 255f, 242f / 255f, 255f / 255f));

                    eBattleWinCondition winCondition = (eBattleWinCondition)scene.WinCondition;
                    switch (winCondition)
                    {
                        // Wave, monster-count and combo goals show current over target, e.g. "(3 /
                        // 10)".
                        case eBattleWinCondition.Wave:

                            string str_curWave = string.Empty;
                            int curWave = SingletonObject<TriggerManager>.GetInst().byCurrWave;
                            str_curWave = "(" + curWave.ToString() + " / " + scene.WinArg[0] + ")";

                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820002, scene.WinArg[0]) + str_curWave;
                            break;
                        case eBattleWinCondition.AppointMonsterNum:

                            string str_curMonsterNum = string.Empty;
                            int curMonsterNum = SingletonObject<TriggerManager>.GetInst().KillMonsterNum();
                            str_curMonsterNum = "(" + curMonsterNum.ToString() + " / " + scene.WinArg[0] + ")";

                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820003, scene.WinArg[0]) + str_curMonsterNum;
                            break;
                        case eBattleWinCondition.ComboNum:

                            string str_curCombo = string.Empty;
                            int curCombo = SingletonObject<Avatar>.GetInst().GetCombo();
                            str_curCombo = "(" + curCombo.ToString() + " / " + scene.WinArg[0] + ")";

                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820005, scene.WinArg[0]) + str_curCombo;
                            break;
                        case eBattleWinCondition.KillNpc:
                            MonsterContent mc = HolderManager.m_MonsterHolder.GetStaticInfo(scene.WinArg[0]);
                            if (mc != null)
                            {
                                this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820001, Common.GetText(mc.NpcName));
                            }
                            break;
                        case eBattleWinCondition.SurvivalTimeLimit:

                            // Once the game is over the countdown text stops being rewritten,
                            // leaving the last shown time.
                            if (battleScene.IsGameOver())
                            {
                                break;
                            }

                            string str_leftTime = string.Empty;
                            // Remaining seconds are truncated and split into minutes and seconds
                            // with two digits each, e.g. 125 seconds gives "(00:02:05)".
                            int leftTime = (int)SingletonObject<TriggerManager>.GetInst().GetRemainingTime();

                            int leftMin = leftTime / 60;
                            int leftSec = leftTime % 60;

                            str_leftTime = "(00:" + (leftMin >= 10 ? leftMin.ToString() : "0" + leftMin.ToString()) + ":" + (leftSec >= 10 ? leftSec.ToString() : "0" + leftSec.ToString()) + ")";

                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820004, scene.WinArg[0]) + str_leftTime;
                            break;
                        // ProtectNpc leaves the win label unchanged.
                        case eBattleWinCondition.ProtectNpc:
                            break;
                        case eBattleWinCondition.KillAllMonster:
                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetText(1820006);
                            break;
                        case eBattleWinCondition.DamagePerHit:
                            string str_lastDamage = string.Empty;
                            long lastDamage = SingletonObject<TriggerManager>.GetInst().LastDamage;

                            str_lastDamage = "(" + lastDamage.ToString() + " / " + scene.WinArg[0].ToString() + ")";

                            this.lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820007, scene.WinArg[0]) + str_lastDamage;
                            break;
                    }

                    List<byte> loseList = scene.LoseConditions;
                    string str_loseText = Common.GetText(1810006) + " : ";

                    // Each lose condition appends its text and, except after the last one, the
                    // separator text 1810007.
                    for (int i = 0, j = loseList.Count; i < j; i++)
                    {
                        eBattleLoseCondition loseCondition = (eBattleLoseCondition)loseList[i];

                        switch (loseCondition)
                        {
                            case eBattleLoseCondition.TimeLimit:

                                if (battleScene.IsGameOver())
                                {
                                    break;
                                }

                                string str_loseLeftTime = string.Empty;
                                // The shown time is the lose argument minus the remaining time
                                // from TriggerManager, formatted like the win countdown.
                                int leftomeTime = (int)(scene.LoseArgs[i] - SingletonObject<TriggerManager>.GetInst().GetRemainingTime());
                                int leftomeMin = leftomeTime / 60;
                                int leftomeSec = leftomeTime % 60;
                                str_loseLeftTime = "(00:" + (leftomeMin >= 10 ? leftomeMin.ToString() : "0" + leftomeMin.ToString()) + ":" + (leftomeSec >= 10 ? leftomeSec.ToString() : "0" + leftomeSec.ToString()) + ")";

                                str_loseText += Common.GetTextS(1830001, scene.LoseArgs[i]) + str_loseLeftTime;
                                break;
                            case eBattleLoseCondition.BehitLimit:
                                string str_curBeHitNum = string.Empty;
                                str_curBeHitNum = "(" + SingletonObject<TriggerManager>.GetInst().BeHitNum().ToString() + " / " + scene.LoseArgs[i].ToString() + ")";

                                str_loseText += Common.GetTextS(1830002, scene.LoseArgs[i]) + str_curBeHitNum;
                                break;
                            case eBattleLoseCondition.AvatarDead:
                                str_loseText += Common.GetText(1830003);
                                break;
                            case eBattleLoseCondition.NpcDead:
                                MonsterContent mc = HolderManager.m_MonsterHolder.GetStaticInfo(scene.LoseArgs[i]);
                                if (mc != null)
                                {
                                    str_loseText += Common.GetTextS(1830004, Common.GetText(mc.NpcName));
                                }
                                break;
                            case eBattleLoseCondition.AvatarHp:
                                string str_leftAvatarHp = string.Empty;

                                float avatarHp = SingletonObject<Avatar>.GetInst().GetHp();
                                float avatarMaxHp = SingletonObject<Avatar>.GetInst().GetMaxHp();

                                // Current HP as a percentage with one decimal, e.g. 450 of 1800
                                // gives "(25.0%)"; the threshold shown is the lose argument
                                // divided by 100.
                                str_leftAvatarHp = "(" + ((avatarHp * 100f) / avatarMaxHp).ToString("F1") + "%)";

                                str_loseText += Common.GetTextS(1830005, (scene.LoseArgs[i] / 100).ToString() + "%") + str_leftAvatarHp;
                                break;
                            case eBattleLoseCondition.MonsterNum:
                                string str_curLeftMons = string.Empty;

                                int leftMons = battleScene.GetMonsterNum();

                                str_curLeftMons = "(" + leftMons.ToString() + " / " + scene.LoseArgs[i].ToString() + ")";

                                str_loseText += Common.GetTextS(1830006, scene.LoseArgs[i]) + str_curLeftMons;
                                break;
                            case eBattleLoseCondition.KillInterval:

                                string str_curKillTime = string.Empty;

                                // A KillInterval of -1 shows zero; otherwise the value is treated
                                // as a Time.time mark and the seconds since it are shown, e.g.
                                // mark 12.0 at time 15.5 shows "3.5".
                                float currentTime = SingletonObject<TriggerManager>.GetInst().KillInterval();
                                if (currentTime == -1)
                                {
                                    str_curKillTime = "(0 / " + scene.LoseArgs[i].ToString() + ")";
                                }
                                else
                                {
                                    str_curKillTime = "(" + (Time.time - currentTime).ToString("F1") + " / " + scene.LoseArgs[i].ToString() + ")";
                                }

                                str_loseText += Common.GetTextS(1830007, scene.LoseArgs[i]) + str_curKillTime;
                                break;
                        }

                        if (i != j - 1)
                        {
                            str_loseText += Common.GetText(1810007);
                        }
                    }

                    this.lab_battle_wave.Text = str_loseText;
                    this.lab_battle_wave.SetColor(new Color(255f / 255f, 98f / 255f, 77f / 255f, 255f / 255f));

                    // Win line at the origin and lose list one win-label height below, so a taller
                    // win text pushes the lose text down.
                    this.lab_battleMode.ElementObj.transform.localPosition = Vector3.zero;
                    this.lab_battle_wave.ElementObj.transform.localPosition = new Vector3(0, -this.lab_battleMode.LabelSize.y, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Stores the wave for UpdatePanel and shows it against a fixed 50 in green; each new wave also
    /// clears the previous wave's special-skill rows and view list.
    /// </summary>
    public void SetWave(int wave)
    {
        this.m_nWave = wave;
        this.lab_battle_wave.Text = Common.GetText(2600009) + " : [22ff22]" + wave.ToString() + " / 50[-]";

        this.ClearSpecialList();
    }

    /// <summary>
    /// Empties the monster ID list, the rows, the summary label, both special buttons and
    /// ViewSpecialMediator's data, so SetSpecialSkill can report the same monsters again.
    /// </summary>
    public void ClearSpecialList()
    {
        this.m_extraSkillList.Clear();
        this.m_specialComponent.ClearItem();

        this.lab_monsterSpecialSkill.Text = string.Empty;
        this.btn_viewSpecial.SetActive(false);
        this.btn_eatSpecial.SetActive(false);

        SingletonObject<ViewSpecialMediator>.GetInst().ClearAll();
    }

    /// <summary>
    /// Reports a monster's extra skills once per monster ID: records the ID, shows the view button,
    /// shows the eat button only when item 33000121 is equipped, passes the data to
    /// ViewSpecialMediator, then adds a row of skill names. Null or empty dictionaries and repeated
    /// IDs change nothing.
    /// </summary>
    public void SetSpecialSkill(int monsterID, Dictionary<int, int> extraSkillDict)
    {
        if (extraSkillDict == null)
        {
            return;
        }

        if (extraSkillDict.Count <= 0)
        {
            return;
        }

        if (this.m_extraSkillList.Contains(monsterID))
        {
            return;
        }
        this.m_extraSkillList.Add(monsterID);

        this.btn_viewSpecial.SetActive(true);

        List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
        this.btn_eatSpecial.SetActive(false);
        for (int i = 0; i < equipDataList.Count; i++)
        {
            if (equipDataList[i].ItemID == 33000121)
            {
                this.btn_eatSpecial.SetActive(true);
                break;
            }
        }

        // The view list receives the data before the monster lookup, so an unknown monster ID
        // still appears there but adds no row.
        SingletonObject<ViewSpecialMediator>.GetInst().AddSkillUpID(monsterID, extraSkillDict);

        MonsterContent mc = HolderManager.m_MonsterHolder.GetStaticInfo(monsterID);
        if (mc == null)
        {
            return;
        }

        string monsterName = "[ffe88c]" + Common.GetText(mc.NpcName) + "[-] ";
        string suc = string.Empty;
        // Skill-ups with no entry or a SkillName of 0 are skipped; the rest are joined with spaces
        // after the monster name.
        foreach (KeyValuePair<int, int> pair in extraSkillDict)
        {
            SkillUpContent suc1 = HolderManager.m_SkillUpHolder.GetStaticInfo(pair.Key);
            if (suc1 != null)
            {
                if (suc1.SkillName == 0)
                {
                    continue;
                }

                suc += Common.GetText(suc1.SkillName) + " ";
            }
        }

        // A row is added only when at least one name was collected, but the summary label below is
        // set either way.
        if (!string.IsNullOrEmpty(suc))
        {
            SetSpecialTip(monsterName + suc);
            this.m_specialComponent.RepositionNow(true);
        }

        this.lab_monsterSpecialSkill.Text = "[ffe88c]" + Common.GetText(2600010) + "[-]";
        // Places the summary label one wave-label height plus 20 units below the wave label.
        this.lab_monsterSpecialSkill.ElementObj.transform.localPosition = lab_battle_wave.ElementObj.transform.localPosition - (float)(this.lab_battle_wave.MyLabel.height + 20) * Vector3.up;
        this.lab_monsterSpecialSkill.SetColor(Color.white);
    }

    /// <summary>
    /// Binds slot 0 to item 48000007 and other slots to item 48000008, setting the shown cooldown
    /// and m_itemTimes from the item's CD; an item not found clears the slot and sets its timer to
    /// zero.
    /// </summary>
    public void UpdateUseItem()
    {
        for (int i = 0, j = m_useItemList.Count; i < j; i++)
        {
            if (i == 0)
            {
                ItemData itemData = SingletonObject<ItemManager>.GetInst().FindItem(48000007);

                if (itemData != null)
                {
                    m_useItemList[i].SetItemData(itemData);
                    m_useItemList[i].SetCD(itemData.CD);
                    m_itemTimes[i] = itemData.CD;
                }
                else
                {
                    m_useItemList[i].SetItemData(null);
                    m_useItemList[i].SetCD(0f);
                    m_itemTimes[i] = 0f;
                }
            }
            else
            {
                ItemData itemData = SingletonObject<ItemManager>.GetInst().FindItem(48000008);

                if (itemData != null)
                {
                    m_useItemList[i].SetItemData(itemData);
                    m_useItemList[i].SetCD(itemData.CD);
                    m_itemTimes[i] = itemData.CD;
                }
                else
                {
                    m_useItemList[i].SetItemData(null);
                    m_useItemList[i].SetCD(0f);
                    m_itemTimes[i] = 0f;
                }
            }
        }
    }

    private void OnClickPause(CButton button = null)
    {
        SingletonObject<PauseGameMediator>.GetInst().Open(true);
    }

    /// <summary>
    /// Closes this HUD before opening the mercenary panel, whose open callback loads the mercenary
    /// currently set to fight.
    /// </summary>
    private void OnClickMercenary(CButton button)
    {
        Close();

        MercenaryMediator mediator = SingletonObject<MercenaryMediator>.GetInst();
        mediator.FromShop = true;
        mediator.Open(delegate
        {
            MercenaryData md = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
            SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(md, false);
        });
    }

    /// <summary>
    /// Toggles the avatar's auto-battle and mirrors the result into m_bUseAuto for UpdatePanel; the
    /// button particle is released each time and created again only when auto is now on.
    /// </summary>
    private void OnClickAuto(CButton button = null)
    {
        autoButton.ReleaceParticle(eObjectDestroyType.Memory);

        SingletonObject<Avatar>.GetInst().Trusteeship = !SingletonObject<Avatar>.GetInst().Trusteeship;
        m_bUseAuto = SingletonObject<Avatar>.GetInst().Trusteeship;

        if (SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            this.autoButton.CreateParticle(10002302, OnLoadEffect);
        }
    }

    /// <summary>
    /// With 4003 in the gift shop list, toggles ChangeBattleSpeed, stores it in m_bSpeed and
    /// applies the time scale; without it, shows a tip and changes nothing.
    /// </summary>
    private void OnClickSpeed(CButton button)
    {
        List<int> giftShopIdList = SingletonObject<AvatarDataManager>.GetInst().ForverData.GiftShopList;
        if (giftShopIdList.Contains(4003))
        {
            SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed = !SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed;
            m_bSpeed = SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed;

            CheckSpeedButton();
        }
        else
        {
            Common.ShowTip(9000137, Color.white);
        }
    }

    private void OnClickViewSpecial(CButton button)
    {
        SingletonObject<ViewSpecialMediator>.GetInst().Open();
    }

    private void OnClickEatSpecial(CButton button)
    {
        SingletonObject<EatSpecialMediator>.GetInst().Open();
    }

    /// <summary>
    /// Callback for the auto-button particle: scales the effect to 0.8, adds a
    /// UIParticleRenderQuquq when none is present, and sets its depth one below the button's.
    /// </summary>
    private void OnLoadEffect(params object[] args)
    {
        if (this.autoButton.EffectObj != null && this.autoButton.EffectObj.EffectObj != null)
        {
            this.autoButton.EffectObj.EffectObj.transform.localScale = new Vector3(0.8f, 0.8f, 0f);
            UIParticleRenderQuquq uiEffect = this.autoButton.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (uiEffect == null)
            {
                uiEffect = this.autoButton.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }

            uiEffect.Depth = this.autoButton.Depth - 1;
        }
    }

    //保护NPC
    public void SetCityHp(Monster protectNpc)
    {
        // Shows "hp / maxHp" and fills the bar with their ratio, e.g. 300 of 1200 gives 0.25; a
        // null NPC leaves the widgets unchanged.
        if (protectNpc == null)
        {
            return;
        }

        long hp = protectNpc.GetHp();
        long maxHp = protectNpc.GetMaxHp();

        if (protectNpc != null)
        {
            cityHpLabel.Text = hp.ToString() + " / " + maxHp.ToString();
        }

        cityHpBar.SetValue((float)hp / maxHp);
    }

    /// <summary>
    /// Puts each edge group 200 units outward, up for the top row, down for the bottom row and
    /// sideways for left and right, then tweens all eight back to zero over 0.5 seconds.
    /// </summary>
    private void AnimatorMove()
    {
        m_topLeft.localPosition = new Vector3(0, 200f, 0);
        m_top.localPosition = new Vector3(0, 200f, 0);
        m_topRight.localPosition = new Vector3(0, 200f, 0);
        m_left.localPosition = new Vector3(-200f, 0, 0);
        m_right.localPosition = new Vector3(200f, 0, 0);
        m_bottomLeft.localPosition = new Vector3(0, -200f, 0);
        m_bottom.localPosition = new Vector3(0, -200f, 0);
        m_bottomRight.localPosition = new Vector3(0, -200f, 0);

        TweenPosition.Begin(m_topLeft.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_top.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_topRight.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_left.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_right.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottomLeft.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottom.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottomRight.gameObject, 0.5f, Vector3.zero);

        // Applies the speed state each time the HUD animates in.
        this.CheckSpeedButton();
    }

    /// <summary>
    /// Double speed sets BaseTimeScale to 2 and the "number_vip2" sprite, normal speed sets 1 and
    /// "number_vip1"; TimeScale is reset to 1 in both cases.
    /// </summary>
    private void CheckSpeedButton()
    {
        if (SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed)
        {
            this.spr_speed.spriteName = "number_vip2";
            Common.BaseTimeScale = 2;
        }
        else
        {
            this.spr_speed.spriteName = "number_vip1";
            Common.BaseTimeScale = 1;
        }

        Common.TimeScale = 1f;
    }

    /// <summary>
    /// Separate from ShowStartTween: the type icon shrinks from 10 to 1 while the background slides
    /// in from x=574, then TweenPositionCompleted fades the icon out after a 1-second delay.
    /// </summary>
    public void ShowBattleType()
    {
        spr_typeSpr.SetAlpha(1f);
        spr_typeBg.SetAlpha(1f);
        lab_typeTip.SetAlpha = 1f;

        TweenScale tweenScale = TweenScale.Begin(spr_typeSpr.ElementObj, 0.5f, new Vector3(1, 1));
        tweenScale.from = new Vector3(10, 10);

        TweenPosition tweenPosition = TweenPosition.Begin(spr_typeBg.ElementObj, 0.5f, new Vector3(0, -16, 0));
        tweenPosition.from = new Vector3(574, -16, 0);
        EventDelegate.Add(tweenPosition.onFinished, TweenPositionCompleted);
    }

    private void TweenPositionCompleted()
    {
        TweenAlpha tweenAlpha = TweenAlpha.Begin(spr_typeSpr.ElementObj, 0.3f, 0f);
        tweenAlpha.delay = 1f;
        tweenAlpha.from = 1f;
    }

    /// <summary>
    /// Per-frame work: skill cooldowns, the final-wave countdown, item cooldowns when not paused,
    /// tower conditions, the combo fill, the trusteeship strip when MapTrusteeshipManager reports a
    /// change, and the role panel.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (this.skillBarInfo != null)
        {
            this.skillBarInfo.UpdateSkill();
        }

        //领取最终波计时
        if (this.m_showTextTime > 0)
        {
            // Elapsed time grows each frame and the label shows whole seconds left, e.g. length 10
            // after 3.4 seconds shows 6; when elapsed reaches the length, both parts fade out and
            // the countdown stops.
            this.m_updateTextTime += Time.deltaTime;
            if (this.m_updateTextTime >= this.m_showTextTime)
            {
                TweenAlpha.Begin(this.leftTimeobj, 0.5f, 0.0f);
                TweenAlpha.Begin(this.leftTimelabel.ElementObj, 0.5f, 0.0f);
                this.m_showTextTime = 0f;
            }
            else
            {
                this.leftTimelabel.Text = Common.GetTextS(2600002, "[22ff22] " + ((int)(this.m_showTextTime - this.m_updateTextTime)).ToString() + " [-]");
            }
        }

        if (m_useItemList != null)
        {
            bool isPause = SingletonObject<TriggerManager>.GetInst().IsPause;
            
            if (isPause == false)
            {
                // Pausing freezes both cooldowns; a slot's timer is shown on the slot while
                // positive and clamped to 0 once it runs out.
                for (int i = 0; i < 2; ++i)
                {
                    if (i >= m_useItemList.Count)
                    {
                        break;
                    }
                    if (m_itemTimes[i] > 0.0f)
                    {
                        m_useItemList[i].SetCD(m_itemTimes[i]);
                        m_itemTimes[i] -= Time.deltaTime;
                    }
                    else
                    {
                        m_itemTimes[i] = 0f;
                        m_useItemList[i].SetCD(0.0f);
                    }
                }
            }
        }

        this.UpdateTowerCondition();

        if (this.m_bStartUpdate)
        {
            this.m_csComFloor.SetFillAmount(this.m_tCombo_Timer.GetLeftRealTime() / 3f);
        }

        // The Changed flag is cleared after handling, so each change reported by
        // MapTrusteeshipManager is applied once.
        if (SingletonObject<MapTrusteeshipManager>.GetInst().Changed)
        {
            this.CheckMapTrusteeship();
            SingletonObject<MapTrusteeshipManager>.GetInst().Changed = false;
        }

        if (this.roleBattleInfo != null)
        {
            this.roleBattleInfo.Update();
        }
    }

    /// <summary>
    /// Starts a countdown of time seconds and fades the frame and label in over 0.5 seconds; Update
    /// takes over the text on later frames.
    /// </summary>
    public void SetLeftTimeText(float time)
    {
        this.m_showTextTime = time;
        this.m_updateTextTime = 0f;
        this.leftTimelabel.Text = Common.GetTextS(2600002, "[22ff22] " + time.ToString() + " [-]");
        TweenAlpha.Begin(this.leftTimeobj, 0.5f, 1f);
        TweenAlpha.Begin(this.leftTimelabel.ElementObj, 0.5f, 1f);
    }

    /// <summary>
    /// Shows combos at or above the current threshold, capped at 9999: each digit loads "combo_"
    /// plus that digit, unused digit sprites are hidden, the group bounces toward 1.6 scale and a
    /// 3-second window starts. Example: 27 shows digits 2 and 7 and hides sprites 2 and 3.
    /// </summary>
    public void CreateComboWord(int combo, FlyWordType Type = FlyWordType.ComboWord)
    {
        if (combo >= 9999)
        {
            combo = 9999;
        }
        string strCombo = combo.ToString();

        if (combo >= this.combos)
        {
            this.comboComponent.SetActive(true);

            this.m_tCombo_Timer.SetDateTimer(3.0f);
            this.m_bStartUpdate = true;

            for (int i = 0, j = strCombo.Length; i < j; i++)
            {
                if (i < this.comboSprites.Length)
                {
                    this.comboSprites[i].SetActive(true);
                    UITool.LoadSprite(this.comboSprites[i], "atlas_ui_singlegame", "combo_" + strCombo[i].ToString(), false, false);
                }
            }

            for (int i = strCombo.Length; i < this.comboSprites.Length; i++)
            {
                this.comboSprites[i].SetActive(false);
            }

            this.comboScale = TweenScale.Begin(this.comboObj, 0.2f, Vector3.one);
            this.comboScale.from = Vector3.one;
            this.comboScale.to = new Vector3(1.6f, 1.6f, 1);
            this.comboScale.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
            this.comboScale.method = UITweener.Method.BounceOut;

            this.comboTitle.SetSprite("combo_state", false);

            // Raising the threshold to this combo means a later smaller count, e.g. 15 after 27,
            // is not shown until OnComboBreakFinish resets it to 3.
            this.combos = combo;
        }
    }

    /// <summary>
    /// Fades the title and digits out over 0.5 seconds and resets the threshold; OnComboAlphaFinish
    /// runs when the title fade ends.
    /// </summary>
    public void OnComboBreakFinish()
    {
        if (null == this.comboTitle)
        {
            return;
        }
        this.comboTitle.GetTweenAlpha().Begin(this.comboTitle.ElementObj, 1f, 0f, 0.5f, 0f, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.BounceOut, UITweener.Style.Once, 0, null);

        for (int i = 0, j = this.comboSprites.Length; i < j; i++)
        {
            this.comboSprites[i].GetTweenAlpha().Begin(this.comboSprites[i].ElementObj, 1f, 0f, 0.5f, 0f, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.BounceOut, UITweener.Style.Once, 0, null);
        }

        this.comboTitle.GetTweenAlpha().SetFinishDelegate(OnComboAlphaFinish);

        this.combos = 3;
    }

    /// <summary>
    /// Restores the combo display for reuse: removes fade callbacks, resets tweens, clears digits,
    /// restores alpha and scale, hides the component and stops the fill update.
    /// </summary>
    private void OnComboAlphaFinish()
    {
        for (int i = 0, j = this.comboSprites.Length; i < j; i++)
        {
            UITweenControl<TweenAlpha> tween = this.comboSprites[i].GetTweenAlpha();
            if (tween != null)
            {
                tween.RemoveEventDelegate();
            }
            tween.Reset(this.comboSprites[i].ElementObj);
            this.comboSprites[i].SetSprite(string.Empty, false);
            this.comboSprites[i].SetAlpha(1f);
        }

        this.comboObj.transform.localScale = Vector3.one;

        UITweenControl<TweenAlpha> tweenAlpha = this.comboTitle.GetTweenAlpha();
        tweenAlpha.RemoveEventDelegate();
        this.comboTitle.SetAlpha(1f);
        tweenAlpha.Reset(this.comboTitle.ElementObj);

        this.comboComponent.SetActive(false);
        this.m_bStartUpdate = false;
    }

    public void SetMercenaryHp(float value)
    {
        mercenaryHpBar.SetValue(value);
    }

    /// <summary>
    /// Shown as "Lv." followed by the level.
    /// </summary>
    public void SetMercenaryLevel(int level)
    {
        mercenaryLevel.Text = "Lv." + level.ToString();
    }

    /// <summary>
    /// Besides the base close, empties the item slots and the slot list so UpdatePanel rebuilds
    /// them on the next refresh.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);

        if (m_dynamicComponent != null)
        {
            m_dynamicComponent.ClearItem();
        }

        m_useItemList.Clear();
    }

    /// <summary>
    /// Trusteeship is turned off only after OK in the pop-up, and the strip is re-checked at once
    /// rather than waiting for Update.
    /// </summary>
    private void OnClickMapTrusteeshipStop(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(6900008), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship = false;
                this.CheckMapTrusteeship();
            }
        }, true);
    }

    /// <summary>
    /// The strip appears only in PhypleMap with map trusteeship on; it then shows counts and cost,
    /// turns avatar auto-battle on, and switches to double speed when it is off, which takes effect
    /// only when OnClickSpeed's gift shop check passes.
    /// </summary>
    private void CheckMapTrusteeship()
    {
        if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.PhypleMap)
        {
            if (SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship)
            {
                this.m_mapTrusteeshipObj.SetActive(true);

                this.lab_mapTrusteeship_num.Text = Common.GetText(6900009) + "[22ff22]" + SingletonObject<MapTrusteeshipManager>.GetInst().TrusteeshipNum + "[-]";
                this.lab_mapTrusteeship_costValue.Text = "[22ff22]" + SingletonObject<MapTrusteeshipManager>.GetInst().TrusteeshipTotalCost + "[-]";
                this.lab_mapTrusteeship_reviveNum.Text = Common.GetText(6900011) + "[22ff22]" + SingletonObject<MapTrusteeshipManager>.GetInst().ReviveNum + "[-]";
                this.lab_mapTrusteeship_spaceNum.Text = Common.GetText(6900012) + "[22ff22]" + SingletonObject<MapTrusteeshipManager>.GetInst().SpaceEventNum + "[-]";

                // Sets the avatar flag directly, so m_bUseAuto and the auto-button particle are
                // not updated here.
                SingletonObject<Avatar>.GetInst().Trusteeship = true;

                if (SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed == false)
                {
                    this.OnClickSpeed(null);
                }
            }
            else
            {
                this.m_mapTrusteeshipObj.SetActive(false);
            }
        }
        else
        {
            this.m_mapTrusteeshipObj.SetActive(false);
        }
    }
}
