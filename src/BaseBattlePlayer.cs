/*
 * Base of the player-like fighters, Avatar and its clone Ghost. It adds to CBaseNpc the player
 * row (PlayerContent: model, normal and roll skills), the hero's active skills (m_skillList: a
 * cast spends its mp or hp cost and starts its cooldown), commands
 * (UseSkill starts a skill through the state machine, RunTo runs to a point), auto-battle
 * (Trusteeship: the AI drives the player each frame) and the per-second hp/mp recovery from the
 * card (ATTR_HPRECOVER_VALUE, ATTR_MPRECOVER_VALUE).
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBattlePlayer : CBaseNpc
{
    /// <summary>
    /// The player row. When npcTypeID has no row this is null, and speed, model, normal skill,
    /// animation speeds, death act and name fall back.
    /// </summary>
    protected PlayerContent m_pPlayerLoader;
    /// <summary>
    /// Active skills with their upgrade info and cooldowns. The list is filled from the save in
    /// InitPlayer, and also by AddSkill and UpdateEquipExtraSkill.
    /// </summary>
    protected List<CInitiativeSkill> m_skillList = new List<CInitiativeSkill>();
    /// <summary>
    /// Skill ids that UpdateEquipExtraSkill adds to m_skillList when they are missing.
    /// </summary>
    protected List<int> m_extraSkill2List = new List<int>();
    protected List<Dragonshard> m_DragonshardList = new List<Dragonshard>();
    protected List<int> m_eatUnActiveSkillList = new List<int>();
    protected List<CBaseNpc> m_targetList = new List<CBaseNpc>();
    protected MeshRenderer[] m_mrs;
    /// <summary>
    /// Hp as a fraction of max hp. AddHp sets it, death sets it to 0, and Resurrect and InitPlayer
    /// set it back to 1.0.
    /// </summary>
    protected double m_avatarLifePercent = 1.0;
    /// <summary>
    /// Recovery tick whose period InitPlayer sets from the passive skills.
    /// </summary>
    protected Timer m_secondTimer = new Timer();
    /// <summary>
    /// A disabled controller on its own ReplaceModel object. It is made only on the first
    /// InitPlayer and kept across later ones.
    /// </summary>
    protected CharacterController m_replaceModelController;
    protected Pet m_pPet;

    /// <summary>
    /// Set by the RunTo command and cleared when the destination is reached or dropped.
    /// </summary>
    private bool m_bRunTo = false;
    private Vector3 m_destPosition = Vector3.zero;
    private float m_fAttackRange = 0f;
    private int m_nNormalSkillCount = 0;
    private bool m_bFootEffect = false;
    private float m_fAlpha = 1f;

    public BaseBattlePlayer()
    {
    }

    public bool ApplyRootMotion
    {
        // Reads false while no animator is bound; setting it without an animator does nothing.
        get { return m_pAnimator != null && m_pAnimator.ApplyRootMotion; }
        set
        {
            if (m_pAnimator != null)
                m_pAnimator.ApplyRootMotion = value;
        }
    }

    /// <summary>The player's normal attack.</summary>
    public uint DefaultSkillID
    {
        // Returns 0 when there is no player row.
        get { return m_pPlayerLoader != null ? (uint)m_pPlayerLoader.NormalSkill : 0u; }
    }

    /// <summary>The skill auto-attacks use: the normal attack.</summary>
    public uint attackID
    {
        get { return DefaultSkillID; }
    }

    public Vector3 NextPosition { get; set; }
    public bool IsPauseMove { get; set; }
    public bool Chase { get; set; }
    public Vector3 LastUpdatePosition { get; set; }
    public List<Dragonshard> DragonshardList { get { return m_DragonshardList; } }
    public List<int> EatUnActiveSkillList { get { return m_eatUnActiveSkillList; } }
    public List<CInitiativeSkill> SkillList { get { return m_skillList; } }
    public CharacterController ReplaceModelController { get { return m_replaceModelController; } }

    // ------------------------------------------------------------------ creation

    public virtual void InitPlayer(BattleScene battlescene, uint index, uint npcTypeID, ushort wLevel, eNpcSort sort, Vector3 position, Quaternion rotation, eNpcGroup group, int layer, string tag = "Avatar")
    {
        // Every per-fight field is reset here, while the null checks below keep the AI and the
        // replacement controller when InitPlayer runs again. The row must be looked up before the
        // speeds, skills and card that use it, and CreateNpc comes last.
        m_pBattleScene = battlescene;
        m_uiIndex = index;
        m_uiNpcType = npcTypeID;
        m_nLevel = wLevel;
        m_eSort = sort;
        m_eGroup = group;
        m_nLayer = layer;
        m_strTag = tag;
        m_bDead = false;
        m_bPause = false;
        m_bLoadComplete = false;
        IsPauseMove = false;
        m_bRunTo = false;
        m_avatarLifePercent = 1.0;
        m_pCurrTarget = null;
        m_pPlayerLoader = HolderManager.m_PlayerHolder.GetStaticInfo(npcTypeID);
        // The first speed is half the row's m_moveSpeed and the second is the full value, so 6
        // gives 3 and 6.
        if (m_pPlayerLoader != null)
            SetOrigionSpeed(m_pPlayerLoader.m_moveSpeed / 2f, m_pPlayerLoader.m_moveSpeed);
        if (m_pAI == null)
            m_pAI = new CNpcAI(this);

        if (m_replaceModelController == null)
        {
            GameObject replace = new GameObject("ReplaceModel");
            m_replaceModelController = replace.AddComponent<CharacterController>();
            m_replaceModelController.enabled = false;
        }

        // The hero's active skills (SkillType 1) as the save keeps them, each with its upgrade row and level.
        m_skillList.Clear();
        List<SkillData> skills = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for (int i = 0; i < skills.Count; i++)
        {
            SkillUpContent loader = HolderManager.m_SkillUpHolder.GetStaticInfo(skills[i].SkillUpID);
            // Rows of another SkillType or without skill ids are skipped, and only the first
            // SkillId of a row is used.
            if (loader != null && loader.SkillType == 1 && loader.SkillId.Count > 0)
                m_skillList.Add(new CInitiativeSkill((uint)loader.SkillId[0], new CSkillupInfo(skills[i].Level, loader, this)));
        }

        InitCharacterCard(wLevel);
        // The one-second tick is shortened by the passive sum taken as a fraction of 10000. A sum
        // of 2000 gives 1 × (1 − 0.2) = 0.8 s.
        m_secondTimer.SetTimer(1f * (1 - GetSelfChangeIntervalTime() / 10000f));
        // Idle is entered before the model exists, and BuildAnimator enters it again once the
        // model has loaded.
        EnterState(eActionState.Idle, true);
        CreateNpc(position, rotation);
    }

    /// <summary>
    /// The avatar takes its card from AvatarDataManager; a clone arrives with its card set; any
    /// other player builds one from its row (Hp, Mp, Attack, Defence).
    /// </summary>
    public override void InitCharacterCard(int wLevel)
    {
        if (m_eSort == eNpcSort.Avatar)
        {
            m_pOriginCard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
        }
        else if (m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXHP) <= 0 && m_pPlayerLoader != null)
        {
            // Only reached when the card has no max hp yet, so a card that already has max hp is
            // left as it is.
            stCharacterCard card = new stCharacterCard(false);
            card.SetAttr(EnumAttr.ATTR_MAXHP, m_pPlayerLoader.Hp);
            card.SetAttr(EnumAttr.ATTR_MAXMP, m_pPlayerLoader.Mp);
            card.SetAttr(EnumAttr.ATTR_ATTACK, m_pPlayerLoader.Attack);
            card.SetAttr(EnumAttr.ATTR_DEFENSE, m_pPlayerLoader.Defence);
            m_pOriginCard = card;
            base.InitCharacterCard(wLevel);
            // The new card starts full. The other branches leave hp and mp as the base sets them.
            SetHp(GetMaxHp());
            SetMp(GetMaxMp());
            return;
        }
        base.InitCharacterCard(wLevel);
    }

    public void UpdateOriginCard(stCharacterCard card)
    {
        m_pOriginCard = card;
        UpdateBuffAttr();
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        // Without a player row there is no model path, so nothing is loaded and LoadNpcCompleted
        // is not called from here.
        if (m_pPlayerLoader == null)
            return;
        LoadModel(m_pPlayerLoader.ModelPath, m_nLayer, position, rotation);
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        // A failed load leaves the fighter without a model.
        if (o == null)
            return;
        base.LoadNpcCompleted(o, args);
        // The controller and animator are added when the loaded model lacks them, so both exist
        // before the collider is set and BuildAnimator runs.
        if (m_characterController == null)
            m_characterController = o.AddComponent<CharacterController>();
        SetCollider(m_characterController, 0f, true);
        Animator animator = o.GetComponent<Animator>();
        if (animator == null)
            animator = o.AddComponent<Animator>();
        BuildAnimator(animator);
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);
        // Re-enters Idle now that the animator exists.
        EnterState(eActionState.Idle, true);
    }

    public virtual void ChangeModel(CObject model, CAnimator anim)
    {
        if (model == null)
            return;
        // Only swaps the model, transform and animator references; the previous model is not
        // released here.
        m_pNpcObj = model;
        m_myTrans = model.transform;
        m_pAnimator = anim;
    }

    public void BindPet(Pet pet)
    {
        // Passing null clears the pet but leaves the old pet's Owner unchanged.
        m_pPet = pet;
        if (pet != null)
            pet.Owner = this;
    }

    // ------------------------------------------------------------------ per frame

    public override void Update()
    {
        // The base update runs even while paused or dead; recovery, running and AI do not.
        base.Update();
        if (m_bPause || IsDead())
            return;

        // Each tick recovers the card's per-tick values, but only while below the maximum. For
        // example, hp 900 of 1000 with a recovery of 50 becomes 950.
        if (m_secondTimer.IsExpired(true))
        {
            long hpRecover = (long)m_pCard.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
            long mpRecover = (long)m_pCard.GetAttr(EnumAttr.ATTR_MPRECOVER_VALUE);
            if (hpRecover > 0 && m_nHp < GetMaxHp())
                AddHp(hpRecover, false, null, false);
            if (mpRecover > 0 && m_nMp < GetMaxMp())
                AddMp(mpRecover);
        }

        if (m_bRunTo && !IsPauseMove && m_myTrans != null)
        {
            // Direction is taken on the ground plane, and the current height is kept when
            // snapping.
            Vector3 dir = m_destPosition - m_myTrans.position;
            dir.y = 0;
            float step = GetMaxMoveSpeed() * Time.deltaTime;
            // Snaps onto the destination when this frame's step would reach or pass it. For
            // example, with 0.3 left, speed 6 and a 0.05 s frame the step is 0.3, so the player
            // snaps. A speed of zero also ends the run instead of leaving it stuck.
            if (dir.magnitude <= step || step <= 0)
            {
                SetPosition(new Vector3(m_destPosition.x, m_myTrans.position.y, m_destPosition.z), false);
                UpdateDestPosition();
            }
            else
            {
                UpdateTurn(dir, true);
                SimpleMove(dir, GetMaxMoveSpeed());
            }
        }

        // The AI drives the player only while trusteeship is on and movement is not paused.
        if (Trusteeship && m_pAI != null && !IsPauseMove)
            m_pAI.Update();

        // Recorded after movement, so it holds this frame's final position.
        if (m_myTrans != null)
            LastUpdatePosition = m_myTrans.position;
    }

    public override float GetMaxMoveSpeed()
    {
        // The run speed is scaled by the card's speed attribute, so 6 × 1.2 = 7.2. A zero or
        // negative attribute falls back to the plain run speed.
        float speed = m_fRunSpeed * (float)m_pCard.GetAttr(EnumAttr.ATTR_SPEED);
        return speed > 0 ? speed : m_fRunSpeed;
    }

    // ------------------------------------------------------------------ control

    public eCommandReply Command(eCommandType type, UseSkillCommandArg arg)
    {
        // Refused when the player cannot be controlled or is already in a skill. A normal attack
        // is counted before the cast, even if the cast then fails.
        if (type != eCommandType.UseSkill || !CanUseSkillManully(true))
            return eCommandReply.No;
        if (arg.SkillID == DefaultSkillID)
            CountingNormalSkill();
        return UseSkill(arg.SkillID, arg.Targets) ? eCommandReply.YesSir : eCommandReply.No;
    }

    public eCommandReply Command(eCommandType type, RunToCommandArg arg)
    {
        if (type != eCommandType.RunTo || IsNotCtrl())
            return eCommandReply.No;
        // While a skill is playing, only a RunTo that may abort it is accepted.
        if (!NotInAction() && !arg.CanAbort)
            return eCommandReply.No;
        // From here, Update moves the player toward the destination each frame until it arrives.
        m_destPosition = arg.Position;
        m_bRunTo = true;
        EnterState(eActionState.Run, false);
        return eCommandReply.YesSir;
    }

    /// <summary>
    /// An active skill of the list casts only when its cooldown is over and its cost is there
    /// (SkillManager.IsMpEnough); the cast spends the cost (CostType 1, 2 mp, 3, 4 hp) and starts
    /// the skill row's cooldown, which the avatar's skill bar shows. Other skills (the normal attack, rolls) cast freely.
    /// </summary>
    public override bool UseSkill(uint uiSkillID, List<CBaseNpc> targets)
    {
        // Only list skills that have upgrade info go through cost and cooldown. Equipment extras
        // added with null info fall through to the base cast like the normal attack.
        CInitiativeSkill skill = m_skillList.Find(s => s.GetSkillID() == uiSkillID && s.GetSkillUpInfo() != null);
        if (skill == null)
            return base.UseSkill(uiSkillID, targets);
        int cost = skill.GetSkillUpInfo().GetCostValue();
        // Cost types up to MaxMp are paid in mp, and higher types in hp.
        bool byMp = skill.GetSkillUpInfo().skilluploader.CostType <= (byte)eSkillUpCostType.MaxMp;
        // The checks run in order: cooldown, then cost, then the base cast. The cost is paid and
        // the cooldown started only when the base cast succeeds.
        if (skill.CD > 0 || !SkillManager.IsMpEnough(skill.GetSkillUpInfo(), this) || !base.UseSkill(uiSkillID, targets))
            return false;
        if (byMp)
            AddMp(-cost);
        else
            AddHp(-cost);
        skill.CD = skill.GetSkillInfo().CD;
        // The skill bar is updated only for eNpcSort.Avatar; other players keep the cooldown on
        // the skill alone.
        if (m_eSort == eNpcSort.Avatar)
            SingletonObject<SkillBarMediator>.GetInst().SetSkillCD(uiSkillID, skill.CD);
        return true;
    }

    public void DoUseSkillEvent(UseSkillCommandArg arg)
    {
        // Casts directly, without the control and action checks that Command makes, and ignores
        // the result.
        UseSkill(arg.SkillID, arg.Targets);
    }

    /// <summary>Dead, paused or held still: the player takes no orders.</summary>
    public bool IsNotCtrl()
    {
        return IsDead() || m_bPause || IsPauseMove;
    }

    /// <summary>Not busy with a skill.</summary>
    public bool NotInAction()
    {
        return m_stateMgr.GetCurrActState() != eActionState.Skill;
    }

    public bool CanUseSkillManully(bool bCheckAction)
    {
        if (IsNotCtrl())
            return false;
        // With bCheckAction false, a cast is allowed while another skill is playing.
        return !bCheckAction || NotInAction();
    }

    public bool CanUseNormalAttackManully()
    {
        // Unlike CanUseSkillManully(true), the current action state is ignored here.
        return !IsNotCtrl();
    }

    /// <summary>With an enemy near, the player turns to the point; otherwise it runs there.</summary>
    public void CheckRotateOrRun(Vector3 target, bool bHasEnemy, bool bUsePathFinding)
    {
        if (m_myTrans == null)
            return;
        if (bHasEnemy)
            UpdateTurn(target - m_myTrans.position, true);
        else
            Command(eCommandType.RunTo, new RunToCommandArg(target));
    }

    public bool OnHoldClick(Vector3 hitPosition, bool bUsePathFinding)
    {
        if (IsNotCtrl())
            return false;
        // Returns true only if the RunTo command was accepted.
        return Command(eCommandType.RunTo, new RunToCommandArg(hitPosition)) == eCommandReply.YesSir;
    }

    public void UpdateTurn(Vector3 dir, bool bImmediately, bool bForce = false)
    {
        // bForce turns the model even when CanTurn is false.
        if (m_myTrans == null || (!CanTurn && !bForce))
            return;
        dir.y = 0;
        // Once y is dropped, a vertical or zero direction has no heading, so the rotation is left
        // as it is.
        if (dir == Vector3.zero)
            return;
        m_myTrans.rotation = Quaternion.LookRotation(dir);
    }

    public void SetPosition(Vector3 position, bool bResetDest)
    {
        if (m_myTrans != null)
            m_myTrans.position = position;
        // Passing true also ends any RunTo and leaves the Run state.
        if (bResetDest)
            UpdateDestPosition();
    }

    /// <summary>Drops the run destination; a running player stops.</summary>
    public void UpdateDestPosition()
    {
        m_bRunTo = false;
        NextPosition = Vector3.zero;
        // Only a Run state is changed to Idle; a skill or any other state keeps going.
        if (m_stateMgr.GetCurrActState() == eActionState.Run)
            EnterState(eActionState.Idle, false);
    }

    public void PauseMoveBehave(bool bPause, bool bStopNow)
    {
        IsPauseMove = bPause;
        // Pausing without bStopNow keeps the destination, so Update resumes the run when
        // IsPauseMove is cleared.
        if (bPause && bStopNow)
        {
            UpdateDestPosition();
            // UpdateDestPosition only leaves Run, so Idle is entered here from any state.
            EnterState(eActionState.Idle, false);
        }
    }

    /// <summary>Stops the normal attack the player is in the middle of.</summary>
    public void BreakNormalSkill(uint skillID)
    {
        CSkillState state = GetCurrState() as CSkillState;
        if (state == null || state.GetSkillInfo() == null)
            return;
        // Matches either the skill's own key or its FirstSkillID.
        if ((uint)state.GetSkillInfo().Key == skillID || (uint)state.GetSkillInfo().FirstSkillID == skillID)
            state.BreakState();
    }

    public void SoundBreak()
    {
        m_soundList.Clear();
    }

    /// <summary>Whether to look for a new target: none, dead, or out of the AI's sight.</summary>
    public bool IsChangeTarget()
    {
        if (m_pCurrTarget == null || m_pCurrTarget.IsDead())
            return true;
        // Distance is measured on the ground plane, and a target exactly at CNpcAI.SIGHT is kept.
        return Common.Get2DVecter3Length(GetPosition(), m_pCurrTarget.GetPosition()) > CNpcAI.SIGHT;
    }

    public void CountingNormalSkill()
    {
        m_nNormalSkillCount++;
    }

    /// <summary>The reach of the normal attack (its JudgeArgs[1]).</summary>
    public void CountAttackRange()
    {
        // Reset first, so a missing row or fewer than two JudgeArgs leaves the range at 0.
        m_fAttackRange = 0f;
        SkillContent skill = HolderManager.m_SkillHolder.GetStaticInfo(DefaultSkillID);
        if (skill != null && skill.JudgeArgs != null && skill.JudgeArgs.Count > 1)
            m_fAttackRange = skill.JudgeArgs[1];
    }

    public void InvincibleGMCommand()
    {
        SetInvincible(true);
    }

    public virtual void SetFootEffect(bool state)
    {
        m_bFootEffect = state;
    }

    public void SetAlphaVertexColorOn(float alpha)
    {
        // The alpha is stored even without renderers. In Unity, reading .material gives each
        // renderer its own material instance, which receives _AlphaCon.
        m_fAlpha = alpha;
        if (m_mrs == null)
            return;
        for (int i = 0; i < m_mrs.Length; i++)
        {
            if (m_mrs[i] != null && m_mrs[i].material != null)
                m_mrs[i].material.SetFloat("_AlphaCon", alpha);
        }
    }

    // ------------------------------------------------------------------ skills

    public void AddSkill(uint skillID, CSkillupInfo info)
    {
        // An existing id gets its info replaced in place without touching the AI. A new id is
        // appended and added to the AI's SkillDict if the key is absent.
        for (int i = 0; i < m_skillList.Count; i++)
        {
            if (m_skillList[i].GetSkillID() == skillID)
            {
                m_skillList[i].SetSkill(skillID, info);
                return;
            }
        }
        m_skillList.Add(new CInitiativeSkill(skillID, info));
        if (m_pAI != null && !m_pAI.SkillDict.ContainsKey((int)skillID))
            m_pAI.SkillDict.Add((int)skillID, info);
    }

    public void SetSkillLevel(uint skillID, int level)
    {
        for (int i = 0; i < m_skillList.Count; i++)
        {
            // Every entry with that id is set, not only the first.
            if (m_skillList[i].GetSkillID() == skillID)
                m_skillList[i].SetLevel(level);
        }
    }

    /// <summary>Adds the equipment's extra skills (m_extraSkill2List) that the skill bar lacks.</summary>
    public void UpdateEquipExtraSkill()
    {
        // Because m_skillList grows inside the loop, an id listed twice in m_extraSkill2List is
        // added only once, and ids already present are left alone.
        for (int i = 0; i < m_extraSkill2List.Count; i++)
        {
            bool found = false;
            for (int j = 0; j < m_skillList.Count; j++)
            {
                if (m_skillList[j].GetSkillID() == (uint)m_extraSkill2List[i])
                    found = true;
            }
            if (!found)
                m_skillList.Add(new CInitiativeSkill((uint)m_extraSkill2List[i], null));
        }
    }

    /// <summary>How much the passive skills shorten the one-second recovery tick, in 1/10000.</summary>
    public int GetSelfChangeIntervalTime()
    {
        // Sums over passive skills that have upgrade info. For example, 1000 and 500 give 1500,
        // which makes a tick of 0.85 s in InitPlayer.
        int sum = 0;
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (info != null && info.skilluploader != null)
                sum += info.skilluploader.ChangeSelftIntervalTime;
        }
        return sum;
    }

    /// <summary>
    /// A treasure-map attribute on the unbuffed card: a flat value, or for rates (bPercent) a
    /// value in 1/10000; taken off instead of added when !bAddition.
    /// </summary>
    public void SetPhypleMapAttr(MapBuffContent loader, EnumAttr attr, double value, bool bPercent, bool bAddition)
    {
        // A rate of 500 becomes 0.05 and a flat 500 stays 500. Only the unbuffed card changes.
        double delta = bPercent ? value / 10000.0 : value;
        if (!bAddition)
            delta = -delta;
        m_pOriginCard.SetAttr(attr, m_pOriginCard.GetAttr(attr) + delta);
    }

    // ------------------------------------------------------------------ overrides of the npc rules

    public override void AddHp(long nHp, bool critical = false, CBaseNpc attacker = null, bool sendMsg = false)
    {
        base.AddHp(nHp, critical, attacker, sendMsg);
        // The percentage is refreshed after every hp change; with a max hp of 0 it keeps its old
        // value.
        if (GetMaxHp() > 0)
            m_avatarLifePercent = (double)m_nHp / GetMaxHp();
    }

    public override void AddMp(long nMp)
    {
        base.AddMp(nMp);
    }

    public override void SetMp(long mp)
    {
        base.SetMp(mp);
    }

    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();
    }

    public override void BeHit(uint uiDefenceActionID, CBaseNpc pAttacker, SkillContent pSkillLoader, bool beHitMute = false, bool byScript = false)
    {
        base.BeHit(uiDefenceActionID, pAttacker, pSkillLoader, beHitMute, byScript);
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);
        // Only a player who is dead after the base call stops running and drops to 0%.
        if (IsDead())
        {
            UpdateDestPosition();
            m_avatarLifePercent = 0;
        }
    }

    public override void Resurrect(bool direct = false)
    {
        base.Resurrect(direct);
        m_avatarLifePercent = 1.0;
        // A resurrection after game over turns the booty display off and calls GameOver(false,
        // false) on the scene.
        if (m_pBattleScene != null && m_pBattleScene.IsGameOver())
        {
            m_pBattleScene.SetBootyShow = false;
            m_pBattleScene.GameOver(false, false);
        }
    }

    public override void UpdateBuffAttr()
    {
        base.UpdateBuffAttr();
    }

    public override bool AddUnActiveSkill(int skillUpID, int nLevel)
    {
        return base.AddUnActiveSkill(skillUpID, nLevel);
    }

    public override void AddUnActiveSkill(SkillUpContent skillupLoader, int nLevel)
    {
        base.AddUnActiveSkill(skillupLoader, nLevel);
    }

    public override void RemoveUnActiveSkill(int skillupID)
    {
        base.RemoveUnActiveSkill(skillupID);
    }

    public override void RemoveNpc()
    {
        // The scene's entry for this index is removed after the base removal.
        base.RemoveNpc();
        if (m_pBattleScene != null)
            m_pBattleScene.RemoveNpc(m_uiIndex);
    }

    public override void Release(eObjectDestroyType type)
    {
        // Stops any run and forgets the targets and pet before the base releases the rest.
        UpdateDestPosition();
        m_targetList.Clear();
        m_pPet = null;
        base.Release(type);
    }

    public override eNpcSortType GetNpcSortType()
    {
        // Every player-like fighter reports Ghost unless a subclass overrides this.
        return eNpcSortType.Ghost;
    }

    public override List<float> GetAniMoveSpeed()
    {
        // Without a row, animation speeds come from the base, the death act is 0 and the name is
        // empty.
        return m_pPlayerLoader != null ? m_pPlayerLoader.m_AniMoveSpeed : base.GetAniMoveSpeed();
    }

    public override int GetDeadActID()
    {
        return m_pPlayerLoader != null ? m_pPlayerLoader.m_DeadActID : 0;
    }

    public override string GetName()
    {
        return m_pPlayerLoader != null ? Common.GetText(m_pPlayerLoader.NpcName) : string.Empty;
    }
}
