/*
 * Singleton that owns the battle's triggers and passes battle events on to them. EnterWorld resets
 * counters and loads a trigger config; when loading completes, one trigger is created per config
 * entry and the one for the current wave is opened. Game code reports kills, hits, damage, HP and
 * pauses here. Each report goes to every trigger, and several also go to the battle scene's win or
 * lose checks as string values. Update runs every trigger each frame, pushes time-based
 * conditions, and in endless-tower challenges restarts all triggers once they are all closed.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class TriggerManager : SingletonObject<TriggerManager>
{
    private byte m_byCurrWave = 0; //当前波数;
    private int m_killMonsterNum = 0; //杀怪数
    private float m_fStartBattleTime = 0; //战斗开始时间
    private int m_behitNum = 0;  //被击打数
    /// <summary>
    /// Holds the Time.time of the last kill, not a duration; -1 means no kill yet and turns off the
    /// KillInterval lose check in Update.
    /// </summary>
    private float m_fKillInterval = -1;//杀怪的时间间隔
    private long m_nLastDamage = 0;  //玩家最后一轮输出的伤害值
    private BattleScene m_pScene = null;
    private bool m_bPause = false; //暂停所有所发器
    private float m_pauseTime = 0;//暂停时间
    /// <summary>
    /// Total time spent paused, which GetRemainingTime subtracts from battle time.
    /// </summary>
    private float m_waitTime = 0;//等待的时间
    private List<BaseTrigger> m_triggerList = new List<BaseTrigger>();	
	private Timer m_pUpdateTimer = new Timer();

    public bool IsPause
    {
        get { return m_bPause; }
    }

    public float StartBattleTime
    {
        get { return m_fStartBattleTime; }
    }

    /// <summary>
    /// configName must be non-null, because Equals is called on it before the empty check; "0" or
    /// empty means no config is loaded. The kill count and start time are reset in StartBattle, not
    /// here.
    /// </summary>
    public void EnterWorld(string configName)
    {
        m_triggerList.Clear();
        m_byCurrWave = 0;
        m_behitNum = 0;

        //暂停相关
        m_bPause = false;
        m_pauseTime = 0;
        m_waitTime = 0;

        m_nLastDamage = 0; //玩家最后一轮输出的伤害值
        m_fKillInterval = -1;

        m_pUpdateTimer.SetTimer(1.0f);				
        if (!configName.Equals("0") && !string.IsNullOrEmpty(configName))
        {
            LoadHelp.LoadObject(string.Empty, "resources/staticdata/" + configName + ".unity3d", UnityEngine.ThreadPriority.Normal, LoadConfigCompleted, false, false);
        }
    }

    /// <summary>
    /// Runs when the asset has loaded: the trigger table is filled from its content, and then one
    /// trigger is made per entry.
    /// </summary>
    private void LoadConfigCompleted(string interim, UnityEngine.Object asset)
    {
        FileStreamHolder sh = asset as FileStreamHolder;
        HolderManager.m_TriggerHolder.Init(sh.content);

        // 根据不同的关卡类型进行加载关卡控制器
        Dictionary<int, TriggerContent> dic = HolderManager.m_TriggerHolder.GetDict();
        int currentId = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        ChallengeContent staticInfo = HolderManager.m_ChallengeHolder.GetStaticInfo(currentId);

        //此时的staticInfo有可能为null;因为战斗界面可能是要求进入某个模式
        //不用理会
        if (staticInfo == null)
        {
            return;
        }
        // Endless-tower challenges (BattleType 1) start at the saved wave; all others start at
        // wave 0.
        int currwave = 0;
        if (staticInfo.BattleType == 1)
        {
            // 无尽之塔
            BattleData battledata = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(currentId);
            currwave = battledata.Wave;
        }
        int firestTrigger = 0;
        bool isFirst = false;
        // Worked example: entries 101 (wave 0), 102 (wave 1) and 103 (wave 1) with currwave 1
        // start trigger 102, the first match in dictionary enumeration order, and the loop below
        // force-closes 101. With no match firestTrigger stays 0, so only IDs below zero would be
        // closed.
        foreach (KeyValuePair<int, TriggerContent> vc in dic)
        {
            BaseTrigger b = AddTrigger((uint)vc.Key);
            if (vc.Value.Wave == currwave && !isFirst)
            {
                firestTrigger = vc.Key;
                b.ForceStartTrigger();
                isFirst = true;
            }
        }
        int size = m_triggerList.Count;
        for (int i = 0; i < size; i++)
        {
            if (m_triggerList[i].TriggerID < firestTrigger)
            {
                m_triggerList[i].ForceCloseTrigger();
            }
        }
    }

    public BaseTrigger AddTrigger(uint uiTriggerID)
    {
        BaseTrigger bt = new BaseTrigger(uiTriggerID);
        m_triggerList.Add(bt);
        return bt;
	}

    /// <summary>
    /// Linear search that returns the first trigger with this ID, or null.
    /// </summary>
    public BaseTrigger GetTrigger(uint uiTriggerID)
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            if (m_triggerList[i].TriggerID == uiTriggerID)
                return m_triggerList[i];
        }

        return null;
    }
	
	/// <summary>
	/// Unlike ActiveTrigger, this starts every trigger whose ID is in the list, not just the first
	/// match.
	/// </summary>
	public void ActiveTriggers(List<int> triggerList)
	{
        for (int i = 0; i < m_triggerList.Count; ++i)
		{
			if(triggerList.Contains(m_triggerList[i].TriggerID))
			{
				m_triggerList[i].ForceStartTrigger();
			}
		}
	}

    public void ActiveTrigger(uint uiTriggerID)
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            if (m_triggerList[i].TriggerID == uiTriggerID)
            {
                m_triggerList[i].ForceStartTrigger();
                break;
            }
        }
    }

    /// <summary>
    /// Clears IsOpen on the first trigger with this ID and stops.
    /// </summary>
    public void CloseTrigger(uint uiTriggerID)
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            if (m_triggerList[i].TriggerID == uiTriggerID)
            {
                m_triggerList[i].IsOpen = false;
                break;
            }
        }
    }

    public void UpdateMonsterNum(int nNum)
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            m_triggerList[i].UpdateMonsterNum(nNum);
        }
    }

    /// <summary>
    /// Triggers are told first, and then the scene checks the AvatarDead lose condition with a
    /// fixed "0" value.
    /// </summary>
    public void AvatarDead()
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            m_triggerList[i].AvatarDead();
        }

        SingletonObject<BattleScene>.GetInst().UpdateLoseProcess(eBattleLoseCondition.AvatarDead, "0");
    }

    /// <summary>
    /// The hit count is only reset in EnterWorld, so the running total for the whole stay is what
    /// gets sent for the BehitLimit check.
    /// </summary>
    public void AvatarBehit()
    {
        ++m_behitNum;
        SingletonObject<BattleScene>.GetInst().UpdateLoseProcess(eBattleLoseCondition.BehitLimit, m_behitNum.ToString());
    }

    public int BeHitNum()
    {
        return m_behitNum;
    }

    /// <summary>
    /// Each kill is reported to all triggers, counted and timestamped, and then the scene rechecks
    /// four win conditions and the NpcDead lose condition. KillNpc gets "npcID$0" here, the same
    /// two-part form that UpdateWave sends as "0$wave".
    /// </summary>
    public void NpcDead(uint uiNpcID)
    {
        for (int i = 0; i < m_triggerList.Count; ++i)
            m_triggerList[i].NpcDead(uiNpcID);

        ++m_killMonsterNum;
        m_fKillInterval = UnityEngine.Time.time;
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        battle.UpdateMonsterNum(false);  	
		battle.UpdateWinProcess(eBattleWinCondition.KillNpc, uiNpcID.ToString() + "$0");
        battle.UpdateWinProcess(eBattleWinCondition.AppointMonsterNum, m_killMonsterNum.ToString());
        battle.UpdateWinProcess(eBattleWinCondition.KillAllMonster, "");
        battle.UpdateLoseProcess(eBattleLoseCondition.NpcDead, uiNpcID.ToString());
    }

    public int KillMonsterNum()
    {
        return m_killMonsterNum;
    }

    public float KillInterval()
    {
        return m_fKillInterval;
    }

    /// <summary>
    /// Every assignment, even of an unchanged value, rechecks the DamagePerHit win condition.
    /// </summary>
    public long LastDamage
    {
        set
        {
            m_nLastDamage = value;
            SingletonObject<BattleScene>.GetInst().UpdateWinProcess(eBattleWinCondition.DamagePerHit, m_nLastDamage.ToString());
        }
        get
        {
            return m_nLastDamage;
        }
    }
	
	/// <summary>
	/// Tells every other trigger, matched by reference, that bt has closed; bt itself is skipped.
	/// </summary>
	public void TriggerClosed(BaseTrigger bt)
	{
        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            if (m_triggerList[i] == bt)
            {
                continue;
            }

            m_triggerList[i].TriggerClosed(bt.TriggerID);
        }
	}

	/// <summary>
	/// 考虑到多个NPC的血量,传入引用进行相减
	/// </summary>
	public void NpcHPLessThan(uint uiNpcID, ref long hp)
	{
        // hp is passed through the triggers in list order, so each trigger sees the value left by
        // the ones before it.
        for (int i = 0; i < m_triggerList.Count; ++i )
        {
            m_triggerList[i].NpcHPLessThan(uiNpcID, ref hp);
        }
	}

    public void AvatarHPLessThen(long hp)
    {
        for (int i = 0; i < m_triggerList.Count; i++)
        {
            m_triggerList[i].AvatarHPLessThan(hp);
        }
    }

    /// <summary>
    /// Sets the start time used by GetRemainingTime and resets the kill count and the wave.
    /// </summary>
    public void StartBattle()
    {
        m_fStartBattleTime = (float)UnityEngine.Time.time;
        m_killMonsterNum = 0;
        m_byCurrWave = 0;
    }

    public void UpdateWave(BaseTrigger bt, byte byWave)
    {
        m_byCurrWave = byWave;
        SingletonObject<BattleScene>.GetInst().UpdateWinProcess(eBattleWinCondition.Wave, m_byCurrWave.ToString());
        SingletonObject<BattleScene>.GetInst().UpdateWinProcess(eBattleWinCondition.ProtectNpc, m_byCurrWave.ToString());
		SingletonObject<BattleScene>.GetInst().UpdateWinProcess(eBattleWinCondition.KillNpc, "0$" + m_byCurrWave.ToString());
    }
    /// <summary>
    /// 注意,暂停后不会执行FSM的更新
    /// </summary>
    public void PauseAlltrigger(bool bPause)
    {
        // Repeating the current pause state is ignored, so the stored timestamp is not
        // overwritten.
        if (m_bPause == bPause)
        {
            return;
        }

        if (bPause)
        {
            m_pauseTime = UnityEngine.Time.time;
        }
        else
        {
            // On resume this field changes from a start time to a paused duration: paused at 30
            // and resumed at 42, the triggers receive Pause(true, 30) and then Pause(false, 12).
            m_pauseTime = UnityEngine.Time.time - m_pauseTime;
        }

        for (int i = 0; i < m_triggerList.Count; ++i)
        {
            m_triggerList[i].Pause(bPause, m_pauseTime);
        }

        m_bPause = bPause;
    }
	
	public void Update()
	{
		// 战斗点停止
        if (m_bPause)
        {
            // While paused no trigger updates, and frame time is added to m_waitTime so paused
            // time is left out of the battle clock.
            m_waitTime += UnityEngine.Time.deltaTime;
            return;
		}

        m_pScene = SingletonObject<BattleScene>.GetInst();

        // 获取剩余时间
        float old_time = GetRemainingTime();
        // 以一定时间更新UI
        bool isUpdateUI = m_pUpdateTimer.IsExpired(true);
        // isUpdateUI controls the timed pushes of battle time to triggers and scene, using the 1.0
        // interval set in EnterWorld.
        int nCount = m_triggerList.Count;

        // 检查是否所有经过触发器已经关闭了
        bool bAllClosed = true;
        // bAllClosed starts true, so an empty trigger list also counts as all closed.
        for (int i = 0; i < nCount; i++)
        {
            m_triggerList[i].Update();
            if (isUpdateUI)
            {
                m_triggerList[i].UpdateBattleTime(old_time);
            }

            if (m_triggerList[i].State != eTriggerState.Closed)
            {
                bAllClosed = false;
            }
        }

        // Integer division matches challenge IDs 3000 to 3999. When every trigger is closed there
        // and the floor is below 1000, the floor goes up by one, the same triggers are reset,
        // factory caches and unused assets are freed, and the scene is set up for the next floor.
        if (bAllClosed
            && SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID / 1000 == 3)
        {
            // 无尽之塔的另一个处理
            // 战斗波数累加
            int battlewave = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
            if (battlewave >= 1000)
            {
                // 已经不开启了 
            }
            else
            {
                battlewave += 1;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = battlewave;

                // 重置所有Trigger
                ResetAllTrigger();
                SingletonObject<ParticleSystemFactory>.GetInst().ClearAllMemory(false);
                SingletonObject<NpcFactory>.GetInst().ClearAllMemory(false);
                SingletonObject<WeaponFactory>.GetInst().ClearAllMemory(false);
                UnityEngine.Resources.UnloadUnusedAssets();
                SingletonObject<BattleInfoMediator>.GetInst().ShowStartTween();
                SingletonObject<BattleInfoMediator>.GetInst().ClearSpecialList();
                SingletonObject<BattleScene>.GetInst().InitForver();
            }
            // 更新成就
            SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.Forver, battlewave);
        }

        if (isUpdateUI)
        {
            m_pScene.UpdateWinProcess(eBattleWinCondition.SurvivalTimeLimit, old_time.ToString());
            m_pScene.UpdateLoseProcess(eBattleLoseCondition.TimeLimit, old_time.ToString());
        }

        // Once any NPC has died, the time since the last kill is sent on every frame.
        if (m_fKillInterval != -1)
        {
            m_pScene.UpdateLoseProcess(eBattleLoseCondition.KillInterval, (UnityEngine.Time.time - m_fKillInterval).ToString());
        }
    }

    /// <summary>
    /// Elapsed battle time since StartBattle minus paused time: started at 10, now 100 and paused
    /// 12 in total gives 78.
    /// </summary>
    public float GetRemainingTime()
    {
        return UnityEngine.Time.time - m_waitTime - m_fStartBattleTime;
    }

    public void Release()
    {
        m_triggerList.Clear();
    }

    private void ResetAllTrigger()
    {
        int nCount = m_triggerList.Count;
        
        for (int i = 0; i < nCount; i++ )
        {
            m_triggerList[i].Reset();
        }
    }

    /// <summary>
    /// Only NOT_CHECKED passes; any other check type logs an error and returns false.
    /// </summary>
    public bool isCheckScriptValue(ScriptContent pScriptInfo)
    {
        eScriptCheckType eCheckType = (eScriptCheckType)pScriptInfo.ScriptType;

        switch (eCheckType)
        {
            case eScriptCheckType.NOT_CHECKED:
            {
                return true;
            }
            default:
            {
                MyLog.LogError("isCheckScriptValue can't find scriptType: " + eCheckType);
    		    break;
            }
        }

        return false;
    }

	//检查完成之后执行动作对应的结果
    public void DoScriptResult(ScriptContent pScriptInfo, bool bCheckValue, BaseTrigger pTrigger)
    {
        // The check result picks either the True or the False action/value pair; Value is parsed
        // as a trigger or challenge ID where the action needs one.
        int nAction = 0;
        string Value = string.Empty;

        if (bCheckValue)
        {
            nAction = pScriptInfo.TrueAction;
            Value = pScriptInfo.TrueValue;
        }
        else
        {
            nAction = pScriptInfo.FalseAction;
            Value = pScriptInfo.FalseValue;
        } 

        switch ((eScriptAction)nAction)
        {
            case eScriptAction.Trigger_ActiveTrigger:
            {
                uint uiTriggerID = MyConvert.ToUInt32(Value);
                ActiveTrigger(uiTriggerID);
                break;
            }
            case eScriptAction.Trigger_CloseTrigger:
            {
                uint uiTriggerID = MyConvert.ToUInt32(Value);
                CloseTrigger(uiTriggerID);
                break;
            }
            case eScriptAction.Trigger_Success:
            {
                SingletonObject<BattleScene>.GetInst().GameOver(true, true);
                break;
            }
            case eScriptAction.Trigger_Failed:
            {
                SingletonObject<BattleScene>.GetInst().GameOver(true, false);
                break;
            }
            case eScriptAction.KillAllMonster:
            {
                //检查成功后让场景里的所有怪杀死
                SingletonObject<BattleScene>.GetInst().RmoveAllMonster();
                break;
            }
            // Frees NPC caches and unused assets, then sets the left-time text to 10.
            case eScriptAction.BATTLE_WAVE_LEFT_TIME:
            {
                // 先释放没用的资源
                SingletonObject<NpcFactory>.GetInst().ClearAllMemory(false);
                UnityEngine.Resources.UnloadUnusedAssets();
                SingletonObject<BattleInfoMediator>.GetInst().SetLeftTimeText(10f);
                break;
            }
            case eScriptAction.EnterChallengeID:
            {
                // 进入指定的关卡
                int nChallengeID = MyConvert.ToInt32(Value);
                // An unknown challenge ID ends the call without changing anything.
                ChallengeContent staticInfo = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
                if (staticInfo == null)
                {
                    return;
                }
                // 战斗场景已加载好
                // 设置进入的关卡ID
                SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = nChallengeID;
                // The current challenge ID is set before the jump; after the jump the delegate
                // enters the map taken from the captured static info.
                SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Battle, delegate()
                {
                    SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)staticInfo.MapID, true);
                }, true, "0");

                break;
            }
            default:
            {
                break;
            }
        }
    }
	
	/// <summary>
	/// Set by UpdateWave and cleared by EnterWorld and StartBattle.
	/// </summary>
	public byte byCurrWave
	{
		get
		{
			return m_byCurrWave;
		}
	}
}
