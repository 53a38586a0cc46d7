/*
 * Runs one configured level trigger: it loads the trigger's static data by ID, builds its
 * conditions, and starts once enough of them are completed. Completion comes from event methods
 * such as TriggerEnter, UpdateMonsterNum or NpcDead, which another component calls. A state
 * machine then advances through delay, event, loop and end. Update must be called every frame to
 * drive it. Firing spawns monsters at named spawn points and may run scripts, buffs, camera
 * effects, activation of other triggers, scene object toggling, and a fade-out teleport. With Num
 * above one or equal to -1, a trigger re-arms itself, either on an interval timer or by waiting
 * for its region to be re-entered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 触发器基类
/// </summary>
public class BaseTrigger
{
    /// <summary>
    /// Static row for this trigger. Every method except the start of TriggerEvent reads it without
    /// a null check.
    /// </summary>
    protected TriggerContent m_triggerInfo;

    /// <summary>
    /// Decides whether one completed condition (Or) or all of them (And) starts the trigger; see
    /// UpdateState.
    /// </summary>
    protected eTriggerRelation m_eRelation;

    /// <summary>
    /// Remaining activations, copied from Num. Num of -1 is handled separately in TriggerEvent as
    /// unlimited repeats, because this counter then never passes the greater-than-zero test.
    /// </summary>
    protected int m_triggerNum;

    /// <summary>
    /// Current step of the state machine that Update runs. The condition event methods only act
    /// while it is NotStarted.
    /// </summary>
    protected eTriggerState m_state;

    /// <summary>
    /// State saved by Pause(true) and restored by Pause(false). It is only meaningful while m_state
    /// is Pause.
    /// </summary>
    protected eTriggerState m_pauseState;

    /// <summary>
    /// One entry per configured condition, in config order. Its m_bCompleted flags are what
    /// UpdateState counts.
    /// </summary>
    private List<CTriggerCondition> m_conditionList = new List<CTriggerCondition>();

    /// <summary>
    /// Counts down the configured Delay while in WaitForStart.
    /// </summary>
    protected Timer m_pStartTimer;

    /// <summary>
    /// Counts down Interval while in Loop, between repeat activations.
    /// </summary>
    protected Timer m_pIntervalTimer;

    /// <summary>
    /// One-second retry timer used by WaitDoEvent when TriggerEvent has not finished spawning.
    /// </summary>
    protected Timer m_pEventTimer;

    /// <summary>
    /// Region object found for the first Enter/Exit region condition. It is shown and hidden
    /// together with the spawn points.
    /// </summary>
    protected Transform m_RegionTransform;

    /// <summary>
    /// Spawn points resolved from MonsterAreas. CreateMonster spawns the requested count at every
    /// one of them.
    /// </summary>
    protected List<Transform> m_monsterTransforms;

    /// <summary>
    /// Cursor into CreateMonsterList for the Along spawn type, advanced by one entry per
    /// TriggerEvent call.
    /// </summary>
    private int m_createMonsterIndex;

    /// <summary>
    /// Guards the one-off effects in TriggerEvent so that repeated calls within one activation run
    /// them once. It is cleared when an activation finishes.
    /// </summary>
    private bool m_bOtherEffectTriggered;

    /// <summary>
    /// Monsters created by the current CreateMonsterOver call. It is cleared at the start of every
    /// TriggerEvent, so buff changes there apply only to that call's spawns.
    /// </summary>
    private List<Monster> m_monsterList = new List<Monster>();

    /// <summary>
    /// Conditions and ArgList are parallel lists: entry i of ArgList holds the string arguments of
    /// condition i. The constructor ends by evaluating the conditions once, so a trigger can start
    /// during construction.
    /// </summary>
    public BaseTrigger(uint uiTriggerID)
    {
        m_triggerInfo = HolderManager.m_TriggerHolder.GetStaticInfo(uiTriggerID);

        if (m_triggerInfo != null)
        {
            m_triggerNum = m_triggerInfo.Num;
            m_eRelation = (eTriggerRelation)m_triggerInfo.Relation;
        }

        // Conditions and ArgList are read after the null check's block, so m_triggerInfo must be
        // non-null here.
        List<byte> conditions = m_triggerInfo.Conditions;
        List<BaseStringContent> argList = m_triggerInfo.ArgList;
        bool bFindRegion = false;

        BattleScene pScene = BattleScene.GetInst();

        for (int i = 0, count = conditions.Count; i < count; ++i)
        {
            eTriggerCondition eCondition = (eTriggerCondition)conditions[i];

            CTriggerCondition pCondition = new CTriggerCondition(eCondition, argList[i].list);
            m_conditionList.Add(pCondition);

            // Only the first region condition with at least one argument is wired. bFindRegion is
            // set even when the named object is missing, so a later Enter or Exit condition never
            // gets a callback. If the first one is EnterRegion, only enterCallback is attached.
            if (eCondition == eTriggerCondition.EnterRegion || eCondition == eTriggerCondition.ExitRegion)
            {
                // 找到进入/退出迷宫区域
                if (!bFindRegion && argList[i].list.Count > 0)
                {
                    GameObject pRegionObject = pScene.FindTrigger(argList[i].list[0]);
                    if (pRegionObject != null)
                    {
                        m_RegionTransform = pRegionObject.transform;
                        TriggerBehaviour pEvent = m_RegionTransform.gameObject.AddComponent<TriggerBehaviour>();

                        if (eCondition == eTriggerCondition.EnterRegion)
                        {
                            pEvent.enterCallback = TriggerEnter;
                        }
                        if (eCondition == eTriggerCondition.ExitRegion)
                        {
                            pEvent.exitCallback = TriggerExit;
                        }
                    }

                    bFindRegion = true;
                }
            }
        }
        // A "0" entry in MonsterAreas means no spawn point. Names that FindTrigger cannot resolve
        // are silently dropped.
        m_monsterTransforms = new List<Transform>();
        List<string> monsterAreas = m_triggerInfo.MonsterAreas;
        foreach (var v in monsterAreas)
        {
            if (v.Equals("0"))
                continue;
            GameObject gameobj = pScene.FindTrigger(v);
            if (gameobj != null)
            {
                m_monsterTransforms.Add(gameobj.transform);
            }
        }

        m_pStartTimer = new Timer();
        m_pIntervalTimer = new Timer();
        m_pEventTimer = new Timer();

        m_createMonsterIndex = 0;
        m_bOtherEffectTriggered = false;
        m_state = eTriggerState.NotStarted;
        // Spawn points and region are made visible here and hidden again when the trigger reaches
        // End in Update.
        SetTransfornActive(true);

        // Initial evaluation. With And and an empty condition list, 0 == 0 holds and the trigger
        // starts at once. With Or and no conditions, it never starts from events.
        UpdateState();
    }

    public eTriggerState State
    {
        get { return m_state; }
    }

    /// <summary>
    /// Called by UpdateState once conditions are met. It acts only from NotStarted, so repeated
    /// condition updates cannot restart a running trigger. A positive Delay goes through
    /// WaitForStart and m_pStartTimer. A zero or negative Delay moves straight to DoEvent.
    /// </summary>
    public void StartTrigger()
    {
        if (m_state != eTriggerState.NotStarted) return;
        m_state = eTriggerState.WaitForStart;

        float fStart = m_triggerInfo.Delay;
        if (fStart > 0)
        {
            m_pStartTimer.SetTimer(fStart);
        }
        else
        {
            OnTrigger();
        }
    }

    /// <summary>
    /// Moves WaitForStart or Loop into DoEvent, where Update will call DoEvent on the next frame.
    /// Other states are left unchanged.
    /// </summary>
    protected virtual void OnTrigger()
    {
        switch (m_state)
        {
            case eTriggerState.WaitForStart:
                m_state = eTriggerState.DoEvent;
                break;
            case eTriggerState.Loop:
                m_state = eTriggerState.DoEvent;
                break;
        }
    }

    /// <summary>
    /// Grid spacing handed to Common.GetJiugongPosition when placing several monsters around one
    /// spawn point.
    /// </summary>
    private static float CREATE_MONSTER_DISTANCE = 1.5f;

    /// <summary>
    /// Performs one firing step and reports whether the activation is finished. It returns true
    /// when spawning is over and the trigger either has activations left or is unlimited, and false
    /// otherwise. DoEvent treats false as "retry in one second", so the spawn types that need
    /// several calls (Along, or a full scene) are repeated until done.
    /// </summary>
    public bool TriggerEvent()
    {
        if (m_triggerInfo == null)
        {
            m_state = eTriggerState.End;
            return true;
        }

        BattleScene pScene = BattleScene.GetInst();

        // Spawning runs first, so the buff loop below sees this call's new monsters.
        m_monsterList.Clear();
        bool bCreateMonsterOver = CreateMonsterOver(pScene);
        // The block below runs only on the first call of an activation. On WaitDoEvent retries
        // only spawning happens again.
        if (!m_bOtherEffectTriggered)
        {
            m_bOtherEffectTriggered = true;

            List<int> scriptIDs = m_triggerInfo.ScriptIDs;
            foreach (int nScriptID in scriptIDs)
            {
                ScriptManager.RequestScript((uint)nScriptID, this);
            }

            byte wave = m_triggerInfo.Wave;
            if (wave != 0)
            {
                TriggerManager.GetInst().UpdateWave(this, wave);
            }

            // Each buff entry is [spawn point name, buff ID, flag]. A flag of "0" removes the buff
            // from this call's monsters and any other flag adds it. Entries not of exactly three
            // fields are skipped.
            List<BaseStringContent> buffList = m_triggerInfo.BuffList;
            for (int i = 0, count = buffList.Count; i < count; ++i)
            {
                if (buffList[i].list.Count == 3)
                {
                    bool bAdd = buffList[i].list[2].Equals("0") ? false : true;
                    uint uiBuffID = MyConvert_Convert.ToUInt32(buffList[i].list[1]);
                    if (!bAdd)
                    {
                        foreach (var monster in m_monsterList)
                        {
                            monster.DelBuff(uiBuffID);
                        }
                    }
                    else
                    {
                        foreach (var monster in m_monsterList)
                        {
                            //添加buff
                            monster.AddBuff(uiBuffID, null, null, false);
                        }
                    }
                }
            }

            // Other triggers listed in config are activated through the manager.
            List<int> otherTriggers = m_triggerInfo.OtherTriggers;
            TriggerManager.GetInst().ActiveTriggers(otherTriggers);

            // Camera effects are skipped once the game is over, but the rest of this block still
            // runs.
            List<int> cameraList = m_triggerInfo.CameraList;
            foreach (int nCameraEffect in cameraList)
            {
                if (false == pScene.IsGameOver())
                {
                    CCamera.GetInst().SetCameraEffect((uint)nCameraEffect, null, null);
                }
            }
            // PortalName "0" or empty means no teleport. Otherwise it is split on '~' into seven
            // fields: field 0 names the scene object whose position is the destination, and fields
            // 1 to 6 are six numbers passed on to the follow camera.
            if (!m_triggerInfo.PortalName.Equals("0") && !string.IsNullOrEmpty(m_triggerInfo.PortalName))
            {
                string[] arr = m_triggerInfo.PortalName.Split('~');
                if (arr.Length != 7)
                {
                    Debug.LogError("Trigger:" + m_triggerInfo.Key + "PortalName is error:" + m_triggerInfo.PortalName);
                }
                else
                {
                    string endPos = arr[0];
                    GameObject endPosGo = pScene.FindTrigger(endPos);
                    if (endPosGo != null)
                    {
                        Vector3 posibeg = endPosGo.transform.position;

                        // The teleport is a chain. UI windows are closed and avatar movement is
                        // paused, then a fullscreen quad fades in. OnITweenFadeToEnd moves the
                        // avatar. OnUnityCallBack fades the quad out, and OnITweenComplete
                        // destroys it and reopens the UI.
                        SingletonObject<UIManager>.GetInst().CloseAllWnd(false);

                        GameObject colorfadego;
                        WeatherCommon.GetInst().CreateCameraFadeObject(out colorfadego, PrimitiveType.Quad, null, null);
                        float startvalue = 0.5f;
                        float fadeintime = 0.5f;
                        SingletonObject<Avatar>.GetInst().PauseMoveBehave(true, true);

                        SingletonObject<BattleInfoMediator>.GetInst().ClearSpecialList();
                        // client position start from 1
                        float x = MyConvert_Convert.ToSingle(arr[1]);
                        float y = MyConvert_Convert.ToSingle(arr[2]);
                        float z = MyConvert_Convert.ToSingle(arr[3]);

                        float degree = MyConvert_Convert.ToSingle(arr[4]);
                        float distanceoffset = MyConvert_Convert.ToSingle(arr[5]);
                        float height = MyConvert_Convert.ToSingle(arr[6]);

                        // Fades alpha from startvalue (0.5) to 1. The object array is the shared
                        // argument list for all three callbacks; its index order (quad, 0.5, 0.5,
                        // destination, then the six numbers in field order) is what they read.
                        SingletonObject<WeatherCommon>.GetInst().AlphaFadeTo(colorfadego, startvalue, 1f, false, OnITweenFadeToEnd, new object[] { colorfadego, startvalue, fadeintime, posibeg, x, y, z, degree, distanceoffset, height });
                    }
                }
            }

            // ActiveDynamicType and DynamicNames are parallel. Type 1 activates the named scene
            // object, type 2 deactivates it, and any other value does nothing. On a length
            // mismatch, none are applied.
            List<byte> dynamictypelist = m_triggerInfo.ActiveDynamicType;
            List<string> dynamicNames = m_triggerInfo.DynamicNames;
            if (dynamictypelist.Count != dynamicNames.Count)
            {
                MyLog.LogError("Trigger:" + m_triggerInfo.Key + " ActiveDynamicTypes.Count != dynamicNames.Count");
            }
            else
            {
                for (int i = 0, count = dynamictypelist.Count; i < count; ++i)
                {
                    if (dynamictypelist[i] == 2)
                    {
                        pScene.ActiveDynamic(dynamicNames[i], false);
                    }
                    else if (dynamictypelist[i] == 1)
                    {
                        pScene.ActiveDynamic(dynamicNames[i], true);
                    }
                }
            }
        }

        // With Num = 3, activations leave m_triggerNum at 2, then 1, then 0, and the third sets
        // End. Note that DoEvent has already set End before this method runs, so End is what
        // remains unless the code below changes it.
        if (bCreateMonsterOver)
        {
            if (m_triggerNum > 0)
            {
                m_triggerNum--;

                m_bOtherEffectTriggered = false;
                m_createMonsterIndex = 0;
                if (m_triggerNum <= 0)
                {
                    m_state = eTriggerState.End;
                }
                else
                {
                    // 如果触发次数大于1，Interval必须大于0，否则会无限次的循环触发
                    float fInterval = m_triggerInfo.Interval;

                    //Monster出现地点没有变化,需要走过出现地点区域,才能重新刷,如果有变化直接刷
                    //对创建顺序类型,不判断是否离开,任何时候都接着继续刷.
                    foreach (CTriggerCondition c in m_conditionList)
                    {
                        // The trigger is re-armed by resetting every EnterRegion condition and
                        // returning to NotStarted. The player must then leave and re-enter the
                        // region, and TriggerExit/TriggerEnter will start it again.
                        if (c.m_eCondition == eTriggerCondition.EnterRegion)
                        {
                            c.m_bCompleted = false;
                            m_state = eTriggerState.NotStarted;
                        }
                    }
                    // Reaching Loop here requires a non-zero interval and no EnterRegion
                    // condition, because only that loop sets NotStarted. With a zero interval and
                    // no such condition, the state stays as the caller left it.
                    if (fInterval != 0 && m_state != eTriggerState.NotStarted)
                    {
                        m_pIntervalTimer.SetTimer(fInterval);
                        m_state = eTriggerState.Loop;
                    }
                }

                return true;
            }
            else if (m_triggerInfo.Num == -1)
            {
                // Unlimited mode (Num == -1). It re-arms the same way as the counted branch but
                // never reaches End from here. The interval is used without a zero check.
                m_bOtherEffectTriggered = false;
                m_createMonsterIndex = 0;
                float fInterval = m_triggerInfo.Interval;

                foreach (CTriggerCondition c in m_conditionList)
                {
                    if (c.m_eCondition == eTriggerCondition.EnterRegion)
                    {
                        c.m_bCompleted = false;
                        m_state = eTriggerState.NotStarted;
                    }
                }
                // Without an EnterRegion condition the trigger loops on the interval timer. With a
                // zero interval the timer presumably expires immediately and it fires again next
                // frame.
                if (m_state != eTriggerState.NotStarted)
                {
                    m_pIntervalTimer.SetTimer(fInterval);
                    m_state = eTriggerState.Loop;
                }
                return true;
            }
        }
        // Spawning not finished, or a counted trigger whose counter is already at zero. DoEvent
        // then schedules a retry.
        return false;
    }

    /// <summary>
    /// Spawns this step's monsters and reports whether spawning for the activation is complete. It
    /// returns true without spawning when ClientMain.BrushMonster is off. When the scene already
    /// holds MaxExistMonster or more, it returns false so DoEvent retries later. Along is the only
    /// type that needs several calls; the other types finish in one.
    /// </summary>
    bool CreateMonsterOver(BattleScene pScene)
    {
        if (!ClientMain.GetInst().BrushMonster)
            return true;

        bool bCreateOk = false;
        int currexistmonsternum = pScene.GetMonsterNum();
        if (currexistmonsternum < pScene.SceneContent.MaxExistMonster)
        {
            bCreateOk = true;
        }

        if (bCreateOk)
        {
            List<BaseIntContent> createMonsterList = m_triggerInfo.CreateMonsterList;
            int xoffset = 0;
            int zoffset = 0;
            int circleCount = 0;
            eCreateMonsterType eType = (eCreateMonsterType)m_triggerInfo.MonsterType;
            //创建怪物技能

            Dictionary<int, int> skillDict = new Dictionary<int, int>();
            // Builds the skill map given to every spawned monster. Non-zero ExtraSkill IDs map to
            // 1, and duplicates are kept once.
            for (int i = 0, count = m_triggerInfo.ExtraSkill.Count; i < count; i++)
            {
                if (m_triggerInfo.ExtraSkill[i] == 0)
                    continue;
                if (!skillDict.ContainsKey(m_triggerInfo.ExtraSkill[i]))
                    skillDict.Add(m_triggerInfo.ExtraSkill[i], 1);
            }

            if (eType == eCreateMonsterType.Forver)
            {
                for (int i = 0, count = pScene.ForverSkillList.Count; i < count; ++i)
                {
                    if (!skillDict.ContainsKey(pScene.ForverSkillList[i]))
                        skillDict.Add(pScene.ForverSkillList[i], 1);
                }
            }

            // For Forver and Destiny, key 7500001 is added with difficulty squared, e.g.
            // difficulty 3 gives 9. It is skipped when the difficulty is 0 or the key is already
            // present.
            if (eType == eCreateMonsterType.Forver || eType == eCreateMonsterType.Destiny)
            {
                //叠加永恒塔等级(如果有)
                int diff = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
                if (diff > 0 && !skillDict.ContainsKey(7500001))
                {
                    skillDict.Add(7500001, diff * diff);
                }
            }
            bool bPhypleMap = pScene.BattleType == eBattleType.PhypleMap;
            switch (eType)
            {
                case eCreateMonsterType.All:
                    {
                        int spaceLevel = 0;
                        for (int i = 0, count = createMonsterList.Count; i < count; ++i)
                        {
                            // On a PhypleMap with CurrPhypleDoubleBoss set, entries whose monster
                            // is a boss are spawned twice. Entries with no MonsterContent are not
                            // spawned at all in this mode.
                            if (bPhypleMap && SingletonObject<AvatarDataManager>.GetInst().CurrPhypleDoubleBoss)
                            {
                                MonsterContent monsterInfo = HolderManager.m_MonsterHolder.GetStaticInfo(createMonsterList[i].list[0]);
                                if (monsterInfo != null)
                                {
                                    if (monsterInfo.IsBoss)
                                    {
                                        for (int j = 0; j < 2; j++)
                                        {
                                            CreateMonster(createMonsterList[i].list, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                                        }
                                    }
                                    else
                                    {
                                        CreateMonster(createMonsterList[i].list, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                                    }
                                }
                            }
                            else
                            {
                                CreateMonster(createMonsterList[i].list, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                            }
                            // Tracks the highest third value (level) across entries.
                            // CreateSpaceMonster then uses it, and skips when it stays 0.
                            if (createMonsterList[i].list.Count >= 3 && createMonsterList[i].list[2] > spaceLevel)
                            {
                                spaceLevel = createMonsterList[i].list[2];
                            }
                        }
                        //创建巨兽
                        CreateSpaceMonster(pScene, spaceLevel, ref xoffset, ref zoffset, ref circleCount, null, null);
                        break;
                    }
                case eCreateMonsterType.Along:
                    {
                        // One entry per call. With three entries, calls 1 to 3 each spawn one
                        // entry and return false, and call 4 resets the cursor and returns true.
                        // With DoEvent's one-second retry, entries appear about a second apart.
                        if (m_createMonsterIndex >= createMonsterList.Count)
                        {
                            m_createMonsterIndex = 0;
                            bCreateOk = true;
                        }
                        else
                        {
                            List<int> monsterList = createMonsterList[m_createMonsterIndex].list;
                            CreateMonster(monsterList, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                            m_createMonsterIndex++;
                            bCreateOk = false;
                        }
                        break;
                    }
                case eCreateMonsterType.Random:
                    {
                        // Picks one entry uniformly. An empty CreateMonsterList makes Range return
                        // 0 and the index access fail.
                        int rand = UnityEngine.Random.Range(0, createMonsterList.Count);
                        List<int> monsterList = createMonsterList[rand].list;
                        CreateMonster(monsterList, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                        break;
                    }
                case eCreateMonsterType.Forver:
                    {
                        // Level is floor + 50, e.g. floor 12 spawns level 62. One random monster
                        // from the scene's list is spawned with count 1 and the scene's
                        // ForverBuffID.
                        int forverFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
                        List<int> createList = new List<int>();
                        int forverlevelup = forverFloor + 50;
                        List<int> forvermonsterList = pScene.ForverMonsterList;
                        if (forvermonsterList.Count != 0)
                        {
                            int randid = UnityEngine.Random.Range(0, forvermonsterList.Count);
                            int monsterId = forvermonsterList[randid];
                            int monsterCount = 1;
                            createList.Add(monsterId);
                            createList.Add(monsterCount);
                            createList.Add(forverlevelup);
                            CreateMonster(createList, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null, pScene.ForverBuffID);
                        }
                        // Boss floors are those where floor + 1 is a multiple of 5, e.g. floors 4,
                        // 9 and 14. ForverBossID is cleared after spawning, so the boss appears
                        // once until the scene sets it again.
                        if ((forverFloor + 1) % 5 == 0 && pScene.ForverBossID != 0)
                        {
                            createList = new List<int>();
                            createList.Add(pScene.ForverBossID);
                            createList.Add(1);
                            createList.Add(forverlevelup);
                            // The boss gets a copy of the skill map plus key 7500005, so the
                            // shared map used by the other spawns is not changed.
                            Dictionary<int, int> _skillDict = new Dictionary<int, int>();
                            foreach (var skill in skillDict)
                            {
                                _skillDict.Add(skill.Key, skill.Value);
                            }
                            _skillDict.Add(7500005, 1);
                            CreateMonster(createList, ref xoffset, ref zoffset, ref circleCount, pScene, _skillDict, null, pScene.ForverBuffID);
                            pScene.ForverBossID = 0;
                        }
                    }
                    break;
                case eCreateMonsterType.Tanxian_Monster:
                    {
                        // Every entry spawns exactly one monster of its first ID at the avatar's
                        // current level; the entry's own count and level are ignored.
                        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                        for (int i = 0, count = createMonsterList.Count; i < count; ++i)
                        {
                            List<int> list = new List<int>();
                            list.Add(createMonsterList[i].list[0]);
                            list.Add(1);
                            list.Add(level);
                            CreateMonster(list, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                        }
                    }
                    break;
                case eCreateMonsterType.Tanxian_Ghost:
                    {
                        // Uses only the first spawn point and the first entry. Its first value is
                        // divided by 10000, e.g. 5000 gives 0.5, and passed to CreateGhost.
                        Vector3 pos = m_monsterTransforms[0].position;
                        Quaternion q = m_monsterTransforms[0].rotation;
                        SingletonObject<BattleScene>.GetInst().CreateGhost(createMonsterList[0].list[0] / 10000f, -1f, eNpcGroup.Evil, pos, q);
                    }
                    break;
                case eCreateMonsterType.Destiny:
                    {
                        for (int i = 0, count = createMonsterList.Count; i < count; ++i)
                        {
                            CreateMonster(createMonsterList[i].list, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, null);
                        }
                    }
                    break;
            }

        }

        // True for every type except Along mid-list and the too-many-monsters case.
        return bCreateOk;
    }

    /// <summary>
    /// Rolls each of the scene's SpaceMonster entries independently at the given level. It acts
    /// only on a PhypleMap when a space crack exists.
    /// </summary>
    void CreateSpaceMonster(BattleScene pScene, int level, ref int xoffset, ref int zoffset, ref int circleCount, Dictionary<int, int> skillDict, List<int> aiList)
    {
        if (level <= 0)
        {
            return;
        }
        bool bPhypleMap = pScene.BattleType == eBattleType.PhypleMap;
        if (!bPhypleMap)
        {
            return;
        }
        if (!SingletonObject<AvatarDataManager>.GetInst().ExistSpaceCrack)
        {
            return;
        }

        List<BaseIntContent> createMonsterList = pScene.SceneContent.SpaceMonster;
        List<int> randomlist = new List<int>();
        for (int i = 0; i < createMonsterList.Count; i++)
        {
            // Range(0, 10000) yields 0 to 9999, so a chance value of 2500 succeeds for 2501 of
            // 10000 rolls. The list is reused for each spawn because CreateMonster reads its
            // values immediately.
            int randomval = UnityEngine.Random.Range(0, 10000);
            if (createMonsterList[i].list[1] >= randomval)
            {
                randomlist.Clear();
                randomlist.Add(createMonsterList[i].list[0]);
                randomlist.Add(1);
                randomlist.Add(level);
                CreateMonster(randomlist, ref xoffset, ref zoffset, ref circleCount, pScene, skillDict, aiList);
            }
        }
    }

    /// <summary>
    /// list must be [monster ID, count, level]; anything else is ignored. The count is created at
    /// every spawn point. The offsets and circle counter are passed by ref, so successive monsters
    /// in one CreateMonsterOver call keep moving outward instead of overlapping.
    /// </summary>
    void CreateMonster(List<int> list, ref int xoffset, ref int zoffset, ref int circleCount, BattleScene pScene, Dictionary<int, int> skillDict, List<int> aiList, int forverBuffID = 0)
    {
        if (list.Count != 3)
        {
            return;
        }
        List<BaseStringContent> buffList = m_triggerInfo.BuffList;

        uint monsterID = MyConvert_Convert.ToUInt32(list[0]);
        byte monsterNum = MyConvert_Convert.ToByte(list[1]);
        int monsterLevel = MyConvert_Convert.ToInt32(list[2]);

        if (m_monsterTransforms == null)
        {
            return;
        }

        //遍历创造点
        foreach (var o in m_monsterTransforms)
        {
            Vector3 pos = Vector3.zero;
            Vector3 startPos = o.position;
            Quaternion q = o.rotation;
            for (int i = 0; i < monsterNum; ++i)
            {
                // Advances the grid offset until the straight line from the candidate back to the
                // spawn point hits nothing on layer 15. This keeps monsters from being placed
                // behind that layer's colliders. The offset is advanced even for the accepted
                // position.
                do
                {
                    pos = Common.GetJiugongPosition(xoffset, zoffset, startPos, CREATE_MONSTER_DISTANCE);
                    Common.GetNextOffset(ref xoffset, ref zoffset, ref circleCount);
                } while (Physics.Raycast(pos, startPos - pos, Vector3.Distance(startPos, pos), 1 << 15));

                // The spawn point's name is passed so buffs can be matched to the spawn point
                // below.
                Monster pMonster = pScene.CreateMonster(monsterID, eNpcGroup.Evil, eNpcSort.Monster, monsterLevel, pos, q, o.name, null, null, "Untagged", aiList, skillDict);
                if (pMonster != null)
                {
                    for (int j = 0, count = buffList.Count; j < count; ++j)
                    {
                        // Only add entries (flag not "0") whose first field equals this spawn
                        // point's name are applied here. Removal entries are handled only in
                        // TriggerEvent.
                        if (buffList[j].list.Count == 3)
                        {
                            bool bAdd = buffList[j].list[2].Equals("0") ? false : true;
                            if (bAdd)
                            {
                                string monsterName = buffList[j].list[0];
                                if (monsterName.Equals(o.name))
                                {
                                    uint uiBuffID = MyConvert_Convert.ToUInt32(buffList[j].list[1]);
                                    //添加buff
                                    pMonster.AddBuff(uiBuffID, null, null, false);
                                }
                            }
                        }
                    }
                    if (forverBuffID != 0)
                    {
                        pMonster.AddBuff((uint)forverBuffID, null, null, false);
                    }
                    // Only successfully created monsters are recorded for TriggerEvent's buff
                    // pass.
                    m_monsterList.Add(pMonster);
                }
            }
        }
    }

    public int TriggerID
    {
        get { return m_triggerInfo.Key; }
    }

    /// <summary>
    /// Open means not yet End or Closed. Any assignment, whatever its value, sets End, which Update
    /// then turns into Closed.
    /// </summary>
    public bool IsOpen
    {
        get { return m_state != eTriggerState.Closed && m_state != eTriggerState.End; }
        set { m_state = eTriggerState.End; }
    }

    /// <summary>
    /// Pausing saves the current state once; a second pause does not overwrite the saved state.
    /// Resuming restores it and pushes the relevant timer's expiry back by pauseTime, so time spent
    /// paused does not count toward Delay or Interval.
    /// </summary>
    public void Pause(bool bPause, float pauseTime)
    {
        if (bPause)
        {
            if (m_state != eTriggerState.Pause)
            {
                m_pauseState = m_state;
                m_state = eTriggerState.Pause;
            }
        }
        else
        {
            m_state = m_pauseState;
            if (m_state == eTriggerState.WaitForStart)
            {
                m_pStartTimer.AddExpireTime(pauseTime);
            }
            else if (m_state == eTriggerState.Loop)
            {
                m_pIntervalTimer.AddExpireTime(pauseTime);
            }
        }
    }

    /// <summary>
    /// Shows or hides the region object and every spawn point together.
    /// </summary>
    void SetTransfornActive(bool active)
    {
        if (m_RegionTransform != null)
            m_RegionTransform.gameObject.SetActive(active);
        for (int i = 0, count = m_monsterTransforms.Count; i < count; ++i)
        {
            m_monsterTransforms[i].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Per-frame driver. Only timer expiry and the DoEvent state cause work here; the event methods
    /// handle the NotStarted transitions.
    /// </summary>
    public virtual void Update()
    {
        switch (m_state)
        {
            case eTriggerState.NotStarted:
                break;
            case eTriggerState.WaitForStart:
                if (m_pStartTimer.IsExpired())
                {
                    OnTrigger();
                    m_pStartTimer.Release();
                }
                break;
            case eTriggerState.Loop:
                // The interval timer is not released, unlike the start timer above; it is set
                // again before each later use.
                if (m_pIntervalTimer.IsExpired())
                {
                    OnTrigger();
                }
                break;
            case eTriggerState.DoEvent:
                DoEvent();
                break;
            case eTriggerState.WaitDoEvent:
                // Retries spawning after the one-second wait set in DoEvent.
                if (m_pEventTimer.IsExpired(true))
                {
                    TriggerEvent();
                }
                break;
            case eTriggerState.End:
                {
                    // Runs once: the manager is notified, the region and spawn points are hidden,
                    // and Closed stops further processing.
                    TriggerManager.GetInst().TriggerClosed(this);
                    SetTransfornActive(false);
                    m_state = eTriggerState.Closed;
                }
                break;
            case eTriggerState.Closed:
                break;
        }
    }

    /// <summary>
    /// End is set before TriggerEvent so that a finished activation with nothing else to do closes
    /// on the next Update. TriggerEvent may overwrite it with Loop or NotStarted.
    /// </summary>
    public void DoEvent()
    {
        m_state = eTriggerState.End;
        if (!TriggerEvent())
        {
            // Spawning not finished: wait one second and call TriggerEvent again from Update.
            m_state = eTriggerState.WaitDoEvent;
            m_pEventTimer.SetTimer(1);
        }
    }

    /// <summary>
    /// Counts completed conditions and starts the trigger when the relation is met. Any other
    /// relation value never starts it. It is called after every condition change, and StartTrigger
    /// ignores calls outside NotStarted.
    /// </summary>
    void UpdateState()
    {
        int count = 0;
        for (int i = 0, iCount = m_conditionList.Count; i < iCount; i++)
        {
            if (m_conditionList[i].m_bCompleted)
            {
                count++;
            }
        }

        if (m_eRelation == eTriggerRelation.Or)
        {
            if (count > 0)
            {
                StartTrigger();
            }
        }
        else if (m_eRelation == eTriggerRelation.And)
        {
            if (count == m_conditionList.Count)
            {
                StartTrigger();
            }
        }
    }

    /// <summary>
    /// Every condition change goes through here so the start check always runs immediately.
    /// </summary>
    void SetConditionState(CTriggerCondition pCondition, bool bCompleted)
    {
        pCondition.m_bCompleted = bCompleted;
        UpdateState();
    }

    /// <summary>
    /// Restores the count and marks every condition complete. Each mark re-evaluates, so Or starts
    /// on the first and And on the last; the trigger starts either way.
    /// </summary>
    public void ForceStartTrigger()
    {
        m_state = eTriggerState.NotStarted;
        m_triggerNum = m_triggerInfo.Num;
        foreach (CTriggerCondition condition in m_conditionList)
        {
            SetConditionState(condition, true);
        }
    }

    /// <summary>
    /// Goes straight to Closed, bypassing End, so the manager is not notified and spawn points stay
    /// visible.
    /// </summary>
    public void ForceCloseTrigger()
    {
        m_state = eTriggerState.Closed;
        m_triggerNum = 0;
    }

    /// <summary>
    /// Callback from TriggerBehaviour on the region object. It completes each pending EnterRegion
    /// condition whose first argument is the region name and whose second is the entering object's
    /// tag.
    /// </summary>
    public void TriggerEnter(string triggerName, GameObject gameobj)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            // Conditions with fewer than two arguments are never completed by entering.
            if (condition.m_eCondition == eTriggerCondition.EnterRegion && condition.m_sArg.Count >= 2
                && condition.m_sArg[0].Equals(triggerName) && gameobj.CompareTag(condition.m_sArg[1]))
            {
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// Callback from TriggerBehaviour on leaving the region. It completes matching ExitRegion
    /// conditions.
    /// </summary>
    public void TriggerExit(string triggerName, GameObject gameobj)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            // Conditions with fewer than two arguments are skipped for both the exit and the enter
            // reset.
            if (condition.m_sArg.Count < 2)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.ExitRegion)
            {
                if (condition.m_sArg[0].Equals(triggerName) && condition.m_sArg[1].Equals(gameobj.tag))
                {
                    SetConditionState(condition, true);
                }
            }
            else if (condition.m_eCondition == eTriggerCondition.EnterRegion)
            {
                // Every EnterRegion condition is cleared on any exit, regardless of region name or
                // tag, so an And trigger needs the player inside at the moment the last condition
                // completes.
                SetConditionState(condition, false);
            }
        }
    }
    /// <summary>
    /// 更新战斗经过时长
    /// </summary>
    /// <param name="fTime">一场战斗经过的时间长度</param>
    public void UpdateBattleTime(float fTime)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }
        for (int i = 0, count = m_conditionList.Count; i < count; ++i)
        {
            CTriggerCondition condition = m_conditionList[i];
            if (condition.m_bCompleted)
            {
                continue;
            }

            if (condition.m_eCondition == eTriggerCondition.CountDown)
            {
                // Completes once the battle time reaches the threshold, e.g. threshold 30
                // completes at fTime 30.0 or later.
                if (fTime >= condition.m_nArg[0])
                {
                    SetConditionState(condition, true);
                }
            }
        }
    }

    /// <summary>
    /// LeftMonster conditions follow the live count both ways. With threshold 2, a count of 3
    /// clears the condition and 2 completes it.
    /// </summary>
    public void UpdateMonsterNum(int nNum)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_eCondition == eTriggerCondition.LeftMonster)
            {
                if (nNum <= condition.m_nArg[0])
                {
                    SetConditionState(condition, true);
                }
                else
                {
                    SetConditionState(condition, false);
                }
            }
        }
    }

    /// <summary>
    /// Completes every pending AvatarDead condition.
    /// </summary>
    public void AvatarDead()
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.AvatarDead)
            {
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// Completes pending NpcDead conditions whose first argument equals the dead NPC's ID.
    /// </summary>
    public void NpcDead(uint uiNpcID)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.NpcDead && uiNpcID == condition.m_nArg[0])
            {
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// Handles two closed-trigger conditions. AllTriggerClosed checks its own listed trigger plus
    /// that trigger's OtherTriggers. AppointClosed completes when the closed ID matches its
    /// argument.
    /// </summary>
    public void TriggerClosed(int uiCloseTriggerID)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        List<int> needTriggerIDs = new List<int>();

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.AllTriggerClosed)
            {
                // The list is rebuilt per condition, so each AllTriggerClosed condition checks its
                // own group.
                needTriggerIDs.Clear();
                int triggerid = condition.m_nArg[0];
                needTriggerIDs.Add(triggerid);
                TriggerContent pTriggerInfo = HolderManager.m_TriggerHolder.GetStaticInfo(triggerid);
                if (pTriggerInfo != null)
                {
                    List<int> othetTriggers = pTriggerInfo.OtherTriggers;
                    foreach (var trigger in othetTriggers)
                    {
                        needTriggerIDs.Add(trigger);
                    }
                    bool bClosed = true;
                    // Triggers the manager cannot find count as closed. The condition is set to
                    // false again if any group member is still open.
                    foreach (uint needTriggerId in needTriggerIDs)
                    {
                        var pTrigger = TriggerManager.GetInst().GetTrigger(needTriggerId);
                        if (pTrigger != null && pTrigger.IsOpen)
                        {
                            bClosed = false;
                            break;
                        }
                    }
                    SetConditionState(condition, bClosed);
                }
            }
            else if (condition.m_eCondition == eTriggerCondition.AppointClosed && uiCloseTriggerID == condition.m_nArg[0])
            {
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// Completes when the NPC's HP is at or below the threshold, e.g. threshold 500 with hp 400. A
    /// matching hit that brings hp to zero or below has it raised to 1 through the ref parameter,
    /// so the caller gets back a positive value.
    /// </summary>
    public void NpcHPLessThan(uint uiNpcID, ref long hp)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.NpcHPLessThan && uiNpcID == condition.m_nArg[0] && hp <= condition.m_nArg[1])
            {
                if (hp <= 0)
                {
                    hp = 1;
                }
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// Completes pending AvatarHPLessThen conditions once the avatar's HP is at or below their
    /// threshold.
    /// </summary>
    public void AvatarHPLessThan(long hp)
    {
        if (m_state != eTriggerState.NotStarted)
        {
            return;
        }

        if (m_state == eTriggerState.Pause)
        {
            return;
        }

        foreach (CTriggerCondition condition in m_conditionList)
        {
            if (condition.m_bCompleted)
            {
                continue;
            }
            if (condition.m_eCondition == eTriggerCondition.AvatarHPLessThen && hp <= condition.m_nArg[0])
            {
                SetConditionState(condition, true);
            }
        }
    }

    /// <summary>
    /// First callback of the teleport chain, after the fade-in. Index 2 (0.5) is the delay before
    /// fade-out, index 3 is the destination, and indexes 4 to 9 are the six portal numbers, which
    /// go to the follow camera in field order.
    /// </summary>
    void OnITweenFadeToEnd(params object[] args)
    {
        GameObject go = args[0] as GameObject;
        if (go == null)
            return;

        float dealytime = (float)args[2];
        float offsettime = (float)args[4];
        float degree = (float)args[5];
        float distanceoffset = (float)args[6];
        float height = (float)args[7];
        float lookat_y = (float)args[8];
        float lookat_x = (float)args[9];
        Vector3 endpos = (Vector3)args[3];

        // Clearing the last update position before the jump, then resuming movement, precedes
        // placing the avatar at the destination.
        SingletonObject<Avatar>.GetInst().LastUpdatePosition = Vector3.zero;
        SingletonObject<Avatar>.GetInst().PauseMoveBehave(false, true);

        SingletonObject<Avatar>.GetInst().SetPosition(endpos, true);


        // Assumes a follow camera effect exists; the result is used without a null check.
        CFollowEffect followEffect = SingletonObject<CCamera>.GetInst().GetExistEffect(eCAMERATYPE.CAMERA_TYPE_FOLLOW) as CFollowEffect;
        followEffect.ChangeArg(offsettime, degree, distanceoffset, height, lookat_y, lookat_x);

        // The same argument array is forwarded, so the next callback reads the same indexes.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(dealytime, OnUnityCallBack, args);
    }
    /// <summary>
    /// Fades the quad from the value at index 1 (0.5) to 0. If the quad is already gone, it stops
    /// here, and the UI is not reopened.
    /// </summary>
    void OnUnityCallBack(params object[] args)
    {
        GameObject go = args[0] as GameObject;
        if (go == null)
            return;

        float time = (float)args[1];

        SingletonObject<WeatherCommon>.GetInst().AlphaFadeTo(go, time, 0.0f, false, OnITweenComplete, args);
    }

    /// <summary>
    /// End of the teleport chain: the quad is destroyed if it still exists, and the windows closed
    /// at the start are reopened.
    /// </summary>
    void OnITweenComplete(params object[] args)
    {
        var go = args[0] as GameObject;
        if (go)
            Object.Destroy(go);
        SingletonObject<UIManager>.GetInst().OpenCurrentWnd();
    }

    /// <summary>
    /// Returns the trigger to its just-constructed state: count restored, spawn cursor and one-off
    /// flag cleared, and points shown. Unlike the constructor, it does not re-evaluate conditions,
    /// so it waits for the next condition event. Timers are left as they were.
    /// </summary>
    public void Reset()
    {
        m_state = eTriggerState.NotStarted;
        m_triggerNum = m_triggerInfo.Num;
        m_bOtherEffectTriggered = false;
        m_createMonsterIndex = 0;
        SetTransfornActive(true);
        for (int i = 0, count = m_conditionList.Count; i < count; ++i)
        {
            m_conditionList[i].m_bCompleted = false;
        }

    }
}
