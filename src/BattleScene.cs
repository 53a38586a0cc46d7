/*
 * Runs one battle scene. It keeps every live combatant in an index-keyed table, spawns the avatar,
 * ghosts, pets, monsters, mercenaries and story NPCs, answers targeting and lookup queries over
 * them, and decides win and loss from the scene's configured conditions. New NPCs first go into a
 * pending list, and removed ones into a delete list. Update applies deletions before it moves
 * pending NPCs into the main table, so lookups search the table, the pending list and the story
 * table in turn. Progress values arrive as strings through UpdateWinProcess and UpdateLoseProcess,
 * which call GameOver once a threshold is met; GameOver then chains camera effects and callbacks
 * that end in BootyShow or ShowBattleResult.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;

/// <summary>
///<para>战斗场景基类</para> 
/// </summary>
public class BattleScene : CBaseScene
{
    /// <summary>
    /// Access goes through SingletonObject, so every caller shares one BattleScene instance, and
    /// per-battle state must be reset by Init, Reuse and Release rather than by construction.
    /// </summary>
    public static BattleScene GetInst() { return SingletonObject<BattleScene>.GetInst(); }
	/// <summary>
	/// Boss type drawn by InitForver on floors divisible by ten; 0 means this floor has no boss.
	/// Callers can also overwrite it through ForverBossID.
	/// </summary>
	int m_forverBossID = 0;
	int m_forverBuffID = 0;
	/// <summary>
	/// Monster type IDs drawn by InitForver. Each Init whose challenge has the Forver battle type
	/// clears and refills this list.
	/// </summary>
	List<int> m_forverMonsterList = new List<int> ();
	/// <summary>
	/// Distinct skill IDs drawn by InitForver; the count comes from the floor entry's SkillNum.
	/// </summary>
	List<int> m_forverSkillList = new List<int> ();
	/// <summary>
	/// The m_lock kill boss.
	/// </summary>
	object m_lockKillBoss = new object ();
    /// <summary>
    /// Returns the live list, so a caller that modifies it also changes what later readers see.
    /// </summary>
    public List<int> ForverMonsterList
    {
        get { return m_forverMonsterList; }
    }
    
    public int ForverBossID
    {
        get { return m_forverBossID; }
		set { m_forverBossID = value; }
    }

	public int ForverBuffID
	{
		get { return m_forverBuffID;}
	}

    public List<int> ForverSkillList
    {
        get { return m_forverSkillList; }
    }

    /// <summary>
    /// 索引-BaseNpc
    /// </summary>
    Dictionary<uint, CBaseNpc> m_npcDict = new Dictionary<uint, CBaseNpc>();
    
	/// <summary>
	/// 剧情索引-BaseNpc
	/// </summary>
	Dictionary<uint, CBaseNpc> m_gameStoryNpc = new Dictionary<uint, CBaseNpc>();
	/// <summary>
	/// The m_mechanism direct.
	/// </summary>
	Dictionary<uint, CBaseNpc> m_mechanismDirect = new Dictionary<uint, CBaseNpc>();
    /// <summary>
    /// Per-group lists of NPCs registered through AddSoulLinkNpc. An NPC is dropped from every
    /// group list when DelayRemoveNpc takes it out of m_npcDict.
    /// </summary>
    Dictionary<eNpcGroup, List<CBaseNpc>> m_soulLinkNpc = new Dictionary<eNpcGroup, List<CBaseNpc>>();
    /// <summary>
    /// NPCs created during a frame wait here until Update moves them into m_npcDict. Lookups,
    /// counting, pausing and hiding scan this list as well, so a new NPC is visible before that
    /// move.
    /// </summary>
    List<CBaseNpc> m_npcAddList = new List<CBaseNpc>();
    /// <summary>
    /// Indices queued by RemoveNpc and RmoveAllMonster. Update releases and removes them from
    /// m_npcDict or the story table before it adds pending NPCs, then clears the list.
    /// </summary>
    List<uint> m_npcDeleteList = new List<uint>();
    /// <summary>
    /// Set by GameOver. While it is true, triggers stop ticking, the public UpdateLoseProcess
    /// ignores input, and a further GameOver(true, ...) returns early.
    /// </summary>
    bool m_bGameOver = false;
    /// <summary>
    /// Outcome recorded by the latest GameOver call; PickUpBooty and BootyShow read it to choose
    /// the win or the lose path.
    /// </summary>
    bool m_bSuccess = false;
    /// <summary>
    /// Guards BootyShow so the result panel opens only once. Release resets it, and SetBootyShow
    /// lets callers set it directly.
    /// </summary>
    bool m_bBootyShow = false;
    /// <summary>
    /// Set by CreateProtectNpc; null when the scene has no such NPC or when creating it failed.
    /// </summary>
    Monster m_protectNpc = null;
    /// <summary>
    /// Latches true on the first successful GameOver call and is only reset by Reuse.
    /// </summary>
    bool m_bBattleWin = false;
    /// <summary>
    /// Last index handed out. GetEmptyIndex pre-increments it, so the first NPC after Reuse gets 1
    /// and index 0 is never issued.
    /// </summary>
    private uint m_nIndex = 0;
	/// <summary>
	/// Copied from the current challenge's static data by InitForver. CreateMonster and the
	/// businessman-talk check branch on it, and Release sets it back to None.
	/// </summary>
	eBattleType m_battleType = eBattleType.None;
	/// <summary>
	/// 怪物材质缓存
	/// </summary>
	private Dictionary<uint, Material> m_monsterCommonMaterial = new Dictionary<uint, Material>();
	/// <summary>
	/// 怪物武器材质缓存
	/// </summary>
	private Dictionary<uint, Material> m_monsterWeaponCommonMaterial = new Dictionary<uint, Material>();

	public bool SetBootyShow
	{
		set{ m_bBootyShow = value;}
	}

    public Monster ProtectNpc
    {
        get { return m_protectNpc; }
    }

    public bool IsBattleWin
    {
        get { return m_bBattleWin; }
    }

    /// <summary>
    /// Returns a fresh NPC index: 0 becomes 1, then 2, and so on. Indices stay unique only until
    /// Reuse resets the counter.
    /// </summary>
    public uint GetEmptyIndex()
    {
        return ++m_nIndex;
    }
	
	public eBattleType BattleType
	{
		get{ return m_battleType;}
		set{ m_battleType = value;}
	}
	
	//是否隐藏同屏所有怪物
	bool m_hideNpc = false;
	public bool HideNpc
	{
		get{ return m_hideNpc;}
	}
	public bool ChangeBattleSpeed {get;set;} 	
	/// <summary>
	/// Shows or hides every non-boss NPC in the main table and the pending list; story NPCs are
	/// left as they are. The flag is stored so HideNpc can report the current state.
	/// </summary>
	public void HideNpcExceptBoss(bool hide)
	{
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
		{
			if (!kv.Value.IsBoss())	kv.Value.ShowNpc(!hide);
		}
		int nCount = m_npcAddList.Count;
		for (int i = 0; i < nCount; i++)
		{
			if (!m_npcAddList[i].IsBoss())	m_npcAddList[i].ShowNpc(!hide);
		}
		m_hideNpc = hide;
	}

    public override void Init(uint uiSceneID)
    {
        base.Init(uiSceneID);
		// Order of setup: base scene init, then battle type and Forver draws, then the interval
		// timer for businessman talk. ChangeBattleSpeed is reset on every Init.
		m_hideNpc = false;
		InitForver ();
		InitSpaceCrack ();
		ChangeBattleSpeed = false;

		SingletonObject<AvatarDataManager>.GetInst().ClearUnActiveSkill();

	}
	public void InitForver()
	{
		// If the challenge has no static entry, the battle type and all Forver data keep their
		// previous values. If the type is Forver, the lists are redrawn from the floor table for
		// the floor being entered.
		int currChallengeID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
		ChallengeContent data = HolderManager.m_ChallengeHolder.GetStaticInfo (currChallengeID);
		if (data != null) 
		{
			m_battleType = (eBattleType)data.BattleType;
			if(data.BattleType == (int)eBattleType.Forver)
			{
				m_forverMonsterList.Clear();
				m_forverBossID = 0;
				m_forverSkillList.Clear();
				
				var dic = HolderManager.m_ForverFightHolder.GetDict();
				// The floor being entered is one past the stored ForverFloor; for example, a
				// stored 9 gives floor 10.
				var floor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor + 1;
				int sID = 0;
				// sID ends as the key of the last entry, in dictionary enumeration order, whose
				// Floor is at most floor. If no entry qualifies, sID stays 0 and dic[0] is read.
				foreach(var item in dic)
				{
					if(item.Value.Floor <= floor)
					{
						sID = item.Key;
					}
				}
				ForverFightContent content = dic[sID];

				// The int overload of Random.Range excludes the upper bound, so 2 or 3 monsters
				// are drawn.
				int count = UnityEngine.Random.Range(2,4);
				// Collects the distinct non-zero IDs; zeros in MonsterList are treated as empty
				// slots.
				List<int> validIDs = new List<int>();
				foreach(int mid in content.MonsterList)
				{
					if(mid != 0 && !validIDs.Contains(mid))
						validIDs.Add(mid);
				}
				// With too few distinct IDs, every non-zero entry is taken, duplicates included.
				// For example, [5, 5, 0] with count 2 has one distinct ID and yields [5, 5].
				if(validIDs.Count < count)
				{
					foreach(int mid in content.MonsterList)
					{
						if(mid != 0)
							m_forverMonsterList.Add(mid);
					}
				}
				else
				{
					for(int i= 0; i < count; i++)
					{
						// Rejection sampling: an index is redrawn until it points at a non-zero ID
						// not yet chosen. The check above guarantees at least count such IDs, so
						// the loop ends.
						int next = UnityEngine.Random.Range(0,content.MonsterList.Count);
						while(content.MonsterList[next] == 0 || m_forverMonsterList.Contains(content.MonsterList[next]))
						{
							next = UnityEngine.Random.Range(0,content.MonsterList.Count);
						}
						m_forverMonsterList.Add(content.MonsterList[next]);
					}

				}
				// A boss is drawn only on floors 10, 20 and so on; on other floors m_forverBossID
				// stays 0 from the reset above. BossList must be non-empty on those floors.
				if(floor % 10 == 0)
				{
					m_forverBossID = content.BossList[UnityEngine.Random.Range(0,content.BossList.Count)];
				}
				m_forverBuffID = content.BuffID;
				
				// Draws SkillNum distinct skills by rejection. This relies on SkillList holding at
				// least SkillNum distinct values; with fewer, the inner loop cannot finish.
				for(int j = 0,n = content.SkillNum ; j < n ;j++)
				{
					int next = UnityEngine.Random.Range(0,content.SkillList.Count);
					while(m_forverSkillList.Contains(content.SkillList[next]))
					{
						next = UnityEngine.Random.Range(0,content.SkillList.Count);
					}
					m_forverSkillList.Add(content.SkillList[next]);
				}

			}
		}
		
	}

    protected override void Reuse()
    {
        // Resets the index counter and clears the main table, delete list, story table and outcome
        // flags without calling Release on the NPCs; Release does that.
        base.Reuse();

        m_nIndex = 0;
        m_npcDict.Clear();
        m_npcDeleteList.Clear();
        m_bGameOver     = false;
        m_bBattleWin    = false;
		m_gameStoryNpc.Clear ();
    }

    /// <summary>
    /// 游戏场景暂停
    /// </summary>
    public void Pause(bool bPause, bool ignoreavatar=false)
    {
		// Pauses or resumes every NPC in the main table and the pending list, together with
		// triggers, delayed callbacks and particles. When pausing with ignoreavatar, Avatar
		// instances are resumed instead, so the player keeps acting while the rest freeze; when
		// resuming, the flag makes no difference.
		CBaseNpc npc = null;
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
			npc = kv.Value;
			if (npc is Avatar && bPause && ignoreavatar) {
				npc.Pause(false);
			} else {
				npc.Pause (bPause);
			}
        }

		foreach (CBaseNpc baseNpc in m_npcAddList)
		{
			if (baseNpc is Avatar && bPause && ignoreavatar) {
				baseNpc.Pause(false);
			} else {
				baseNpc.Pause (bPause);
			}
		}
        SingletonObject<TriggerManager>.GetInst().PauseAlltrigger(bPause);
		SingletonObject<UnityCallBackManager>.GetInst ().Pause (bPause);
		SingletonObject<CParticleManager>.GetInst().Pause(bPause);
    }

	public void PauseContainGameStory(bool bPause, bool ignoreavatar=false)
	{
		// Same per-NPC rule as Pause, but story NPCs are included, and only the trigger manager is
		// paused alongside them; callbacks and particles keep running.
		CBaseNpc npc = null;
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
		{
			npc = kv.Value;
			if (npc is Avatar && bPause && ignoreavatar) {
				npc.Pause(false);
			} else {
				npc.Pause (bPause);
			}
		}
		
		foreach (CBaseNpc baseNpc in m_npcAddList)
		{
			if (baseNpc is Avatar && bPause && ignoreavatar) {
				baseNpc.Pause(false);
			} else {
				baseNpc.Pause (bPause);
			}
		}
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
		{
			npc = kv.Value;
			if (npc is Avatar && bPause && ignoreavatar) {
				npc.Pause(false);
			} else {
				npc.Pause (bPause);
			}
		}		
		SingletonObject<TriggerManager>.GetInst().PauseAlltrigger(bPause);
	}
	/// <summary>
	/// 添加npcadd
	/// </summary>
	public void AddNpc(CBaseNpc npc)
	{	if(m_npcAddList.Contains(npc))
			return;
		// Repeated registrations of the same NPC are ignored.
		m_npcAddList.Add(npc);
	}
	
	protected override void  LoadSceneCompleted (GameObject o, params object[] args)
	{
		// After the scene asset loads, the main camera is handed to the HP-frame, floating-word
		// and touch systems. Then the trigger manager enters the scene's config and the
		// drop-object manager starts, so the camera object must already exist here.
		base.LoadSceneCompleted (o, args);

		//设置镜头
		GameObject goMainCamera  = SingletonObject<CCamera>.GetInst().GetCameraObj();
		Camera cs = goMainCamera.GetComponent<Camera>();
		SingletonObject<HpFrameMediator>.GetInst().SetCamera(cs);
		SingletonObject<FlywordMediator>.GetInst().SetCamera(cs);

		EasyTouch.SetCamera(cs);
		string config = m_pSceneInfo.ConfigName;
	    SingletonObject<TriggerManager>.GetInst().EnterWorld(config);
		SingletonObject<CDropObjectManager>.GetInst().Init();
	}

    public Avatar CreateAvatar()
    {
		// The player avatar is a shared singleton that is re-initialised on every call at the
		// "born" trigger with a fresh index. If the scene lacks that trigger, null is returned and
		// nothing is registered, although an index has already been consumed.
		Avatar avatar = SingletonObject<Avatar>.GetInst();
        uint index = 0;
        GameObject go = null;
        index = GetEmptyIndex();
        go = FindTrigger("born");
        if (null == go)
            return null;

        Vector3 pos = go.transform.position;
        Quaternion rotation = go.transform.rotation;

        avatar.AvatarType = eAvatarType.NormalAvatar;
		avatar.InitPlayer(this, index, (uint)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID, (ushort)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level, eNpcSort.Avatar, pos, rotation, eNpcGroup.Justice, (int)eBattleLayers.PLAYER, "Untagged");
        m_npcAddList.Add(avatar);
        return avatar;
    }

	/// <summary>
	/// 技能npc，镜像(暂时只有战士的风脚)
	/// </summary>
	public void CreateGhost(float CloseArg ,float time,eNpcGroup group, Vector3 position, Quaternion rotation)
	{
		// Builds a Ghost from the avatar with a fresh index, the given group and pose, and the
		// avatar-ghost layer. It runs under Trusteeship and joins the pending list without a
		// validity check; CloseArg and time are passed straight to Ghost.InitPlayer.
		Avatar avatar = SingletonObject<Avatar>.GetInst();
		uint index = 0;
		index = GetEmptyIndex();
		Ghost ghost = new Ghost();
		ghost.InitPlayer(this, index, avatar, CloseArg, time, (uint)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID, (ushort)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level, eNpcSort.Ghost, position, rotation, group, (int)eBattleLayers.AVATAR_GHOST , string.Empty);
		ghost.Trusteeship = true;
		m_npcAddList.Add(ghost);		
	}
	
	/// <summary>
	/// 创建宠物
	/// </summary>
    public void CreatePet()
    {
        string transTriggerName = string.Empty;
        uint nIndex = 0;
        nIndex = GetEmptyIndex();
        transTriggerName = "born";
        // Without a "born" trigger in the scene, no pet is spawned.
        GameObject goDstTrans = FindTrigger(transTriggerName);

        if (null == goDstTrans)
            return;

        Pet pet = new Pet();
        Vector3 position = goDstTrans.transform.position;
        uint petID = 0;
        if (petID == 0) return;
		
        pet.InitPet(this, nIndex,petID, 1,position);
        if (pet.IsValid)
        {
            m_npcAddList.Add(pet);
            // 绑定到avatar
            Avatar avatar = SingletonObject<Avatar>.GetInst();
            if (avatar != null)
                avatar.BindPet(pet);
        }
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
	public Monster CreateMonster(uint uiNpcType, eNpcGroup group, eNpcSort sort, int nLevel, Vector3 position, Quaternion rotation, string bornArea = "", CBaseNpc summoner = null, CSkillupInfo skillupInfo = null, string tag = "Untagged", List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        // Each monster gets a fresh index and runs under Trusteeship. Summoner, skill-up info and
        // born area are set on the object before Init runs. The method returns null when Init
        // fails.
        uint index = GetEmptyIndex();
        Monster monster = new Monster();
		
        monster.Trusteeship=true;
		
		// A null summoner sets the link to None; any other summoner is linked as Normal.
		if (summoner == null)
		{
			monster.SetSummonerNpc(null, SummonerType.None);
		}
		else
		{
			monster.SetSummonerNpc(summoner, SummonerType.Normal);
		}
        monster.AllySkillupInfo = skillupInfo;
        monster.BornArea = bornArea;
        bool bSuccess = monster.Init(this, index, uiNpcType, group, nLevel, sort, position, rotation, tag, ExtraAiList, ExtraSkillDict);

		// Special skills are registered for Evil monsters even when Init failed. GodTomb battles
		// map each ID in UnactiveSkillList to 1, so those IDs must be distinct because
		// Dictionary.Add rejects a repeated key. PhypleMap battles register nothing, and all other
		// types pass ExtraSkillDict as given, which may be null.
		if (group == eNpcGroup.Evil)
		{
			if (BattleType == eBattleType.GodTomb)
			{
				Dictionary<int, int> specialList = new Dictionary<int, int>();
				MonsterContent content = HolderManager.m_MonsterHolder.GetStaticInfo(uiNpcType);
				if (content != null)
				{
					for (int i = 0, nCount = content.UnactiveSkillList.Count; i < nCount; i++)
					{
						specialList.Add(content.UnactiveSkillList[i], 1);
					}
					SingletonObject<BattleInfoMediator>.GetInst().SetSpecialSkill((int)uiNpcType, specialList);
				}
			}
			else if (BattleType != eBattleType.PhypleMap)
			{
				SingletonObject<BattleInfoMediator>.GetInst().SetSpecialSkill((int)uiNpcType, ExtraSkillDict);
			}
		}

        if (bSuccess)
        {
			// Story monsters skip the pending list, enter m_gameStoryNpc at once and are not
			// counted. Other monsters wait in the pending list; Monster-sort ones refresh the
			// count right away, and that count already includes them because GetMonsterNum scans
			// the pending list.
			if (monster.NpcGroup == eNpcGroup.GameStory) {
				m_gameStoryNpc.Add(index, monster);
				return monster;
			}

			m_npcAddList.Add(monster);
            if (monster.NpcSort == eNpcSort.Monster)
                UpdateMonsterNum(true);
            return monster;
        }
        return null;
    }

    public Mercenary CreateMercenary(MercenaryData data, CBaseNpc summon)
    {
        // The mercenary joins its summoner's group at the origin with default rotation, so summon
        // must not be null. It is registered whatever Init returns.
        uint index = GetEmptyIndex();
        Mercenary npc = new Mercenary();
        npc.Trusteeship = true;
        npc.SummonerNpc = summon;
        npc.MyMercenaryData = data;
		npc.Init(this, index, (uint)data.MercenaryID, summon.NpcGroup, data.Level, eNpcSort.Mercenary, Vector3.zero, Quaternion.identity, "Untagged");
		m_npcAddList.Add (npc);
        return npc;

    }

	/// <summary>
	/// Removes the NPC at once from the pending list and the story table, but not from m_npcDict.
	/// Monsters first delete their guide; then SetHp(0), RemoveNpcAttr and RemoveNpc run in that
	/// order.
	/// </summary>
	public void RemoveMonsterIndex(uint index,CBaseNpc npc)
	{
		if(m_npcAddList.Contains(npc))
			m_npcAddList.Remove(npc);
		if(m_gameStoryNpc.ContainsKey(index))
			m_gameStoryNpc.Remove(index);
		
		if(npc is Monster)
			(npc as Monster).DeleteGuide();
		npc.SetHp(0);
		npc.RemoveNpcAttr();
		npc.RemoveNpc();
	}

    public Pet CreateGameStoryPet(uint petID,Vector3 position)
    {
        // Needs no trigger. An invalid pet is released from memory, so callers get either a
        // registered pet or null.
        uint nIndex = GetEmptyIndex();
        Pet pet = new Pet();
        
        pet.InitPet(this, nIndex, petID, 1, position);
        if (pet.IsValid)
        {
            m_npcAddList.Add(pet);
            return pet;
        }
        else
        {
            pet.Release(eObjectDestroyType.Memory);
            return null;
        }
    }

    /// <summary>
    /// 创建保护者
    /// </summary>
    public Monster CreateProtectNpc()
    {
        // 没有配置保护npc
        if (m_pSceneInfo.WinCondition != (int)eBattleWinCondition.ProtectNpc)
            return null;

        // protecNpc[0]=uiNpcType;protectNpc[1]=index
        if (m_pSceneInfo.WinArg.Count != 2)
        {
            MyLog.LogError("map:" + m_pSceneInfo.Key + "...appointArgs.Length != 2");
            return null;
        }
        // WinArg[0] holds the protected NPC's type. It goes through ToString and uint.Parse, so a
        // negative value throws.
        uint uiNpcType;
        string strNpcType = m_pSceneInfo.WinArg[0].ToString();
        uiNpcType = uint.Parse(strNpcType);

        // Spawned at the "born2" trigger as a level-1 Justice monster tagged "ProtectNpc", the tag
        // GetProtectNpc searches for. Both the trigger and the monster's static entry must exist.
        GameObject go = FindTrigger("born2");
        MonsterContent staticinfo = HolderManager.m_MonsterHolder.GetStaticInfo(uiNpcType);
        if (null == go || null == staticinfo)
            return null;

        Monster protecNpc = this.CreateMonster(uiNpcType, eNpcGroup.Justice, eNpcSort.Monster, 1, go.transform.position, go.transform.rotation, string.Empty, null, null, "ProtectNpc");
        if (protecNpc != null)
        {
            // The fixed buff is added only when creation succeeded, but m_protectNpc is assigned
            // either way, so a failed spawn leaves it null.
            protecNpc.AddBuff(9008u, null);
        }
        m_protectNpc = protecNpc;

        return protecNpc;
    }

    /// <summary>
    /// 创建被挟持的人
    /// </summary>
    public Monster CreateRescueNpc()
    {
        // An entry of "0" in RescueNpc[0] means no rescue NPC; otherwise a second entry is
        // required. The first element is read before the count check, so the list must not be
        // empty.
        if (m_pSceneInfo.RescueNpc[0].Equals("0"))
            return null;

        if (m_pSceneInfo.RescueNpc.Count < 2)
            return null;

        int nType = MyConvert_Convert.ToInt32(m_pSceneInfo.RescueNpc[0]);
        string sSkill = m_pSceneInfo.RescueNpc[1];
        GameObject go = FindTrigger("rescue");
        MonsterContent staticInfo = HolderManager.m_MonsterHolder.GetStaticInfo(nType);
        if (null == go || null == staticInfo)
            return null;

        // Spawned at the "rescue" trigger in the Justice group at level 1; a fixed buff is added
        // on success.
        Monster rescueNpc = this.CreateMonster((uint)nType, eNpcGroup.Justice, eNpcSort.Monster, 1, go.transform.position, go.transform.rotation, string.Empty);
        if (rescueNpc != null)
        {
            rescueNpc.AddBuff(9001u, null);
        }
        return rescueNpc;
    }

    

    /// <summary>
    /// 更新怪物的数量
    /// </summary>
    public void UpdateMonsterNum(bool bAdd)
    {
        // Recounts living monsters, passes the count to the trigger manager, and evaluates the
        // MonsterNum loss condition with it.
        int curMonsterNum = GetMonsterNum();
        SingletonObject<TriggerManager>.GetInst().UpdateMonsterNum(curMonsterNum);

        UpdateLoseProcess(eBattleLoseCondition.MonsterNum, curMonsterNum.ToString());
    }

    public int GetMonsterNum()
    {
        // Counts NPCs that are of sort Monster or Ghost, in group Evil and not dead, across the
        // main table and the pending list; story NPCs are left out. For example, two living Evil
        // monsters in the table, one dead one, and one new one pending give 3.
        int nMonsterNum = 0;
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcSort != eNpcSort.Monster && kv.Value.NpcSort != eNpcSort.Ghost)
                continue;

            if (kv.Value.NpcGroup != eNpcGroup.Evil)
                continue;

            if (kv.Value.IsDead())
                continue;

            nMonsterNum++;
        }

        foreach (CBaseNpc baseNpc in m_npcAddList)
        {
            if (baseNpc.NpcSort != eNpcSort.Monster && baseNpc.NpcSort != eNpcSort.Ghost)
                continue;

            if (baseNpc.NpcGroup != eNpcGroup.Evil)
                continue;

            if (baseNpc.IsDead())
                continue;

            nMonsterNum++;
        }
        return nMonsterNum;
    }

    public void RmoveAllMonster()
    {
        // Pending entries are released and collected first, then dropped in a single RemoveAll
        // pass, because removing them inside the indexed loop would shift later entries.
        // Main-table entries cannot be removed while the dictionary is enumerated, so they are
        // released and queued for Update.
        List<CBaseNpc> released = new List<CBaseNpc>();
        for (int i = 0, nCount = m_npcAddList.Count; i < nCount; ++i)
        {
            if (m_npcAddList[i].NpcSort != eNpcSort.Monster && m_npcAddList[i].NpcSort != eNpcSort.Ghost)
                continue;

            if (m_npcAddList[i].NpcGroup != eNpcGroup.Evil)
                continue;

            if (m_npcAddList[i].IsDead())
                continue;

            m_npcAddList[i].Release(eObjectDestroyType.Memory);
            released.Add(m_npcAddList[i]);
        }
        m_npcAddList.RemoveAll(released.Contains);

        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcSort != eNpcSort.Monster && kv.Value.NpcSort != eNpcSort.Ghost)
                continue;

            if (kv.Value.NpcGroup != eNpcGroup.Evil)
                continue;

            if (kv.Value.IsDead())
                continue;

            kv.Value.Release(eObjectDestroyType.Memory);
            m_npcDeleteList.Add(kv.Key);
        }
    }

    /// <summary>
    /// 移除某个NPC对象
    /// </summary>
    public void RemoveNpc(uint nIndex)
    {
        // Removal is deferred: the index is only queued, and the next Update releases the NPC and
        // takes it out, so this can be called while the main table is being iterated.
        m_npcDeleteList.Add(nIndex);
    }

    /// <summary>
    /// 通过索引找npc对象
    /// </summary>
    public CBaseNpc GetNpc(uint uiIndex)
    {
        // Searches the main table, then the pending list, then the story table, and returns the
        // first match or null; mechanism objects are not searched.
        CBaseNpc baseNpc = null;
        this.m_npcDict.TryGetValue(uiIndex, out baseNpc);
        if (baseNpc == null)
        {
            int count = m_npcAddList.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_npcAddList[i].Index == uiIndex)
                {
                    baseNpc = m_npcAddList[i];
                    break;
                }
            }
        }
		
		if (baseNpc == null)
			m_gameStoryNpc.TryGetValue (uiIndex, out baseNpc);

        return baseNpc;
    }

    public CBaseNpc GetNpcTrans(uint uiNpcID)
    {
        // Returns the first non-SkillNpc NPC of the given type from the main table, the pending
        // list and the story table, searched in that order. With several matches in a table,
        // dictionary order decides which one is returned.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcType == uiNpcID && kv.Value is SkillNpc == false)
                return kv.Value;
        }
        int count = m_npcAddList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_npcAddList[i].NpcType == uiNpcID && m_npcAddList[i] is SkillNpc == false)
                return m_npcAddList[i];
        }
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
		{
			if (kv.Value.NpcType == uiNpcID && kv.Value is SkillNpc == false)
				return kv.Value;
		}
        return null;
    }

    public List<CBaseNpc> GetNpcsByID(uint uiNpcID)
    {
        // Collects every non-SkillNpc NPC of the type from all three collections, in the same
        // order as GetNpcTrans. The result is an empty list, never null, when nothing matches.
        List<CBaseNpc> baseNpcList = new List<CBaseNpc>();
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcType == uiNpcID && kv.Value is SkillNpc == false)
                baseNpcList.Add(kv.Value);
        }
        int count = m_npcAddList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_npcAddList[i].NpcType == uiNpcID && m_npcAddList[i] is SkillNpc == false)
                baseNpcList.Add(m_npcAddList[i]);
        }
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
		{
			if (kv.Value.NpcType == uiNpcID && kv.Value is SkillNpc == false)
				baseNpcList.Add(kv.Value);
		} 
        return baseNpcList;
    }

    /// <summary>
    /// Returns the live table; callers enumerating it must not add or remove entries meanwhile.
    /// </summary>
    public Dictionary<uint, CBaseNpc> GetNpcDict()
    {
        return m_npcDict;
    }
	
	
	/// <summary>
	/// 忽略隐形单位
	/// </summary>
    public CBaseNpc GetNearestNpc(CBaseNpc srcNpc, eCheckNpcType checkType, float radius, float angel = 360, bool checkHide = false, bool checkInvincible = false, string tag = null)
    {
        // Only main-table NPCs are candidates; pending and story NPCs are not. The radius doubles
        // as the starting best distance, so only NPCs strictly closer than |radius| can win. Null
        // means no match, or that srcNpc lacks a transform or a scene.
        if (null == srcNpc || srcNpc.GetTransform() == null || srcNpc.CurrBattleScene == null)
            return null;

        CBaseNpc nearestNpc = null;
        float minDis = Mathf.Abs(radius);
        Vector3 nextNpcPos;
        Vector3 srcNpcPos = srcNpc.GetPosition();
        Vector3 srcNpcFwd = srcNpc.GetTransform().forward;
        eNpcGroup srcNpcGroup = srcNpc.NpcGroup;

        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            CBaseNpc nextNpc = kv.Value;
            eNpcGroup nextNpcGroup = nextNpc.NpcGroup;
            // A Friend search by a monster that has a summoner stops at the first entry and
            // returns the summoner, with no distance or filter checks; otherwise only same-group
            // NPCs pass. Enemy searches skip the own group and Neutral, Neutrality keeps only
            // Neutral, and any other checkType applies no group filter.
            if (checkType == eCheckNpcType.Friend)
            {
				///<!--只从召唤npc中获取仇恨对象-->
				if(srcNpc is Monster)
				{
					CBaseNpc summonner = (srcNpc as Monster).SummonerNpc;
					if(summonner != null)
					{
						 nearestNpc = summonner;
						 break; /// forEach中的break 
					}
				}
                if (nextNpcGroup != srcNpcGroup)
                    continue;
            }
            else if (checkType == eCheckNpcType.Emeny)
            {
				if (nextNpcGroup == srcNpcGroup || nextNpcGroup == eNpcGroup.Neutral)
					continue;
			}
			else if (checkType == eCheckNpcType.Neutrality)
			{
				if (nextNpcGroup != eNpcGroup.Neutral)
					continue;
			}
            // Remaining filters: not the source; loaded and with a transform; visible unless
            // checkHide; not invincible unless checkInvincible; not a pet or skill NPC; tag
            // matching when one is given; alive.
            if (nextNpc == srcNpc)
                continue;

            if (nextNpc.LoadComplete == false || nextNpc.GetTransform() == null)
                continue;

            if (nextNpc.IsHide() && checkHide == false)
                continue;

            if (nextNpc.IsInvincibility() && checkInvincible == false)
                continue;

            if (nextNpc.NpcSort == eNpcSort.Pet || nextNpc.NpcSort == eNpcSort.SkillNpc)
                continue;

            if (nextNpc.GetTransform() != null && !string.IsNullOrEmpty(tag) && !nextNpc.GetTransform().gameObject.CompareTag(tag))
                continue;

            if (nextNpc.IsDead())
                continue;

            nextNpcPos = nextNpc.GetPosition();

			// Vector3.Angle yields 0 to 180 degrees from the source's forward, so angel works as a
			// half-angle: 60 accepts a 120-degree cone, and 180 or more accepts every direction,
			// just as 360 does.
			if (angel != 360)//如果非圆形技能
			{
				float caltagAngle = Vector3.Angle(nextNpcPos - srcNpcPos, srcNpcFwd);
				if (caltagAngle > angel)
					continue;
			}

            // The comparison is strict, so on equal distances the earlier candidate is kept.
            float distance = Common.Get2DVecter3Length(srcNpcPos, nextNpc.GetPosition());
            if (distance < minDis)
            {
                nearestNpc = nextNpc;
                minDis = distance;
            }
        }
        return nearestNpc;
    }

    /// <summary>
    /// 失去仇恨对象
    /// </summary>
    public void LoseTarget(CBaseNpc pDeadNpc, bool removeNpc)
    {
        // Every main-table NPC targeting the dead NPC loses that target and its follow transform,
        // and also drops the range entry when removeNpc is set; pending and story NPCs are not
        // touched.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.CurrTarget == pDeadNpc)
            {
                kv.Value.CurrTarget = null;

                if (removeNpc)
                    kv.Value.RemoveRangeNpc(pDeadNpc);

                kv.Value.SetFollowTransform(null);
            }
        }
    }

    /// <summary>
    /// 复活npc
    /// </summary>
    public void ResurrectNpc(CBaseNpc pDeadNpc)
    {
        // Adds the revived NPC back to the range set of every other main-table NPC. The comparison
        // is by index, so the NPC is not added to its own set.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
			if(kv.Value.Index != pDeadNpc.Index)
                kv.Value.AddRangeNpc(pDeadNpc);
        }
    }

	/// <summary>
	/// 更换仇恨对象
	/// </summary>
	public void ReplaceTarget(CBaseNpc pOriginoNne,CBaseNpc pNewBie)
	{
		// Main-table NPCs targeting the old NPC switch to the new one and follow its transform;
		// pNewBie must not be null.
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
		{
			if (kv.Value.CurrTarget == pOriginoNne)
			{
				kv.Value.CurrTarget = pNewBie;
				kv.Value.SetFollowTransform(pNewBie.GetTransform(), false, false);
			}
		}		
	}

	public void ReplaceTargetTrans(CBaseNpc pOriginoNne, Transform trans)
	{
		// Main-table NPCs targeting pOriginoNne keep it as their target but follow the given
		// transform instead.
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
		{
			if (kv.Value.CurrTarget == pOriginoNne)
			{
				kv.Value.CurrTarget = pOriginoNne;
				kv.Value.SetFollowTransform(trans, false, false);
			}
		}		
	}

    /// <summary>
    /// 游戏场景所有npc
    /// </summary>
    public void PauseAllNpc(bool bPause, bool immediately=false)
    {
        // Unlike Pause, this covers all three collections and calls PauseNpc, forwarding
        // immediately; the trigger manager follows the same flag. GameOver and BootyShow call it
        // with immediately set.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            kv.Value.PauseNpc(bPause, immediately);
        }		
		
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
		{
			kv.Value.PauseNpc(bPause, immediately);
		}

		foreach (CBaseNpc baseNpc in m_npcAddList)
		{
			baseNpc.PauseNpc(bPause, immediately);
		}

        SingletonObject<TriggerManager>.GetInst().PauseAlltrigger(bPause);
    }

    /// <summary>
    /// 停止所有npc的位移move
    /// </summary>
    public void StopAllNpcSimpleMove(CBaseNpc except, bool bPause)
    {
        // Stops or resumes simple movement on every NPC in all three collections except the one
        // passed in; a null except affects them all.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value == except) continue;
            kv.Value.StopSimpleMove(bPause);
        }
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
		{
			if (kv.Value == except) continue;
			kv.Value.StopSimpleMove(bPause);
		}
		foreach (CBaseNpc baseNpc in m_npcAddList)
		{
			if (baseNpc == except) continue;
			baseNpc.StopSimpleMove(bPause);
		}
    }

    /// <summary>
    /// 计算召唤的坐标
    /// </summary>
    public Vector3 SummonPosition(Vector3 srcPosition, float radius, bool bIngoreNpc, CBaseNpc exceptNpc, CharacterController collider, float checkSizeLen = 1, bool recountHeight = false)
    {
        // Searches outward from srcPosition for a spot where a summon fits. Each candidate comes
        // from Common.GetJiugongPosition with the current offsets, and every failed check advances
        // them through Common.GetNextOffset. Once circleCount reaches 100, the source position
        // itself is used.
        int xOffsetIndex = 0, zOffsetIndex = 0;
        int circleCount = 0;
        Vector3 result = Vector3.zero;

        Vector3 ColliderScale = Vector3.one;
        Vector3 ColliderCenterOffset = Vector3.zero;
        if (null != collider)
        {
            ColliderScale = collider.transform.localScale;
            ColliderCenterOffset = collider.transform.forward * collider.center.z * ColliderScale.z + collider.transform.right * collider.center.x * ColliderScale.x;
        }

        // The required clearance scales with the collider's local x scale; for example, radius 1
        // with scale 2 needs 2.
        radius *= ColliderScale.x;

        while (true)
        {
            if (circleCount >= 100)
            {
                MyLog.LogError("SummonPosition circleCount >= 20");
                result = srcPosition;
                break;
            }

            result = Common.GetJiugongPosition(xOffsetIndex, zOffsetIndex, srcPosition, checkSizeLen);

            // Rejects a candidate if an obstacle lies on the path from the source. The ray starts
            // 5 units above the source, runs the horizontal distance, and uses the same fixed
            // layer mask as the ring test below.
            Ray ray = new Ray(srcPosition + Vector3.up * 5F, result - srcPosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, Common.Get2DVecter3Length(result, srcPosition), 32768))
            {
                Common.GetNextOffset(ref xOffsetIndex, ref zOffsetIndex, ref circleCount);
                continue;
            }

            // Unless bIngoreNpc is set, a candidate closer than npcRadius + radius + 1 to any
            // living main-table NPC is rejected; radii 0.5 and 1, for example, need at least 2.5.
            // Players whose replacement-model controller is enabled are also checked against that
            // controller's position.
            if (!bIngoreNpc)
            {
                bool bFind = false;
                foreach (CBaseNpc npc in m_npcDict.Values)
                {
                    if (exceptNpc != null && exceptNpc == npc) continue;

                    if (npc.IsDead()) continue;

                    Vector3 npcPos = npc.GetPosition();
                    float npcRadius = npc.CharacterRadius;
                    if (Common.Get2DVecter3Length(npcPos, result) < npcRadius + radius + 1f)
                    {
                        bFind = true;
                        break;
                    }

                    if (npc is BaseBattlePlayer)
                    {
                        BaseBattlePlayer player = (BaseBattlePlayer)npc;
                        CharacterController replaceModelController = player.ReplaceModelController;
                        if (replaceModelController.enabled && Common.Get2DVecter3Length(result, replaceModelController.transform.position) < npcRadius + replaceModelController.radius)
                        {
                            bFind = true;
                            break;
                        }
                    }
                }

                if (bFind)
                {
                    Common.GetNextOffset(ref xOffsetIndex, ref zOffsetIndex, ref circleCount);
                    continue;
                }
            }

            // Casts twelve rays (360 / 30) outward from 5 units above the candidate's collider
            // centre, at 30, 60 and so on up to 360 degrees. Each reaches radius / cos 30°, about
            // 1.155 times the radius; radius 1 gives about 1.155.
            const int preAngleRange = 30; //每30°连线
            const int checkCircleCount = 360 / preAngleRange; //每个圆心点测试
            float getPointRange = radius / Mathf.Cos(preAngleRange * Mathf.Deg2Rad);
            Vector3 centerPos = result + ColliderCenterOffset + Vector3.up * 5;
            Vector3 rangePos = centerPos + Vector3.forward * getPointRange;
            bool bHit = false;
            for (int i = 0; i < checkCircleCount; ++i)
            {
                double hudu = (i + 1) * preAngleRange * Mathf.Deg2Rad;
                Vector3 checkPos = Common.PointRotate(centerPos, rangePos, hudu);
                Ray rayCircle = new Ray(centerPos, checkPos - centerPos);
                RaycastHit rayCircleInfo;
                if (Physics.Raycast(rayCircle, out rayCircleInfo, Common.Get2DVecter3Length(centerPos, checkPos), 32768))
                {
                    bHit = true;
                    break;
                }
            }

            if (bHit)
            {
                Common.GetNextOffset(ref xOffsetIndex, ref zOffsetIndex, ref circleCount);
                continue;
            }
            break;
        }

        // Moved candidates, or any candidate when recountHeight is set, are dropped onto the
        // ground. A downward ray from 5 units above, reaching up to 100 units against another
        // fixed mask, puts the result 0.5 above the hit point; without a hit, the height is
        // unchanged.
        if (result != srcPosition || recountHeight)
        {
            Ray ray = new Ray(result + Vector3.up * 5F, Vector3.down);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 100F, 1024))
                result = new Vector3(result.x, hitInfo.point.y, result.z) + Vector3.up * 0.5f;
        }
        return result;
    }

    /// <summary>
    /// Seeds progress at battle start. For KillAllMonster, UpdateWinProcess would find a count of 0
    /// here and call GameOver, so it is skipped. Every configured loss condition is evaluated with
    /// a current value of "0" against its configured argument.
    /// </summary>
    public void InitProcess()
    {
		//胜利条件(全歼怪物的关卡开局还没有怪物，由击杀检查)
		if (m_pSceneInfo.WinCondition != (int)eBattleWinCondition.KillAllMonster)
			UpdateWinProcess((eBattleWinCondition)m_pSceneInfo.WinCondition, "0");
		
        //失败条件
        string info = string.Empty;
        List<byte> loseConditions = m_pSceneInfo.LoseConditions;
        List<int> loseArgs = m_pSceneInfo.LoseArgs;
        // LoseConditions and LoseArgs are parallel lists, so LoseArgs needs at least as many
        // entries as LoseConditions.
        for (int i = 0, nCount = loseConditions.Count; i < nCount; i++)
        {
            eBattleLoseCondition loseCondition = (eBattleLoseCondition)loseConditions[i];
            UpdateLoseProcess(loseCondition, loseArgs[i].ToString(), "0", ref info);
        }
    }

    public void UpdateWinProcess(eBattleWinCondition winCondition, string arg)
    {
        // Each case turns arg into a "current$max" progress string or ends the battle as won once
        // a threshold is reached. Calls for a condition other than the scene's configured one do
        // nothing.
        string processStr = string.Empty;
        // 只是为了更新数据，所以这里不会有非配置胜利条件的情况啊
        if (m_pSceneInfo.WinCondition == (int)winCondition)
        {
            switch (winCondition)
            {
                case eBattleWinCondition.Wave:
                    {
                        // For example, arg "3" with WinArg[0] 10 gives "3$10"; reaching the last
                        // wave is not checked here.
                        string strMaxWave = m_pSceneInfo.WinArg[0].ToString();
                        processStr = arg + "$" + strMaxWave;
                        break;
                    }
                case eBattleWinCondition.AppointMonsterNum:
					{
						int nAppointMaxNum = m_pSceneInfo.WinArg[0];
                        int nCurrMonsterNum = MyConvert_Convert.ToInt32(arg);
                        // For example, WinArg[0] 20 with arg "20" wins, while "19" only gives
                        // "19$20".
                        if (nCurrMonsterNum >= nAppointMaxNum)
                            GameOver(true, true);

                        processStr = nCurrMonsterNum.ToString() + "$" + nAppointMaxNum.ToString();
                        break;
					}
                case eBattleWinCondition.ComboNum:
					{
						int nAppointMaxNum = m_pSceneInfo.WinArg[0];
                        int nCurrNum = MyConvert_Convert.ToInt32(arg);
						if (nCurrNum >= nAppointMaxNum)
							GameOver(true, true);
						
						processStr = nCurrNum.ToString() + "$" + nAppointMaxNum.ToString();
						break;
					}
                case eBattleWinCondition.KillNpc:
                    {
                        string strNpcType = m_pSceneInfo.WinArg[0].ToString();
                        string killMaxCount = m_pSceneInfo.WinArg[1].ToString();
                        // arg has the form "killedType$hpProgress", and a malformed arg returns at
                        // once. A killed type equal to WinArg[0] wins. "0" in either part means
                        // nothing to report for that part, as in the "0$-1" that GameOver sends.
                        string[] result = arg.Split(new char[] { '$' });
                        if (result.Length != 2)
                        {
                            processStr = "0$" + killMaxCount;
                            return;
                        }

                        string npcKillProcess = result[0];
                        string npcHpProcess = result[1];
                        if (!npcKillProcess.Equals("0") && strNpcType.Equals(npcKillProcess))
                            GameOver(true, true);

                        if (!npcHpProcess.Equals("0"))
                            processStr = npcHpProcess + "$" + killMaxCount;
                        break;
                    }
                case eBattleWinCondition.SurvivalTimeLimit://时间越短越好
                    {
                        int nMaxTime = m_pSceneInfo.WinArg[0];
                        // arg is elapsed seconds, and its truncated value is compared with the
                        // limit: with a limit of 60, an arg of 59.7 leaves 0.3 and 60.2 wins.
                        float fRecordTime = MyConvert_Convert.ToSingle(arg);
                        int ikiiTime = (int)fRecordTime;
                        if (ikiiTime >= nMaxTime)
                        {
                            GameOver(true, true);
                            processStr = "0";
                        }
                        else
                        {
                            float fLeftTime = nMaxTime - fRecordTime;
                            processStr = fLeftTime.ToString();
                        }
                        break;
                    }
                case eBattleWinCondition.ProtectNpc:
                    {
                        // protecNpc[0]=uiNpcType;protectNpc[1]=index
                        if (m_pSceneInfo.WinArg.Count != 2)
                        {
                            MyLog.LogError("map:" + m_pSceneInfo.Key + "...appointArgs.Length != 2");
                        }
                        else
                        {
                            // arg is the current wave, and a wave equal to WinArg[1] as text wins.
                            // Waves 1, 6, 11 and so on (wave % 5 == 1) are stored in ForverData
                            // for the current challenge and show a tip. Every wave is also sent to
                            // the battle info panel.
                            string strTotalCount = m_pSceneInfo.WinArg[1].ToString();
                            processStr = arg + "$" + strTotalCount;
                            if (strTotalCount.Equals(arg))
                                GameOver(true, true);
                            
                            int iCurWave = MyConvert_Convert.ToInt32(arg);
                            if (iCurWave % 5 == 1)
                            {
                                int id = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
                                SingletonObject<AvatarDataManager>.GetInst().ForverData.UpdateWave(id, iCurWave);
                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000026)); //免费治疗
                            }
                            SingletonObject<BattleInfoMediator>.GetInst().SetWave(iCurWave);
                            break;
                        }
                        break;
                    }
				case eBattleWinCondition.KillAllMonster:
					{
						// Wins as soon as no living Evil monster or ghost remains in the main
						// table or the pending list.
						int nMonsterNum = GetMonsterNum();
						if (nMonsterNum <= 0)
							GameOver(true, true);
						
						break;
					}
				case eBattleWinCondition.DamagePerHit:
					{
						// arg is the damage of a single hit; reaching WinArg[0] wins.
						int nMaxTime = m_pSceneInfo.WinArg[0];
						int iCurDamage = MyConvert_Convert.ToInt32(arg);
						if (iCurDamage >= nMaxTime)
						{
							GameOver(true, true);
							processStr = "0";
						}
						break;
					}
            }

        }
    }

    public void UpdateLoseProcess(eBattleLoseCondition loseCondition, string arg)
    {
        // After the game is over, loss updates are ignored. AvatarDead ends the battle whether or
        // not it is configured. Any other condition is evaluated once for each configured slot
        // holding it, with that slot's argument.
        if (m_bGameOver)
            return;

        string loseResult;
        List<byte> loseConditions = m_pSceneInfo.LoseConditions;
        List<int> loseArgs = m_pSceneInfo.LoseArgs;
        if (loseCondition == eBattleLoseCondition.AvatarDead)
        {
            loseResult = string.Empty;
            this.UpdateLoseProcess(loseCondition, "0", arg, ref loseResult);
        }
        else
        {
            for (int i = 0, nCount = loseConditions.Count; i < nCount; i++)
            {
                eBattleLoseCondition currLoseCondition = (eBattleLoseCondition)loseConditions[i];
                if (currLoseCondition == loseCondition)
                {
                    loseResult = string.Empty;
                    this.UpdateLoseProcess(loseCondition, loseArgs[i].ToString(), arg, ref loseResult);
                }
            }
        }
    }
	public void UpdateLoseForTowerDead(eBattleLoseCondition loseCondition, string arg)
	{
		// Same routing as UpdateLoseProcess, but without the game-over guard and without the
		// AvatarDead shortcut, so only configured conditions are evaluated.
		string loseResult;
		List<byte> loseConditions = m_pSceneInfo.LoseConditions;
		List<int> loseArgs = m_pSceneInfo.LoseArgs;
		for (int i = 0, nCount = loseConditions.Count; i < nCount; i++)
		{
			eBattleLoseCondition currLoseCondition = (eBattleLoseCondition)loseConditions[i];
			if (currLoseCondition == loseCondition)
			{
				loseResult = string.Empty;
				this.UpdateLoseProcess(loseCondition, loseArgs[i].ToString(), arg, ref loseResult);
			}
		}
	}

    /// <summary>
    /// defaultArg is the configured limit and arg the current value, both as strings; result
    /// receives a display string. Every loss ends through GameOver(true, false).
    /// </summary>
    private void UpdateLoseProcess(eBattleLoseCondition loseCondition, string defaultArg, string arg, ref string result)
    {
        switch (loseCondition)
        {
            case eBattleLoseCondition.TimeLimit:
                {
                    //每秒更新

                    int nMaxTime = MyConvert_Convert.ToInt32(defaultArg);
                    // For example, a limit of 120 with 45.5 s recorded leaves "74.5"; a recorded
                    // time that truncates to 120 or more loses.
                    float fRecordTime = MyConvert_Convert.ToSingle(arg);
                    int ikiiTime = (int)fRecordTime;
                    if (ikiiTime >= nMaxTime)
                    {
                        GameOver(true, false);
                        result = "0";
                    }
                    else
                    {
                        float fLeftTime = nMaxTime - fRecordTime;
                        result = fLeftTime.ToString();
                    }
                    break;
                }
            case eBattleLoseCondition.BehitLimit:
                {
                    // Loses once the hits taken reach the limit; for example, limit 5 and arg "5".
                    int nMaxBehit = MyConvert_Convert.ToInt32(defaultArg);
                    int nCurBehit = MyConvert_Convert.ToInt32(arg);
                    if (nCurBehit >= nMaxBehit)
                    {
                        GameOver(true, false);
                        result = nCurBehit.ToString();
                    }
                    else
                    {
                        result = nCurBehit.ToString() + "$" + nMaxBehit.ToString();
                    }
                    break;
                }

            case eBattleLoseCondition.AvatarDead:
                {
                    // An avatar death loses unconditionally.
                    result = "1";
                    GameOver(true, false);
                    break;
                }
            case eBattleLoseCondition.NpcDead:
                {
                    string strDieNpcType = arg;
                    // The comparison is on strings, so the dying NPC's type must match the
                    // configured argument exactly as text.
                    if (strDieNpcType.Equals(defaultArg))
                    {
                        GameOver(true, false);
                        result = "1";
                    }
                    else
                    {
                        result = "0";
                    }
                    break;
                }
            case eBattleLoseCondition.AvatarHp:
				{
					long lHp = SingletonObject<Avatar>.GetInst().GetHp();
					long lMaxHp = SingletonObject<Avatar>.GetInst().GetMaxHp();
					// The argument is in ten-thousandths of max HP: 3000 means 30%, so 2900 HP out
					// of 10000 loses and 3000 does not.
					float fPer = MyConvert_Convert.ToInt32(defaultArg);
					if (((float)lHp / (float)lMaxHp) < fPer / 10000)
					{
						GameOver(true, false);
					}
					break;
				}

            case eBattleLoseCondition.MonsterNum:
                {
                    // Loses when too many monsters are alive at once; for example, limit 10 is
                    // reached by 10 living monsters. UpdateMonsterNum feeds this case.
                    int nCurNum = MyConvert_Convert.ToInt32(arg);
                    int nMaxNum = MyConvert_Convert.ToInt32(defaultArg);
                    if (nCurNum >= nMaxNum)
                    {
                        GameOver(true, false);
                        result = nCurNum.ToString();
                    }
                    else
                    {
                        result = nCurNum.ToString() + "$" + nMaxNum.ToString();
                    }
                    break;
                }
			case eBattleLoseCondition.KillInterval:
				{
					// Loses once the time since the last kill reaches the configured interval.
					float nCurTime = MyConvert_Convert.ToSingle(arg);
					float nLoseTime = MyConvert_Convert.ToSingle(defaultArg);
					if (nCurTime >= nLoseTime)
					{
						GameOver(true, false);
					}
					break;
				}
        }
    }

    /// <summary>
    /// 设置游戏场景结束,游戏逻辑结束和游戏结束故事表现
    /// </summary>
    public void GameOver(bool bOver, bool bSuccess = true)
    {
        // 一般到达胜利条件之后，停止刷怪计时器
        if (!m_bBattleWin && bSuccess)
            m_bBattleWin = true;
        
        // With bSuccess set, m_bBattleWin latches before this check, even on a repeated call that
        // then returns here. A call with bOver false clears the game-over flag and immediately
        // resumes all NPCs.
        if (m_bGameOver && bOver)
            return;
        
        if (bSuccess)
        {
            // Pushes final progress for the Wave and KillNpc conditions; each applies only if it
            // is the scene's condition, and with these arguments neither case calls GameOver
            // again.
            UpdateWinProcess(eBattleWinCondition.Wave, "-1");
            UpdateWinProcess(eBattleWinCondition.KillNpc, "0$-1");
			SingletonObject<BattleInfoMediator>.GetInst().Close(null);
        }
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        m_bGameOver = bOver;
        m_bSuccess = bSuccess;

        if (bSuccess)
            avatar.SetFootEffect(false);

        if (bOver)
        {
            if (m_bSuccess)
            {
                // On a win, a fixed buff is added to the avatar and its target is cleared; the
                // talk check then runs before the win presentation starts.
                avatar.AddBuff(9002u, null);

				avatar.CurrTarget = null;

				CheckSpaceBusinessmanTalk(eSpaceTalkCondition.BattleWin);
                //到达胜利条件
                eBattleWinCondition battleWinCondition = (eBattleWinCondition)m_pSceneInfo.WinCondition;
                switch (battleWinCondition)
                {
                    case eBattleWinCondition.KillNpc://击杀指定头目
                        {
                            // killNpc[0]=uiNpcType
                            if (m_pSceneInfo.WinArg.Count != 2)
                            {
                                MyLog.LogError("map:" + m_pSceneInfo.Key + "...appointArgs.Length != 2");
                            }
                            else
                            {
                                // KillNpc win: the camera is unlocked if it is locked, relocked
                                // with m_lockKillBoss as owner, and other camera effects are
                                // paused. It is then aimed at the boss found by GetNpcTrans, if
                                // the boss still has a transform, and back at the avatar before
                                // unlocking and calling PickUpBooty.
                                if (SingletonObject<CCamera>.GetInst().IsLock)
                                    SingletonObject<CCamera>.GetInst().Unlock();

                                SingletonObject<CCamera>.GetInst().Lock(m_lockKillBoss);
                                string strNpcType = m_pSceneInfo.WinArg[0].ToString();
								SingletonObject<CCamera>.GetInst().PauseOtherCameraEffect(eCAMERATYPE.CAMERA_TYPE_SPECIAL_DESRIBE, m_lockKillBoss);
                                uint npcType = MyConvert_Convert.ToUInt32(strNpcType);
                                CBaseNpc boss = GetNpcTrans(npcType);
                                if (boss != null)
                                {
                                    Transform bossTransform = boss.GetTransform();
                                    if (bossTransform != null)
                                    {
                                        GameObject bossObj = bossTransform.gameObject;
                                        SingletonObject<CCamera>.GetInst().SetCameraEffect(m_cameraID, m_lockKillBoss, null, new object[] { bossObj, eCAMERAFOLLOW.DIRECT, false, true });
                                    }
                                }
                                SingletonObject<Avatar>.GetInst().EnterState(eActionState.Idle, false);
                                SingletonObject<CCamera>.GetInst().SetCameraEffect(m_cameraID, m_lockKillBoss, null, new object[] { SingletonObject<Avatar>.GetInst().GetTransform().gameObject, eCAMERAFOLLOW.DIRECT, false, true });
                                SingletonObject<CCamera>.GetInst().Unlock();
                                PickUpBooty();
                                break;
                            }
                            break;
                        }
                    case eBattleWinCondition.Wave:
                    case eBattleWinCondition.AppointMonsterNum:
                    case eBattleWinCondition.SurvivalTimeLimit:
                    case eBattleWinCondition.ProtectNpc:
                    case eBattleWinCondition.ComboNum:
					case eBattleWinCondition.KillAllMonster:
					case eBattleWinCondition.DamagePerHit:
                        // The other listed win conditions close the info panel and go straight to
                        // PickUpBooty; an unlisted condition opens the result panel through
                        // BootyShow instead.
                        SingletonObject<BattleInfoMediator>.GetInst().Close(null);
                        PickUpBooty();
                        break;
                    default:
						SingletonObject<BattleInfoMediator>.GetInst().Close (null);
                        BootyShow();
                        break;
                }
            }
            else
            {
                // On a loss, two camera effects play. The first calls AvatarDieCameraEffect when
                // done, which plays another effect whose end calls BootyShow to open the lose
                // panel.
                SingletonObject<CCamera>.GetInst().SetCameraEffect(6001u, null, new RegisterEvent(AvatarDieCameraEffect), null);
                SingletonObject<CCamera>.GetInst().SetCameraEffect(6002u, null, null);
				CheckSpaceBusinessmanTalk(eSpaceTalkCondition.BattleFail);
            }
        }
        else
        {
            PauseAllNpc(false, true);
        }
    }

    /// <summary>
    /// Plays a further camera effect and passes args on to BootyShow when it completes.
    /// </summary>
    private void EnemyAvatarDieCameraEffect(params object[] args)
    {
        SingletonObject<CCamera>.GetInst().SetCameraEffect(6003u, null, new RegisterEvent(BootyShow), args);
    }

    private void AvatarDieCameraEffect(params object[] args)
    {
        SingletonObject<CCamera>.GetInst().SetCameraEffect(6003u, null, new RegisterEvent(BootyShow), args);
    }

    private void PveAvatarCameraEffect(params object[] args)
    {
        PickUpBooty(null);
    }

    /// <summary>
    /// Chain: wait 0.1 s through UnityCallBackManager; DelayBulletTime plays an effect;
    /// DelayGameOver idles the avatar and plays one more effect whose completion calls PickUpBooty.
    /// </summary>
    private void EnterGameOverCameraEffect(params object[] args)
    {
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.1f, new RegisterEvent(DelayBulletTime), null);
    }

    private void DelayBulletTime(params object[] args)
    {
		SingletonObject<CCamera>.GetInst().SetCameraEffect(1020u, null, new RegisterEvent(DelayGameOver), null);
    }

	private void DelayGameOver(params object[] args)
	{
		SingletonObject<Avatar>.GetInst().EnterState(eActionState.Idle, false);
		SingletonObject<CCamera>.GetInst().SetCameraEffect(1050u, null, new RegisterEvent(PickUpBooty), null);
	}

    private void EnterGameOverStory(params object[] args)
    {
		ShowBattleResult();
    }

    private void PickUpBooty(params object[] args)
    {
        // A win goes through EnterGameOverStory to ShowBattleResult; a loss opens the result panel
        // directly through BootyShow.
        if (m_bSuccess)
        {
            EnterGameOverStory();
        }
        else
        {
            BootyShow();
        }
    }

    private void ShowBattleResult(params object[] args)
    {
		// Ends AI control of the avatar and shows the result word for the recorded outcome.
		SingletonObject<Avatar>.GetInst().Trusteeship = false;
		SingletonObject<FlywordMediator>.GetInst().ResultGame(m_bSuccess, FlyWordType.ResultWord);
    }

    /// <summary>
    /// 显示胜利、失败——战利品领取界面
    /// </summary>
	public void BootyShow(params object[] args)
    {
        // Acts at most once until Release or SetBootyShow clears the flag, and does nothing unless
        // the game is over.
        if (m_bBootyShow) return;
        m_bBootyShow = true;
        // Freezes all NPCs immediately, closes the player info panel if it is open, and opens the
        // win or lose panel according to m_bSuccess.
        if (m_bGameOver)
        {
            // 游戏结束
            PauseAllNpc(true, true);
			//关闭人物
            if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
            {
				SingletonObject<PlayerInfoMediator>.GetInst().Close(null);
            }

            if (m_bSuccess)
            {
                //OPEN BATTLE RESULT_PANEL
				SingletonObject<BattleResultWinMediator>.GetInst().Open(null);
            }
            else
            {
				SingletonObject<BattleResultLoseMediator>.GetInst().Open(null);

            }

        }
    }

    /// <summary>
    /// 游戏场景是否结束（Over表示这个）
    /// </summary>
    public bool IsGameOver()
    {
        return m_bGameOver;
    }

    /// <summary>
    /// 车轮战
    /// </summary>
    public bool IsExpertBattle()
    {
        if (m_pSceneInfo == null)
            return false;
        // Expert battles are recognised by scene key alone: integer division by 10,000,000 must
        // give 3, so 30000012 qualifies while 29999999 and 40000000 do not.
        return m_pSceneInfo.Key / 10000000 == 3;
    }

    private void DelayRemoveNpc(uint id)
    {
        // Takes an index out of the main table and its soul-link groups, or else out of the story
        // table. The NPC itself is not released here.
        if (m_npcDict != null)
        {
            if (m_npcDict.ContainsKey(id))
            {
                RemoveSoulLinkNpc(m_npcDict[id]);
                m_npcDict.Remove(id);
			}
			else
			{
				if(m_gameStoryNpc.ContainsKey(id))
					m_gameStoryNpc.Remove(id);
			}
        }
    }

    public override void Update()
    {
        // Per-frame order: triggers tick only while the game runs; main-table NPCs update; queued
        // deletions are released and removed; pending NPCs move into the table; mechanism objects
        // and story NPCs update; then drops and the talk timer. A pending NPC therefore gets its
        // first Update on the following frame.
        base.Update();
        if (!m_bGameOver)
        {
            ForUpdate();
        }

        if (m_npcDict.Count > 0)
        {
            foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
            {
                kv.Value.Update();
            }
        }

        int deleteCount = m_npcDeleteList.Count;
        for (int i = 0; i < deleteCount; i++)
        {
            uint id = m_npcDeleteList[i];
			// Indices found in neither table are skipped; for example, one queued twice is handled
			// the first time only.
			if(m_npcDict.ContainsKey(id))
			{
				m_npcDict[id].Release(eObjectDestroyType.Memory);
				DelayRemoveNpc(id);
			}
			else if(m_gameStoryNpc.ContainsKey(id)){
				m_gameStoryNpc[id].Release(eObjectDestroyType.Memory);
				DelayRemoveNpc(id);
			}
        }
        if (deleteCount > 0)
            m_npcDeleteList.Clear();

        int npcAdCount = m_npcAddList.Count;
        for (int i = 0; i < npcAdCount; ++i)
        {
            CBaseNpc npc = m_npcAddList[i];
            // A pending NPC whose index already exists replaces the old entry. The old one leaves
            // the table and its soul links without being released, and then the new one is added.
            if (!m_npcDict.ContainsKey(npc.Index))
                m_npcDict.Add(npc.Index, npc);
            else
            {
                DelayRemoveNpc(npc.Index);
                m_npcDict.Add(npc.Index, npc);
            }
        }

        if (npcAdCount > 0)
            m_npcAddList.Clear();

		// Mechanism objects update every frame, including after the game is over.
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_mechanismDirect)
		{
			kv.Value.Update();
		}

        if (m_gameStoryNpc.Count > 0)
        {
            foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
            {
                kv.Value.Update();
            }
        }
        SingletonObject<CDropObjectManager>.GetInst().Update();
		CheckSpaceTime();
    }

    private void ForUpdate()
    {
        SingletonObject<TriggerManager>.GetInst().Update();
    }

    public override void Release()
    {
        // Releases and clears everything in the main, mechanism and story tables, then resets the
        // battle-related shared managers, empties the material caches and releases the mediators'
        // floating UI.
        base.Release();
        m_bBootyShow = false;
        m_battleType = eBattleType.None;
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            kv.Value.Release(eObjectDestroyType.Memory);
        }
        m_npcDict.Clear();
        m_soulLinkNpc.Clear();
		//释放互动对象
		foreach (KeyValuePair<uint, CBaseNpc> kv in m_mechanismDirect)
		{
			kv.Value.Release(eObjectDestroyType.Memory);
		}
		m_mechanismDirect.Clear();
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_gameStoryNpc)
        {
            kv.Value.Release(eObjectDestroyType.Memory);
        }
        m_gameStoryNpc.Clear();
        SingletonObject<TriggerManager>.GetInst().Release();
        SingletonObject<CDropObjectManager>.GetInst().Release();
        SingletonObject<RainOrSnow>.GetInst().SetLeaveState();
        SingletonObject<CGameConfig>.GetInst().ClearOuttimeQueue();
		SingletonObject<UnityCallBackManager>.GetInst ().ClearCallBack ();
        RemoveCommonMaterial();
		SingletonObject<BattleInfoMediator>.GetInst().ClearSpecialList();
        SingletonObject<BattleGetItemMediiator>.GetInst().ReleaseAll();
        SingletonObject<FlywordMediator>.GetInst().ReleaseAll();
        SingletonObject<SlowTipMediator>.GetInst().ReleaseAll();
    }

    /// <summary>
    ///<para>三维点到二维直线上的的投影</para> 
    /// </summary>
    /// <param name="point">空间点</param>
    /// <param name="linestart">空间线起点</param>
    /// <param name="lineend">空间线终点</param>
    /// <returns>投影点</returns>
    private Vector3 MapPointToLine2D(Vector3 point, Vector3 linestart, Vector3 lineend)
    {

        // Projects the point onto the line through linestart and lineend in the x–z plane, keeping
        // the point's y. Both numerators are divided by the segment's squared x–z length, which is
        // zero when the ends coincide in x and z. Example: start (0, 0), end (2, 0) and point (1,
        // 5) in x–z give _x = 4 and _z = 0 over 4, so the result is (1, y, 0).
        float x_k = point.x;
        float z_k = point.z;

        float x1 = linestart.x;
        float z1 = linestart.z;
        float x2 = lineend.x;
        float z2 = lineend.z;

        float _x = ((x2 - x1) * z2 + (x1 - x2) * z1) * z_k + x1 * z2 * z2 + (-x2 - x1) * z1 * z2 + x2 * z1 * z1 + (x2 * x2 - 2 * x1 * x2 + x1 * x1) * x_k;
        float x = _x / (z2 * z2 - 2 * z1 * z2 + z1 * z1 + x2 * x2 - 2 * x1 * x2 + x1 * x1);

        float _z = (z2 * z2 - 2 * z1 * z2 + z1 * z1) * z_k + ((x2 - x1) * x_k - x1 * x2 + x1 * x1) * z2 + ((x1 - x2) * x_k + x2 * x2 - x1 * x2) * z1;
        float z = _z / (z2 * z2 - 2 * z1 * z2 + z1 * z1 + x2 * x2 - 2 * x1 * x2 + x1 * x1);

        Vector3 vec = new Vector3(x, point.y, z);
        return vec;
    }

	/// <summary>
	/// Gets the mechanism.
	/// </summary>
	/// <returns>The mechanism.</returns>
	/// <param name="index">Index.</param>
	public CBaseNpc GetMechanism(uint index)
	{
		// Returns null for unknown indices; GetNpc does not search mechanism objects, so they are
		// only found here.
		if (m_mechanismDirect.ContainsKey(index))
			return m_mechanismDirect[index];
		return null;
	}

	/// <summary>
	/// Gets the mechanism direct.
	/// </summary>
	/// <returns>The mechanism direct.</returns>
	public Dictionary<uint, CBaseNpc> GetMechanismDirect()
	{
		return m_mechanismDirect;
	}

    public CBaseNpc GetGameStoryNpc(uint index)
    {
        if (m_gameStoryNpc.ContainsKey(index))
            return m_gameStoryNpc[index];
        return null;
    }

    public Dictionary<uint,CBaseNpc> GetGameStoryDirect()
    {
        return m_gameStoryNpc;
    }


    public CBaseNpc GetProtectNpc()
    {
        // Matches the tag set by CreateProtectNpc but searches only the main table, so a protect
        // NPC that is still pending is not found; ProtectNpc holds the reference from creation
        // instead.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcTag.Equals("ProtectNpc"))
                return kv.Value;
        }

        return null;
    }

	public Material GetMonsterCommonMaterial(uint npcID, bool isWeapon)
	{
		// Materials are cached per NPC type, separately for body and weapon, for the life of the
		// scene; Release empties both caches.
		if (isWeapon)
		{
			if (m_monsterWeaponCommonMaterial.ContainsKey(npcID))
				return m_monsterWeaponCommonMaterial[npcID];
		}
		else
		{
			if (m_monsterCommonMaterial.ContainsKey(npcID))
				return m_monsterCommonMaterial[npcID];	
		}
		return null;
	}

	public void AddMonsterCommonMaterial(uint npcID, bool isWeapon, Material material)
	{
		// The first material stored for a type is kept; later ones are ignored.
		if (isWeapon)
		{
			if (m_monsterWeaponCommonMaterial.ContainsKey(npcID))
				return;
			m_monsterWeaponCommonMaterial.Add(npcID, material);
		}
		else
		{
			if (m_monsterCommonMaterial.ContainsKey(npcID))
				return;
			m_monsterCommonMaterial.Add(npcID, material);			
		}
	}

	void RemoveCommonMaterial()
	{
		m_monsterWeaponCommonMaterial.Clear();
		m_monsterCommonMaterial.Clear();
	}

    public List<CBaseNpc> GetSouLinkNpcs(eNpcGroup npcGroup)
    {
        // Returns the live list for a group, or null when no NPC of that group has been added
        // since the last Release.
        if (m_soulLinkNpc.ContainsKey(npcGroup))
            return m_soulLinkNpc[npcGroup];
        return null;
    }

    /// <summary>
    /// The group is read when the NPC is added; each group list holds an NPC at most once.
    /// </summary>
    public void AddSoulLinkNpc(CBaseNpc pNpc)
    {
        if (m_soulLinkNpc.ContainsKey(pNpc.NpcGroup))
        {
            if (!m_soulLinkNpc[pNpc.NpcGroup].Contains(pNpc))
                m_soulLinkNpc[pNpc.NpcGroup].Add(pNpc);
        }
        else
        {
            List<CBaseNpc> baseNpc = new List<CBaseNpc>();
            baseNpc.Add(pNpc);
            m_soulLinkNpc.Add(pNpc.NpcGroup, baseNpc);
        }
    }

    public void RemoveSoulLinkNpc(CBaseNpc pNpc)
    {

        // Removes the NPC from every group list, whichever group it belongs to now.
        foreach (KeyValuePair<eNpcGroup, List<CBaseNpc>> kv in m_soulLinkNpc)
        {
            if (kv.Value.Contains(pNpc))
                kv.Value.Remove(pNpc);
        }
    }

    public Mercenary GetMercenary()
    {
        // Returns the first mercenary in the main table; a mercenary that is still pending is not
        // found.
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.NpcSort == eNpcSort.Mercenary)
                return (Mercenary)kv.Value;
        }
        return null;
    }

    public void GroupAttack(CBaseNpc leaderMonster, CBaseNpc target, float radius)
    {
        // Every main-table Monster-sort NPC without a target, within radius of the leader by
        // Common.GetHorizontalDis (inclusive), takes the given target; the leader itself qualifies
        // if it has no target.
        Vector3 leaderPos = leaderMonster.GetPosition();
        foreach (KeyValuePair<uint, CBaseNpc> kv in m_npcDict)
        {
            if (kv.Value.CurrTarget != null)
                continue;

            if (kv.Value.NpcSort == eNpcSort.Monster && Common.GetHorizontalDis(kv.Value.GetPosition(), leaderPos) <= radius)
                kv.Value.CurrTarget = target;
        }
    }

	/// <summary>
	/// 是否禁止召唤物
	/// </summary>
	/// <returns><c>true</c>, 禁止, <c>false</c> 允许.</returns>
	public bool IsForbidSummon()
	{
		// Summoning is forbidden if either the scene's static content or the global game config
		// forbids it.
		if (SceneContent.ForbiddenSummon == true) return true;
		if (SingletonObject<CGameConfig>.GetInst().ForbidSummon == true) return true;
		return false;
	}

	/// <summary>
	/// Talk interval in seconds; m_totalTime grows by this amount on each expiry, so it counts in
	/// 15-second steps.
	/// </summary>
	float m_spaceIntervalTime = 15f;
	Timer m_spaceTimer = null;
	float m_totalTime = 0;

	private void InitSpaceCrack()
	{
		if (m_spaceTimer == null)
			m_spaceTimer = new Timer();
		// Called from Init: reuses the timer object and resets the accumulated time.
		m_spaceTimer.SetTimer(m_spaceIntervalTime);
		m_totalTime = 0;
	}

	public void CheckSpaceTime()
	{
        // Each expiry adds 15 s, so the third expiry makes 45. Time keeps accruing after the game
        // is over, but time-based talk only triggers while the battle runs.
        if (m_spaceTimer != null && m_spaceTimer.IsExpired(true))
        {
            m_totalTime += m_spaceIntervalTime;
            if (!m_bGameOver)
                CheckSpaceBusinessmanTalk(eSpaceTalkCondition.Time);
        }
	}
	/// <summary>
	/// Checks the space businessman talk.
	/// </summary>
	/// <param name="condition">Condition.</param>
	public void CheckSpaceBusinessmanTalk(eSpaceTalkCondition condition)
	{
		// Only PhypleMap battles with a businessman present produce talk.
		if (BattleType != eBattleType.PhypleMap)
			return;
		if (!SingletonObject<AvatarDataManager>.GetInst().ExistSpaceBusinessman)
			return;
		Dictionary<int, SpaceTalkContent> dictList = HolderManager.m_SpaceTalkHolder.GetDict();
		List<SpaceTalkContent> list = new List<SpaceTalkContent>();
		foreach (var value in dictList)
		{
			if (value.Value.Condition == (int)condition)
			{
				switch (condition)
				{
				case eSpaceTalkCondition.Time:
					// Time entries match when the accumulated time lies within [Args[0], Args[1]],
					// inclusive: Args 30 and 60 match at 30, 45 and 60. Win and fail entries
					// always match their own condition.
					if (value.Value.Args[0] <= this.m_totalTime && this.m_totalTime <= value.Value.Args[1])
						list.Add(value.Value);
					break;
				case eSpaceTalkCondition.BattleWin:
				case eSpaceTalkCondition.BattleFail:
					list.Add(value.Value);
					break;
				}
			}
		}
		if (list.Count > 0)
		{			
			// One matching entry is chosen uniformly at random.
			int index = UnityEngine.Random.Range(0, list.Count);
			SpaceTalkContent content = list[index];
            // A non-zero Award[0] only acts as a switch: it grants a fixed item in quantity
            // Award[1] and shows the award.
            if (content.Award[0] != 0)
            {
                ItemData itemData = SingletonObject<ItemManager>.GetInst().AddItem(49000108, content.Award[1], string.Empty, false);
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(49000108, itemData.Quality, content.Award[1]);
            }
			if (condition == eSpaceTalkCondition.BattleWin)
			{
				// After a win, if shop time remains, a pending refresh is counted; otherwise the
				// shop refreshes now.
				if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSpaceShopTime > 0)
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SpaceRefreshNum++;
				else
					SingletonObject<SpaceShopManager>.GetInst().RefreshSpaceShop();
			}
			// The chosen entry's text is shown whether or not it carried an award.
			SingletonObject<BulletScreenDialog>.GetInst().AddText(Common.GetText(content.TextID));
		}
	}
}
