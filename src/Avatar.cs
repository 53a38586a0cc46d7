/*
 * Drives the player-controlled battle character, reached through the shared SingletonObject
 * instance. InitPlayer sets full HP and MP and gathers passive skills from saved skill data,
 * god-road flags and the relic managers; LoadAI then builds the active-skill table the AI runs on,
 * and LoadNpcCompleted, once the model exists, wires the camera, gesture control and guide root,
 * restores stored HP, applies the scene buff and summons a mercenary. Each frame Update ticks
 * effects, the combo timeout, gestures and the arrows pointing at monsters. Clicks enter through
 * HandelClick, which finds a world point and hands it to the click, double-click (roll) or hold
 * handler. The passive-skill add and remove overrides copy any summon skill onto this avatar's
 * summoned monsters and onto mercenaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Avatar : BaseBattlePlayer
{
    /// <summary>
    /// Callers reach the player character through this shared instance rather than keeping their
    /// own reference.
    /// </summary>
    public static Avatar GetInst() { return SingletonObject<Avatar>.GetInst(); }
    /// <summary>
    /// Set true by OnClick after a manual move or attack, and set back to false in Release.
    /// </summary>
    public bool InMouseControl
    {
        get { return m_bInMouseControl; }
        set { m_bInMouseControl = value; }
    }

    /// <summary>
    /// Public backing field for InMouseControl, so it can also be written directly.
    /// </summary>
    public bool m_bInMouseControl = false;

    /// <summary>
    /// Holds one guide effect object for each evil monster. Entries are added in CreateMonsterGuide
    /// before the asset has finished loading, removed in DeleteMonsterGuide and cleared in Release;
    /// the keys drive both the visibility check and the per-frame rotation.
    /// </summary>
    public Dictionary<Monster, CObject> m_dgMosterGuideDict = new Dictionary<Monster, CObject>();

    /// <summary>
    /// Created and initialised once in InitPlayer and ticked in Update; SetSkillEffect does nothing
    /// while it is still null.
    /// </summary>
    private CEffectManage m_pSkillEffectMgr;

    /// <summary>
    /// Created in LoadNpcCompleted once the model exists and nulled in Release; the wrapper methods
    /// at the end forward to it only while it is set.
    /// </summary>
    private AvatarGestureCtrl m_pGesture;
    public AvatarGestureCtrl AvatarGesture;

    /// <summary>
    /// Empty object parented to the model. Every guide effect is placed under it, so one SetActive
    /// call shows or hides them all.
    /// </summary>
    private GameObject m_goParentGuide = null;

    /// <summary>
    /// One-second timer replaced in each InitPlayer; EnableMonsterParentGuide re-evaluates guide
    /// visibility only when it reports expiry, not every frame.
    /// </summary>
    private Timer m_bemusedTimer = null;

    /// <summary>
    /// When set, InitCharacterCard reapplies InvincibleGMCommand after every card rebuild.
    /// </summary>
    public bool m_bGMInvincible = false;

    /// <summary>
    /// Write-only access to the roll lock, so outside code can also block clicks.
    /// </summary>
    public bool DClickLocking
    {
        set { m_bDClickLocking = value; }
    }

    /// <summary>
    /// Combo hits since the last clear. It is reset to 0 in InitPlayer and ClearCombo, and as a
    /// ushort it wraps back to 0 after 65535.
    /// </summary>
    private ushort m_wComboNum = 0;

    /// <summary>
    /// Restarted for 3 seconds by each AddCombo; when it expires, Update clears the combo.
    /// </summary>
    private Timer m_ComboTimer;

    /// <summary>
    /// Set when a double-click roll starts and cleared by a callback after the roll skill's
    /// LastTime; while it is true, OnClick returns false.
    /// </summary>
    protected bool m_bDClickLocking = false;

    private eAvatarType m_eAvatarType;

    /// <summary>
    /// Passes straight through to the base property, so no trusteeship behaviour here is specific
    /// to this class.
    /// </summary>
    public override bool Trusteeship
    {
        get { return base.Trusteeship; }
        set
        {
            base.Trusteeship = value;
        }
    }

    public eAvatarType AvatarType
    {
        get { return m_eAvatarType; }
        set { m_eAvatarType = value; }
    }

    /// <summary>
    /// Skill-up IDs added by the last ResetJewelSkillList, kept so that the next call can remove
    /// exactly those passives.
    /// </summary>
    List<int> m_jewelSkillUpList = new List<int>();
    /// <summary>
    /// Skill-up IDs added by the last ResetEquipSkillList, without duplicates, kept so that the
    /// next call can remove them.
    /// </summary>
    List<int> m_equipSkillList = new List<int>();
    /// <summary>
    /// Cooldown for the double-click roll. OnDoubleClick refuses while it is started and not yet
    /// expired.
    /// </summary>
    private Timer m_pRollTimer = null;
    /// <summary>
    /// Position saved by PauseAvatarMove(true) and restored by PauseAvatarMove(false); it stays
    /// Vector3.zero until the first save.
    /// </summary>
    private Vector3 m_avatarPosition = Vector3.zero;

    /// <summary>
    /// Runs base init, then the avatar card refresh, then sets full HP and MP. It adds passives in
    /// this order: skill data, god road, relic, god-road relic colours. Then it clears the
    /// equipment extra list, re-reads equip extra skills, binds the skill bar and resets the combo.
    /// </summary>
    public override void InitPlayer(BattleScene battlescene, uint index,
        uint npcTypeID, ushort wLevel,
        eNpcSort sort,
        Vector3 position, Quaternion rotation,
        eNpcGroup group, int layer, string tag = "Avatar")
    {
        base.InitPlayer(battlescene, index, npcTypeID, wLevel, sort, position, rotation, group, layer, tag);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        // HP and MP start at the origin card maximums; LoadNpcCompleted later overwrites HP from
        // the stored life percentage.
        SetHp((long)m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXHP));
        SetMp((long)m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXMP));

        // The roll timer and the effect manager are created only if they are missing, so a repeat
        // InitPlayer reuses them, while m_bemusedTimer is replaced every time.
        if (m_pRollTimer == null)
        {
            m_pRollTimer = new Timer();
        }

        if (m_pSkillEffectMgr == null)
        {
            m_pSkillEffectMgr = new CEffectManage();
            m_pSkillEffectMgr.Init();
        }

        m_bemusedTimer = new Timer();
        m_bemusedTimer.SetTimer(1.0f);

        // The loop skips entries with no static data. A type 0 entry counts only if its slot Pos
        // is below the passive slot count: with 3 slots, Pos 0 to 2 are added and Pos 3 is
        // skipped. Type 2 entries are added whatever their position, and other types are left for
        // LoadAI.
        var skillupList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        var beidongNum = SingletonObject<SkillManager>.GetInst().GetMaxBeidongNum();
        for (int i = 0, iMax = skillupList.Count; i < iMax; i++)
        {
            SkillUpContent loader = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupList[i].SkillUpID);
            if (loader == null)
            {
                continue;
            }

            if (loader.SkillType == 0)
            {
                // 装备技能
                if (skillupList[i].Pos >= beidongNum)
                    continue;

                AddUnActiveSkill(loader, skillupList[i].Level);
            }
            else if (loader.SkillType == 2)
            {
                AddUnActiveSkill(loader, skillupList[i].Level);
            }
        }

        //添加天理技能
        var godRoadData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
         // Only god-road entries whose value is true add their skill-up, at level 1; keys with no
         // static info are skipped.
         foreach(var c in godRoadData)
         {
             if (c.Value)
             {
                 var info = HolderManager.m_GodRoadHolder.GetStaticInfo(c.Key);
                 if (info != null)
                 {
                     AddUnActiveSkill(info.SkillUpID, 1);
                 }
             }
         }

        //添加绝学技能
        int reliceSkillId = SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.SkillUpID);
        // A return of zero means there is no relic skill; any other ID is added at level 1.
        if (reliceSkillId != 0)
        {
            AddUnActiveSkill(reliceSkillId, 1);
        }

        //添加武神技能
        int wushenReliceSkill = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        // The three colour levels are looked up only when the god-road relic argument is nonzero.
        // Each level that has a tech entry adds its skill-up at level 1, independently of the
        // other two.
        if (wushenReliceSkill != 0)
        {
            int reliceRedLv = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
            int reliceGreenLv = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
            int reliceYellowLv = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
            ReliceTechContent redData = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceRedLv);
            if (null != redData)
            {
                AddUnActiveSkill(redData.nSkillupID, 1);
            }
            ReliceTechContent greenData = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceGreenLv);
            if (null != greenData)
            {
                AddUnActiveSkill(greenData.nSkillupID, 1);
            }
            ReliceTechContent yellowData = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceYellowLv);
            if (null != yellowData)
            {
                AddUnActiveSkill(yellowData.nSkillupID, 1);
            }
        }

        //装备技能列表清空
        m_extraSkill2List.Clear();

        //检查并更新，兼容强化等级变化
        UpdateEquipExtraSkill();

        //随身宝典 \ 药水 \ 武将技能
        UpdatePanel(m_skillList);

        // The combo count restarts at zero, and a fresh timer must exist before AddCombo calls
        // SetTimer on it.
        m_wComboNum = 0;
        m_ComboTimer = new Timer();
    }

    /// <summary>
    /// Forwards the effect ID to the skill effect manager; before InitPlayer has created that
    /// manager, the call is ignored.
    /// </summary>
    public void SetSkillEffect(uint effectID)
    {
        if (null != m_pSkillEffectMgr)
            m_pSkillEffectMgr.SetEffect(effectID);
    }

    /// <summary>
    /// The parent guide visibility is decided before the per-guide rotation, so arrows are turned
    /// only when the root is active after this frame's check.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (null != m_pSkillEffectMgr)
            m_pSkillEffectMgr.Update();

        // When the 3-second combo window lapses, ClearCombo resets the count and UI and the timer
        // is released; the next AddCombo sets it again.
        if (m_ComboTimer != null && m_ComboTimer.IsExpired(false))
        {
            ClearCombo();
            m_ComboTimer.Release();
        }

        if (m_pGesture != null)
        {
            m_pGesture.Update();
        }

        EnableMonsterParentGuide();
        EnableMonsterGuide();
    }

    /// <summary>
    /// 摇杆抬起的时候检测键盘是否按下，做相应处理
    /// </summary>
    private void CheckJoyStickUp()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)
            || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {
            return;
        }
        if (!CBaseStory.IsInGameStory)
        {
            SingletonBehaviour<Move_JoyStick>.GetInst().Joystick_On_JoystickMoveEnd(null);
        }
        // 摇杆抬起的时候判断是否是托管状态停止托管
        if (Trusteeship)
        {
            InMouseControl = false;
        }
    }

    /// <summary>
    /// Re-parents the guide root to the new model object and zeroes its local offset so the arrows
    /// follow the swapped model. The camera is then re-attached and rain or snow is re-bound to the
    /// new model transform.
    /// </summary>
    public override void ChangeModel(CObject model, CAnimator anim)
    {
        base.ChangeModel(model, anim);

        if (null != m_goParentGuide)
        {
            m_goParentGuide.transform.parent = m_pNpcObj.transform;
            m_goParentGuide.transform.localPosition = Vector3.zero;
            m_goParentGuide.transform.localScale = Vector3.one;
        }

        // 摄像头
        SetFollowCamera(eCAMERAFOLLOW.DIRECT, true, true);

        SingletonObject<RainOrSnow>.GetInst().ResetTransform(model.transform, SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
    }

    /// <summary>
    /// 用于显示主角身上指向怪的光
    /// </summary>
    /// <param name="monster"></param>
    public void CreateMonsterGuide(Monster monster)
    {
        // Only monsters in the Evil group get an arrow, and a monster already in the dictionary is
        // ignored, so each monster has at most one.
        if (monster.NpcGroup != eNpcGroup.Evil)
        {
            return;
        }
        if (m_dgMosterGuideDict.ContainsKey(monster))
        {
            return;
        }
        CObject obj = new CObject("resources/effect/other/other_guaiwuzhishi.x");
        // The monster index travels as the callback argument so LoadGuideCompleted can name the
        // object. The dictionary entry is added at once, while the load finishes later, which is
        // why UpdateMosterGuide checks GetObj for null.
        obj.Args = new object[] { monster.Index };
        obj.CallBack = LoadGuideCompleted;
        obj.IsMemoryFactory = true;
        obj.ObjectType = eObjectType.Guide;
        obj.Layer = 11;
        obj.LoadObject();
        m_dgMosterGuideDict.Add(monster, obj);
    }

    /// <summary>
    /// Turns only around the vertical axis: the look-at point uses the guide's own height. For
    /// example, a guide at y 1.2 and a monster at (5, 0, 3) look at (5, 1.2, 3), which keeps the
    /// arrow level.
    /// </summary>
    private void UpdateMosterGuide(Monster monster)
    {
        if (!m_dgMosterGuideDict.ContainsKey(monster))
        {
            return;
        }
        GameObject obj = m_dgMosterGuideDict[monster].GetObj();
        if (null == obj)
            return;

        Vector3 pos1 = monster.GetPosition();

        obj.transform.LookAt(new Vector3(pos1.x, obj.transform.position.y, pos1.z));
    }

    private void LoadGuideCompleted(GameObject o, params object[] args)
    {
        // A failed load is logged, and the dictionary entry stays without an object.
        if (null == o)
        {
            MyLog.LogError("加载资源失败");
            return;
        }
        // Parents the effect under the guide root when one exists, then resets its local transform
        // so it sits on the root. It is named "Guide" plus the monster index, for example
        // "Guide7".
        if (null != m_goParentGuide)
        {
            o.transform.parent = m_goParentGuide.transform;
        }
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;

        uint index = (uint)args[0];
        o.transform.name = "Guide" + index;
    }

    /// <summary>
    /// 因为主角身上，所有的指示光的parent是一个物体，所以没必要每个指示光都做判断，单独做一个函数进行判断
    /// </summary>
    private void EnableMonsterParentGuide()
    {
        // The check runs at most once per timer expiry. show stays true only if JudgeGuide is true
        // for every monster, so an empty dictionary shows the root. SetActive is called only when
        // the state actually changes.
        if (m_bemusedTimer.IsExpired(true) && m_goParentGuide != null) // C# 判断对象为null不会引起GC
        {
            bool show = true;
            foreach (var obj in m_dgMosterGuideDict)
            {
                if (!obj.Key.JudgeGuide())
                {
                    show = false;
                    break;
                }
            }

            if (m_goParentGuide.activeSelf == show)
            {
                return;
            }
            m_goParentGuide.SetActive(show);
        }
    }

    private void EnableMonsterGuide()
    {
        // Rotation is skipped entirely while the guide root is hidden or not yet created.
        if (m_goParentGuide != null && m_goParentGuide.activeSelf)
        {
            foreach (var obj in m_dgMosterGuideDict)
            {
                UpdateMosterGuide(obj.Key);
            }
        }
    }

    /// <summary>
    /// The camera effect comes from the scene's CameraID and targets this avatar's own transform.
    /// Without scene info, an error is logged and the camera is left unchanged.
    /// </summary>
    public void SetFollowCamera(eCAMERAFOLLOW followType = eCAMERAFOLLOW.SMOOTH, bool effectTimeScale = true, bool resetFOV = true)
    {
        SceneInfoContent scene = m_pBattleScene.SceneLoaderInfo;
        if (scene != null)
        {
            SingletonObject<CCamera>.GetInst().SetCameraEffect((uint)scene.CameraID,
                null, null, m_myTrans.gameObject, followType, effectTimeScale, resetFOV);
        }
        else
        {
            MyLog.LogError("The game has not cameraID");
        }
    }

    /// <summary>
    /// 装载主角AI
    /// </summary>
    protected override void LoadAI() 
    {
        base.LoadAI();

        // The table maps the first SkillId of each type 1 skill-up with level above zero to its
        // info. When two skill-ups share that first ID, the first one is kept and the later one is
        // logged as an error.
        Dictionary<int, CSkillupInfo> skillUpList = new Dictionary<int, CSkillupInfo>();

        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;

        for (int i = 0, iMax = skillDataList.Count; i < iMax; i++)
        {
            SkillUpContent loader = HolderManager.m_SkillUpHolder.GetStaticInfo(skillDataList[i].SkillUpID);


            if (loader == null)
            {
                continue;
            }

            if (loader.SkillType == 1)
            {
                if (skillDataList[i].Level > 0)
                {
                    MyLog.Log(this + " LoadAI skillID : " + loader.SkillId[0]);
                    int nLevel = skillDataList[i].Level;
                    if (nLevel <= 0)
                    {
                        nLevel = 1;
                    }

                    CSkillupInfo skillUp = new CSkillupInfo((ushort)nLevel, loader, this);

                    // 临时解决方案:因为角色烈影真空转有两个技能相同，暂时只取其中的一个。
                    int iskill = loader.SkillId[0];
                    if (!skillUpList.ContainsKey(iskill))
                    {
                        skillUpList.Add(iskill, skillUp);
                    }
                    else
                    {
                        MyLog.LogError("avatar skill has the same key :" + iskill);
                    }
                }
            }
        }

        // The normal attack is added with null info. It must not already be a key, because
        // Dictionary.Add throws on a duplicate.
        skillUpList.Add(m_pPlayerLoader.NormalSkill, null);

        if (m_pAI != null)
        {
            // 策划要求托管时要反过来
            if (SingletonObject<AvatarDataManager>.GetInst().ForverData.AutoSkill == 0)
            {
                m_pAI.SetAI(1008u, null, skillUpList);
            }
            else
            {
                m_pAI.SetAI(1038u, null, skillUpList);     // 1038  fightAI
            }
        }

        // Rebinds the skill bar after the AI is set up.
        UpdateSkillPanel();
    }

    /// <summary>
    /// true switches to the AI LoadAI picks when AutoSkill is nonzero, false to the one it picks
    /// for zero; nothing happens while m_pAI is null.
    /// </summary>
    public void ChangeAI(bool autoSkill)
    {
        if (autoSkill)
        {
            if (m_pAI != null)
            {
                m_pAI.ChangeAI(1038u);
            }
        }
        else
        {
            if (m_pAI != null)
            {
                m_pAI.ChangeAI(1008u);
            }
        }
    }

    /// <summary>
    /// Once the model has loaded, it becomes the music follow object and is tagged Avatar. The
    /// gesture controller is created once, with the camera as it is at that moment.
    /// </summary>
    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        base.LoadNpcCompleted(o, args);
        SingletonObject<CMusicManager>.GetInst().FollowObj = o;
        o.tag = "Avatar";
        
        if (null == m_pGesture)
        {
            // 其他手势
            Camera camera = SingletonObject<CCamera>.GetInst().GetCamera();
            m_pGesture = new AvatarGestureCtrl(this, camera);
        }

        SetFollowCamera(eCAMERAFOLLOW.DIRECT, true, true);

        // Caches every MeshRenderer under the avatar, including inactive ones.
        m_mrs = m_myTrans.GetComponentsInChildren<MeshRenderer>(true);

        // The guide root is created only the first time; ChangeModel moves it onto later models.
        if (null == m_goParentGuide)
        {
            m_goParentGuide = new GameObject("Guide");
            m_goParentGuide.transform.parent = o.transform;
            m_goParentGuide.transform.localPosition = Vector3.zero;
            m_goParentGuide.transform.localRotation = Quaternion.identity;
            m_goParentGuide.transform.localScale = Vector3.one;
        }

        SingletonObject<RainOrSnow>.GetInst().StartRain(m_myTrans, SingletonObject<CCamera>.GetInst().GetCameraObj().transform);

        CountAttackRange();

        //如果有存储血量值
        long hp = (long)(m_avatarLifePercent * m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXHP));
        SetHp(hp);

        RrefeshHPComponent();
        // 只处理主角
        if (m_pBattleScene != null)
        {
            SceneContent scene = m_pBattleScene.SceneContent;
            if (scene != null && scene.AvatarBuff != 0)
            {
                AddBuff((uint)scene.AvatarBuff, null, null, false);
            }
        }

        SummonMercenary();
    }

    /// <summary>
    /// Nothing is summoned when the scene forbids summoning or no mercenary is currently set to
    /// fight.
    /// </summary>
    public void SummonMercenary()
    {
        if (!m_pBattleScene.IsForbidSummon())
        {
            //要放在场景的buff设置后面，主角的hp需要修改
            MercenaryData mercenaryItemData = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
            if (null != mercenaryItemData)
            {
                m_pBattleScene.CreateMercenary(mercenaryItemData, this as CBaseNpc);
            }
        }
    }

    /// <summary>
    /// Root motion is turned on only when the current state is a CNormalState; otherwise it is left
    /// as it was.
    /// </summary>
    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);

        var s = GetCurrState() as CNormalState;
        if (s != null)
        {
            ApplyRootMotion = true;
        }
    }

    // 加血
    public override void AddHp(long nHp, bool critical = false, CBaseNpc attacker = null, bool sendMsg = false)
    {
        base.AddHp(nHp, critical, attacker, sendMsg);

        // Passes the HP ratio to the trigger manager in ten-thousandths with integer division:
        // 2500 HP of 10000 gives 2500, and 1 of 3 gives 3333. The lose condition is then checked.
        SingletonObject<TriggerManager>.GetInst().AvatarHPLessThen((long)(GetHp() * 10000L / m_pCard.GetAttr(EnumAttr.ATTR_MAXHP)));

        m_pBattleScene.UpdateLoseProcess(eBattleLoseCondition.AvatarHp, string.Empty);
    }

    // 加魔法值
    public override void AddMp(long nMp)
    {
        base.AddMp(nMp);
    }

    /// <summary>
    /// Has two states, so the warning does not flicker. While closed, it opens when 0 &lt; HP &lt;
    /// 20 percent of max; while open, it closes when HP reaches 20 percent or drops to 0 or below.
    /// With max 10000, 1999 opens it and 2000 closes it.
    /// </summary>
    public void CheckHpWarning()
    {
        if (null == m_pBattleScene)
        {
            return;
        }
        BattleHpWarning warning = SingletonObject<BattleHpWarning>.GetInst();
        long nCurrHp = GetHp();
        if (!warning.IsOpen)
        {
            //血量20%是个门槛
            if (nCurrHp > 0 && nCurrHp < m_pCard.GetAttr(EnumAttr.ATTR_MAXHP) * 0.2f)
            {
                //开启
                warning.Open();
            }
        }
        else
        {
            if (nCurrHp >= m_pCard.GetAttr(EnumAttr.ATTR_MAXHP) * 0.2f || nCurrHp <= 0)
            {
                //关闭
                warning.Close();
            }
        }
    }

    // 刷新血条
    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();

        // 刷新主角血量报警
        CheckHpWarning();

        long nCurrHp = GetHp();
        long nMAXHp = (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
        SingletonObject<BattleRoleMediator>.GetInst().SetHPValue(nCurrHp, nMAXHp);
        SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
    }

    //刷新能量条
    public override void SetMp(long mp)
    {
        // The energy bar reads m_nMp after the base call, so it shows the value the base actually
        // stored.
        base.SetMp(mp);

        SingletonObject<BattleRoleMediator>.GetInst().SetEnergyValue(m_nMp, GetMaxMp());
    }

    // 被攻击
    public override void BeHit(uint uiDefenceActionID, CBaseNpc pAttacker, SkillContent pSkillLoader,
        bool beHitMute = false, bool byScript = false)
    {
        // The trigger manager is told after the base class has fully handled the hit.
        base.BeHit(uiDefenceActionID, pAttacker, pSkillLoader, beHitMute, byScript);

        SingletonObject<TriggerManager>.GetInst().AvatarBehit();
    }

    /// <summary>
    /// Returns false when there is no state or the roll lock is on. In the Skill state the click
    /// goes to the skill state and true is returned. Otherwise it acts only if a manual normal
    /// attack is allowed, yet it still returns true when it does nothing.
    /// </summary>
    public bool OnClick(Vector3 hitPosition, bool bUsePathFinding)
    {
        CBaseState pCurrState = m_stateMgr.GetCurrState();
        if (null == pCurrState)
        {
            return false;
        }
        eActionState eState = pCurrState.GetState();
        if (m_bDClickLocking)
        {
            return false;
        }

        if (eState != eActionState.Skill)
        {
            //技能能放点击屏幕才生效
            if (this.CanUseNormalAttackManully())
            {
                bool bHasEnemy = false;


                // The target is pushed 4 units beyond the click, away from the avatar: avatar at
                // the origin and click at (3, 0, 4) give direction (0.6, 0, 0.8) and target (5.4,
                // 0, 7.2).
                Vector3 target = bUsePathFinding ? Common.NavSamplePosition(hitPosition) : hitPosition;
                Vector3 direction = (target - m_myTrans.position).normalized;
                target = target + direction * 4.0f;

                // Any enemy within 5 units, in any direction, counts as an enemy for
                // CheckRotateOrRun.
                CBaseNpc pTestNpc = m_pBattleScene.GetNearestNpc(this, eCheckNpcType.Emeny, 5.0f, 360.0f, false);
                if (null != pTestNpc)
                {
                    bHasEnemy = true;
                }

                if (NotInAction())
                {
                    CheckRotateOrRun(target, bHasEnemy, bUsePathFinding);
                }
                else
                {
                    // While another action is running, the raw click point, not the extended
                    // target, is queued as NextPosition.
                    NextPosition = hitPosition;
                }
                
                Avatar avatar = this as Avatar;
                if (null != avatar)
                {
                    avatar.InMouseControl = true;
                }
            }
        }
        else                // 不可跳出技能前摇
        {
            CSkillState skillState = pCurrState as CSkillState;
            if (null != skillState)
            {
                skillState.MouseClick(hitPosition);
            }
        }

        return true;
    }

    /// <summary>
    /// In the Skill state the running skill must allow CanBlink; otherwise manual skill use must be
    /// allowed. In both cases the 20-second roll cooldown must also have run out.
    /// </summary>
    private bool OnDoubleClick(Vector3 hitPosition)
    {
        //加一个瞬移cd
        eActionState actState = m_stateMgr.GetCurrActState();
        if (actState == eActionState.Skill)
        {
            CSkillState state = GetCurrState() as CSkillState;
            if (!state.GetSkillInfo().CanBlink)
            {
                return false;
            }
        }
        else
        {
            if (!CanUseSkillManully(false))
            {
                return false;
            }
        }

        if (m_pRollTimer.IsStart() && !m_pRollTimer.IsExpired(false))
        {
            return false;
        }

        // The lock blocks single clicks until the roll skill's LastTime has passed.
        m_bDClickLocking = true;

        // 双击允许突破正在放技能（当前技能，攻击，跑）状态
        Vector3 direction = (hitPosition - m_myTrans.position);

        // 双击翻滚
        SkillContent pSkillLoader = HolderManager.m_SkillHolder.GetStaticInfo(m_pPlayerLoader.RollSkill);

        // Breaks the current state and forces a turn toward the click, then casts the roll skill
        // with an empty target list. After that it clears the target, the queued position and any
        // normal attack.
        GetCurrState().BreakState();
        CanTurn = true;
        UpdateTurn(hitPosition - m_myTrans.position, true, false);
        DoUseSkillEvent(new UseSkillCommandArg((uint)pSkillLoader.Key, new List<CBaseNpc>(), false));
        SoundBreak();

        // The lock is released by a timed callback after the roll skill's LastTime, separately
        // from the longer roll cooldown.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(pSkillLoader.LastTime, (args_) => { m_bDClickLocking = false; }, new object[0]);
        CurrTarget = null;
        this.NextPosition = Vector3.zero;
        BreakNormalSkill(DefaultSkillID);
        // Starts the roll cooldown and shows it on the skill bar.
        m_pRollTimer.SetTimer(20f);  //目前写死20秒cd

        SingletonObject<SkillBarMediator>.GetInst().SetRollCD();

        return true;
    }
    /// <summary>
    /// 检验处理监听后进行移动或释放技能
    /// </summary>
    public bool HandelClick(eMouseClick state, Vector3 vector)
    {
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Battle)
        {
            return false;
        }

        if (IsPauseMove)
        {
            return false;
        }

        RaycastHit hit;
        Camera cc = SingletonObject<CCamera>.GetInst().GetCamera();

        CBaseState state2 = m_stateMgr.GetCurrState();
        if(state2 == null)
        {
            return false;
        }

        Vector3 hitPosition = vector;
        if (hitPosition == Vector3.zero)
        {
            Ray ray = cc.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 10))
            {
                hitPosition = hit.point;
            }
            else
            {
                Vector3 distance = cc.WorldToScreenPoint(m_myTrans.position);
                hitPosition = cc.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance.z));
            }
        }

        switch (state)
        {
            // 点击（鼠标）
            case eMouseClick.Onclick:
                {
                    return OnClick(hitPosition, false);
                }
            // 双击（鼠标）
            case eMouseClick.OnDoubleClick:
                {
                    return OnDoubleClick(hitPosition);
                }
            case eMouseClick.OnHoldClick:
                {
                    return OnHoldClick(hitPosition, false);
                }
        }
        return true;
    }

    /// <summary>
    /// bNewbieUse bypasses the CanUseSkillManully check. The current m_targetList is passed, a turn
    /// happens only for a non-zero direction, and the result is true only when the command replies
    /// YesSir.
    /// </summary>
    public virtual bool UseSkillManully(uint uiSkillType, Vector3 turnDirection = default(Vector3), bool bNewbieUse = false)
    {
        if (!CanUseSkillManully(false) && !bNewbieUse)
        {
            return false;
        }
        UseSkillCommandArg arg = new UseSkillCommandArg(uiSkillType, m_targetList);
        if (turnDirection != Vector3.zero)
        {
            UpdateTurn(turnDirection, true);
        }
        return Command(eCommandType.UseSkill, arg) == eCommandReply.YesSir;
    }

    /// <summary>
    /// An unknown monster is ignored. Otherwise the guide object is destroyed with the Memory
    /// destroy type before its key is removed.
    /// </summary>
    public void DeleteMonsterGuide(Monster monster)
    {
        if (!m_dgMosterGuideDict.ContainsKey(monster))
        {
            return;
        }
        m_dgMosterGuideDict[monster].DestroyGameObject(eObjectDestroyType.Memory);
        m_dgMosterGuideDict.Remove(monster);
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);

        // Only when the avatar is really dead after the base call: the death trigger fires, the HP
        // warning closes and WenshenSoul is halved.
        if (IsDead())
        {
            SingletonObject<TriggerManager>.GetInst().AvatarDead();

            // 主角死亡关闭HP报警
            SingletonObject<BattleHpWarning>.GetInst().Close();

            //主角死亡随身之魂减半
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenSoul /= 2;
        }


    }

    // 根据等级获取npc卡牌属性
    public override void InitCharacterCard(int wLevel)
    {
        // After a card rebuild the HP bar is refreshed with the new max, and GM invincibility is
        // reapplied if it was set.
        base.InitCharacterCard(wLevel);

        SingletonObject<BattleRoleMediator>.GetInst().SetHPValue(GetHp(), (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP));
        //GM命令主角无敌
        if (m_bGMInvincible)
        {
            InvincibleGMCommand();
        }
    }

    /// <summary>
    /// Buffs can change max HP, so the bar is refreshed after the base recomputation.
    /// </summary>
    public override void UpdateBuffAttr()
    {
        base.UpdateBuffAttr();

        long hp = GetHp();
        long nMax = (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
        SingletonObject<BattleRoleMediator>.GetInst().SetHPValue(hp, nMax);
    }

    /// <summary>
    /// Every passive whose ID was in the previous jewel list is collected first and removed in a
    /// second pass, not while indexing through m_unActiveSkillList. New IDs are then added at level
    /// 1, and IDs without static data are still recorded for the next reset.
    /// </summary>
    public void ResetJewelSkillList(List<int> jewelSkillUpList)
    {
        List<CUnActiveSkill> removeList = new List<CUnActiveSkill>();

        for (int i = 0, iMax = m_unActiveSkillList.Count; i < iMax; i++)
        {
            if (m_jewelSkillUpList.Contains((int)m_unActiveSkillList[i].GetSkillUpID()))
            {
                removeList.Add(m_unActiveSkillList[i]);
            }
        }

        for (int i = 0, iMax = removeList.Count; i < iMax; i++)
        {
            RemoveUnActiveSkill((int)removeList[i].GetSkillUpID());
        }

        m_jewelSkillUpList.Clear();

        for (int i = 0, iMax = jewelSkillUpList.Count; i < iMax; i++)
        {
            SkillUpContent skillUpLoader = HolderManager.m_SkillUpHolder.GetStaticInfo(jewelSkillUpList[i]);
            if (skillUpLoader != null)
            {
                AddUnActiveSkill(skillUpLoader, 1);
            }
            m_jewelSkillUpList.Add(jewelSkillUpList[i]);
        }
    }

    /// <summary>
    /// Same swap as ResetJewelSkillList, but an ID is recorded only once.
    /// </summary>
    public void ResetEquipSkillList(List<int> equipSkillList)
    {
        List<CUnActiveSkill> removeList = new List<CUnActiveSkill>();

        for (int i = 0, iMax = m_unActiveSkillList.Count; i < iMax; i++)
        {
            if (m_equipSkillList.Contains((int)m_unActiveSkillList[i].GetSkillUpID()))
            {
                removeList.Add(m_unActiveSkillList[i]);
            }
        }

        for (int i = 0, iMax = removeList.Count; i < iMax; i++)
        {
            RemoveUnActiveSkill((int)removeList[i].GetSkillUpID());
        }

        m_equipSkillList.Clear();

        for (int i = 0, iMax = equipSkillList.Count; i < iMax; i++)
        {
            SkillUpContent skillUpLoader = HolderManager.m_SkillUpHolder.GetStaticInfo(equipSkillList[i]);
            if (skillUpLoader != null)
            {
                AddUnActiveSkill(skillUpLoader, 1);
            }
            if (!m_equipSkillList.Contains(equipSkillList[i]))
            {
                m_equipSkillList.Add(equipSkillList[i]);
            }
        }
        // The second timer interval shrinks by a value in ten-thousandths: 2000 gives 1 × (1 −
        // 0.2) = 0.8 seconds.
        int intervalReduce = GetSelfChangeIntervalTime();
        m_secondTimer.SetTimer(1F * (1 - intervalReduce / 10000F));
    }

    //主角添加藏宝图的buff
    public void ResetPhypleMapBuff()
    {
        // Only in PhypleMap battles, and UpdateBuffAttr runs even when there is no map data.
        if (m_pBattleScene.BattleType == eBattleType.PhypleMap)
        {
            // 藏宝图数据将原始属性和百分比属性分开解析
            Dictionary<int, double> phypleMapData = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;
            if (null != phypleMapData)
            {
                foreach (var c in phypleMapData)
                {
                    // 藏宝图不存buff，只存属性
                    // 不存在对象，就做个类型保护
                    // 百分比可能存在double

                    MapBuffContent loader = HolderManager.m_MapBuffHolder.GetStaticInfo(c.Key);
                    if (null == loader) continue;
                    // Entries whose MapBuff ObjType is not 3 are skipped. BuffOrDebuff 1 gives
                    // addition true, and any other value gives false.
                    if (loader.ObjType != 3) continue;

                    // 1/0
                    bool addition = (loader.BuffOrDebuff == 1);
                    // The fourth argument is false for MaxHp, MaxMp, Attack, Armor, HpRecover,
                    // MpRecover and Luck, and true for the rest. The SkillUpID type instead adds
                    // AttrArgs[0] as a level 1 passive.
                    switch ((eMapAttr)loader.AttrType)
                    {
                        case eMapAttr.MaxHp:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_MAXHP, c.Value, false, addition);
                            break;
                        case eMapAttr.MaxMp:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_MAXMP, c.Value, false, addition);
                            break;
                        case eMapAttr.Attack:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_ATTACK, c.Value, false, addition);
                            break;
                        case eMapAttr.Armor:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_DEFENSE, c.Value, false, addition);
                            break;
                        case eMapAttr.HitRate:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_HITRATE, c.Value, true, addition);
                            break;
                        case eMapAttr.DodgeRate:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_DODGERATE, c.Value, true, addition);
                            break;
                        case eMapAttr.BingoRate:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_CRITRATE, c.Value, true, addition);
                            break;
                        case eMapAttr.MoveSpeed:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_SPEED, c.Value, true, addition);
                            break;
                        case eMapAttr.BingoDamage:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_CRITHURT, c.Value, true, addition);
                            break;
                        case eMapAttr.DamageReduce:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_HURTREDUCE, c.Value, true, addition);
                            break;
                        case eMapAttr.DamageAdd:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_HURTADD, c.Value, true, addition);
                            break;
                        case eMapAttr.SuckBlood:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_SUCKBLOOD, c.Value, true, addition);
                            break;
                        case eMapAttr.DamageReflex:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_DAMAGERETURN, c.Value, true, addition);
                            break;
                        case eMapAttr.HpRecover:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_HPRECOVER_VALUE, c.Value, false, addition);
                            break;
                        case eMapAttr.MpRecover:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_MPRECOVER_VALUE, c.Value, false, addition);
                            break;
                        case eMapAttr.AttackSpeed:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_ATTACKSPEED, c.Value, true, addition);
                            break;
                        case eMapAttr.CDReduce:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_CD_REDUCE, c.Value, true, addition);
                            break;
                        case eMapAttr.Luck:
                            SetPhypleMapAttr(loader, EnumAttr.ATTR_LUCK, c.Value, false, addition);
                            break;
                        case eMapAttr.SkillUpID:
                            AddUnActiveSkill(loader.AttrArgs[0], 1);
                            break;
                        default:
                            break;
                    }
                }
            }
            UpdateBuffAttr();
        }
    }

    /// <summary>
    /// The summon skill is copied only when the base add succeeds. It goes to monsters whose
    /// summoner is this avatar and to every mercenary, whoever summoned it, and the base result is
    /// returned.
    /// </summary>
    public override bool AddUnActiveSkill(int skillUpID, int nLevel)
    {
        if (base.AddUnActiveSkill(skillUpID, nLevel))
        {
            //天衣技能自身没有召怪技能，但是可以影响召怪技能，所以给宠物加上召怪技能的天衣技能
            SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
            if (skillUp != null && skillUp.SummonSkillID != 0)
            {
                //增加召怪技能
                Dictionary<uint, CBaseNpc> dic = m_pBattleScene.GetNpcDict();
                foreach (var c in dic)
                {
                    if (c.Value.NpcSort == eNpcSort.Monster)
                    {
                        Monster monster = (Monster)c.Value;
                        if (monster.SummonerNpc == (CBaseNpc)this)
                        {
                            monster.AddUnActiveSkill(skillUp.SummonSkillID, nLevel);
                        }
                    }
                    else if (c.Value.NpcSort == eNpcSort.Mercenary)
                    {
                        c.Value.AddUnActiveSkill(skillUp.SummonSkillID, nLevel);
                    }
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// The base returns nothing here, so a nonzero SummonSkillID is always copied to this avatar's
    /// summoned monsters and to all mercenaries. skillupLoader must not be null.
    /// </summary>
    public override void AddUnActiveSkill(SkillUpContent skillupLoader, int nLevel)
    {
        base.AddUnActiveSkill(skillupLoader, nLevel);
        if (skillupLoader.SummonSkillID != 0)
        {
            //增加召怪技能
            Dictionary<uint, CBaseNpc> dic = m_pBattleScene.GetNpcDict();
            foreach (var c in dic)
            {
                if (c.Value.NpcSort == eNpcSort.Monster)
                {
                    Monster monster = (Monster)c.Value;
                    if (monster.SummonerNpc == (CBaseNpc)this)
                    {
                        monster.AddUnActiveSkill(skillupLoader.SummonSkillID, nLevel);
                    }
                }
                else if (c.Value.NpcSort == eNpcSort.Mercenary)
                {
                    c.Value.AddUnActiveSkill(skillupLoader.SummonSkillID, nLevel);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the add: the summon skill is removed from the same monsters and mercenaries it was
    /// given to.
    /// </summary>
    public override void RemoveUnActiveSkill(int skillupID)
    {
        base.RemoveUnActiveSkill(skillupID);
        SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
        if (skillUp != null && skillUp.SummonSkillID != 0)
        {
            //移除召怪技能
            Dictionary<uint, CBaseNpc> dic = m_pBattleScene.GetNpcDict();
            foreach (var c in dic)
            {
                if (c.Value.NpcSort == eNpcSort.Monster)
                {
                    Monster monster = (Monster)c.Value;
                    if (monster.SummonerNpc == (CBaseNpc)this)
                    {
                        monster.RemoveUnActiveSkill(skillUp.SummonSkillID);
                    }
                }
                else if (c.Value.NpcSort == eNpcSort.Mercenary)
                {
                    c.Value.RemoveUnActiveSkill(skillUp.SummonSkillID);
                }
            }
        }
    }

    /// <summary>
    /// After revival, root motion is off and layer 11 is set on the avatar object through
    /// Common.SetObjectAlllayer.
    /// </summary>
    public override void Resurrect(bool direct = false)
    {
        base.Resurrect(direct);
        ApplyRootMotion = false;
        Common.SetObjectAlllayer(m_myTrans.gameObject, 11);
    }

    // 设置脚底光圈
    public override void SetFootEffect(bool state)
    {
        base.SetFootEffect(state);
    }

    /// <summary>
    /// Binds the given list to the skill bar; UpdateSkillPanel passes the current m_skillList.
    /// </summary>
    public void UpdatePanel(List<CInitiativeSkill> skillList)
    {
        SingletonObject<SkillBarMediator>.GetInst().BindSkill(skillList);
    }

    // 外部更改技能列表时使用,用最新的list刷新界面
    public void UpdateSkillPanel()
    {
        UpdatePanel(m_skillList);
    }


    /// <summary>
    /// Stops trusteeship and goes idle, then clears the target, the combo, gesture control and all
    /// guide state. The base release runs last, after the avatar-specific cleanup.
    /// </summary>
    public override void Release(eObjectDestroyType type)
    {
        if (this.Trusteeship)
        {
            this.Trusteeship = false;
        }
        EnterState(eActionState.Idle, false);
        UpdateDestPosition();

        CurrTarget = null;

        ClearCombo();

        m_pGesture = null;

        if (null != m_goParentGuide)
        {
            UnityEngine.Object.Destroy(m_goParentGuide);
        }
        m_goParentGuide = null;
        m_dgMosterGuideDict.Clear();
        this.InMouseControl = false;

        base.Release(type);
    }

    // 暂停主角移动
    public void PauseAvatarMove(bool bTrue)
    {
        if (bTrue)
        {
            m_avatarPosition = GetPosition();

            EnterState(eActionState.Idle, false);
        }
        else
        {
            SetPosition(m_avatarPosition, false);
        }
    }

    /// <summary>
    /// 新增combo组合
    /// </summary>
    public void AddCombo()
    {
        m_wComboNum++;
        m_ComboTimer.SetTimer(3f);

        SingletonObject<BattleInfoMediator>.GetInst().CreateComboWord(m_wComboNum, FlyWordType.ComboWord);
        m_pBattleScene.UpdateWinProcess(eBattleWinCondition.ComboNum, m_wComboNum.ToString());
    }

    public int GetCombo()
    {
        return m_wComboNum;
    }

    /// <summary>
    /// Resets the count and tells the combo UI and the win condition, which receives "0".
    /// </summary>
    public void ClearCombo()
    {
        m_wComboNum = 0;
        SingletonObject<BattleInfoMediator>.GetInst().OnComboBreakFinish();
        m_pBattleScene.UpdateWinProcess(eBattleWinCondition.ComboNum, m_wComboNum.ToString());
    }

    //玩家当前身上装备是否有品质提升
    public int GetEquipQualityUp()
    {
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (null == info.skilluploader)
            {
                continue;
            }
            if (info.skilluploader.EquipQualityUp)
            {
                int rand = UnityEngine.Random.Range(0, 10000);
                if (rand <= info.skilluploader.ScriptOdds * info.TotalSkillLevel)
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// True only in the Idle, Walk, Run or Scaunter action states.
    /// </summary>
    public bool CanHandleMove()
    {
        eActionState state = m_stateMgr.GetCurrActState();
        if (state == eActionState.Idle ||
            state == eActionState.Walk ||
            state == eActionState.Run ||
            state == eActionState.Scaunter)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same four states as CanHandleMove.
    /// </summary>
    public bool CanHandleAtk()
    {
        eActionState state = m_stateMgr.GetCurrActState();
        if (state == eActionState.Idle ||
            state == eActionState.Walk ||
            state == eActionState.Run ||
            state == eActionState.Scaunter)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 使用普通攻击：玩家有移动
    /// </summary>
    public void UseNormalAttack()
    {
        Command(eCommandType.UseSkill, new UseSkillCommandArg(DefaultSkillID, new List<CBaseNpc>()));
    }

    /// <summary>
    /// 双击交互包装：用于外部调用
    /// </summary>
    public void DMove(Vector3 vector)
    {
        if (m_pGesture != null) 
            m_pGesture.DMove(vector);
    }

    /// <summary>
    /// 点击交互包装：用于外部调用
    /// </summary>
    public void Move(Vector3 vector)
    {
        if (m_pGesture != null) 
            m_pGesture.Move(vector);
    }

    /// <summary>
    /// 蓄力交互开始包装：用于外部调用
    /// </summary>
    public void ChargeStart()
    {
        if (m_pGesture != null) 
            m_pGesture.ChargeStart();
    }

    /// <summary>
    /// 长按交互包装：用于外部调用
    /// </summary>
    public void HoldPress(Vector3 vector)
    {
        if (m_pGesture != null) 
            m_pGesture.HoldPress(vector);
    }
}
