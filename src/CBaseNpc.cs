using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callback that receives the sending CBaseNpc and an eActionState value.
/// </summary>
public delegate void EnterStateEventHandler( CBaseNpc sender, eActionState state );

/*
 * Base of every fighter in a BattleScene (Avatar, Ghost, Mercenary, Monster, Pet, SkillNpc).
 * It owns the fighter's numbers: hp/mp against the attribute card m_pCard (m_pOriginCard plus
 * buffs), the buffs themselves, the passive skills, the action state machine and the model
 * loaded through CObject. The fight rules live here: HitResult (attacker) -> BeHit (target),
 * which rolls dodge and crit and takes CountDamage off the target's hp through AddHp; at zero hp
 * NpcDead runs, and Resurrect brings the npc back with full hp.
 */
public class CBaseNpc
{
    /// <summary>Damage never falls below this.</summary>
    public const long MIN_DAMAGE = 1;

    protected uint m_uiIndex;
    protected uint m_uiNpcType;
    protected eNpcGroup m_eGroup;
    protected eNpcSort m_eSort;
    protected string m_strTag = "Untagged";
    protected int m_nLevel = 1;
    protected BattleScene m_pBattleScene;

    protected stCharacterCard m_pOriginCard = new stCharacterCard(false);
    protected stCharacterCard m_pCard = new stCharacterCard(false);
    protected long m_nHp;
    protected long m_nMp;
    protected bool m_bDead = false;

    protected CObject m_pNpcObj;
    protected Transform m_myTrans;
    protected CharacterController m_characterController;
    protected SkinnedMeshRenderer m_skinnedRenderer;
    protected GameObject m_leftWeapon;
    protected GameObject m_rightWeapon;
    protected CLabel m_cdBloodName;
    protected CRagdoll m_pRagdoll;
    protected CAnimator m_pAnimator;
    protected int m_nLayer;
    protected float m_modelSize = 1f;
    protected float m_characterRadius = 0.5f;
    protected bool m_bLoadComplete = false;
    protected bool m_bShow = true;

    protected CNpcAI m_pAI;
    protected CStateMgr m_stateMgr;
    protected CBuffManager m_buffMgr;
    protected List<CUnActiveSkill> m_unActiveSkillList = new List<CUnActiveSkill>();
    protected List<CBaseNpc> m_rangeNpcList = new List<CBaseNpc>();
    protected List<CSound> m_soundList = new List<CSound>();

    protected bool m_bMove = true;
    protected bool m_bTurn = true;
    protected bool m_bStopSimpleMove = false;
    protected bool m_bTrusteeship = false;
    protected bool m_bPause = false;
    protected bool m_bHide = false;
    protected bool m_bInvincible = false;
    protected float m_fWalkSpeed;
    protected float m_fRunSpeed;
    protected uint m_uiWeaponID;
    protected CBaseNpc m_pCurrTarget;
    protected Transform m_followTrans;

    public event EnterStateEventHandler EnterStateEvent;

    public CBaseNpc()
    {
        m_stateMgr = new CStateMgr(this);
        m_buffMgr = new CBuffManager(this);
    }

    // ------------------------------------------------------------------ identity

    public uint Index { get { return m_uiIndex; } }
    public uint NpcType { get { return m_uiNpcType; } }
    public eNpcGroup NpcGroup { get { return m_eGroup; } set { m_eGroup = value; } }
    public eNpcSort NpcSort { get { return m_eSort; } }
    public string NpcTag { get { return m_strTag; } }
    public int Level { get { return m_nLevel; } }
    public BattleScene CurrBattleScene { get { return m_pBattleScene; } }
    public bool LoadComplete { get { return m_bLoadComplete; } }
    public float CharacterRadius { get { return m_characterRadius * m_modelSize; } }
    public CharacterController NpcCollider { get { return m_characterController; } }
    public SkinnedMeshRenderer SkinnedRenderer { get { return m_skinnedRenderer; } }
    public stCharacterCard CharacterCard { get { return m_pCard; } }
    public stCharacterCard OriginCard { get { return m_pOriginCard; } }
    public List<CUnActiveSkill> UnActiveSkillList { get { return m_unActiveSkillList; } }
    public CNpcAI AI { get { return m_pAI; } }
    public uint WeaponID { get { return m_uiWeaponID; } set { m_uiWeaponID = value; } }
    public int FBodyHeight
    {
        get { return m_characterController != null ? (int)(m_characterController.height * m_modelSize) : 2; }
    }

    public CBaseNpc CurrTarget
    {
        get { return m_pCurrTarget; }
        set { m_pCurrTarget = value; }
    }

    public virtual bool Trusteeship
    {
        get { return m_bTrusteeship; }
        set { m_bTrusteeship = value; }
    }

    public virtual bool CanMove
    {
        get { return m_bMove; }
        set { m_bMove = value; }
    }

    public virtual bool CanTurn
    {
        get { return m_bTurn; }
        set { m_bTurn = value; }
    }

    // ------------------------------------------------------------------ creation

    public virtual bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        m_pBattleScene = battlescene;
        m_uiIndex = index;
        m_uiNpcType = uiNpcID;
        m_eGroup = group;
        m_nLevel = nLevel;
        m_eSort = sort;
        m_strTag = tag;
        m_bDead = false;
        if (m_pAI == null)
            m_pAI = new CNpcAI(this);
        InitCharacterCard(nLevel);
        EnterState(eActionState.Idle, true);
        if (ExtraSkillDict != null)
        {
            foreach (KeyValuePair<int, int> kv in ExtraSkillDict)
                AddUnActiveSkill(kv.Key, kv.Value);
        }
        CreateNpc(position, rotation);
        return true;
    }

    /// <summary>Sets m_pCard from m_pOriginCard; subclasses fill m_pOriginCard first.</summary>
    public virtual void InitCharacterCard(int wLevel)
    {
        m_pCard = m_pOriginCard;
        UpdateBuffAttr();
    }

    protected virtual void CreateNpc(Vector3 position, Quaternion rotation)
    {
    }

    /// <summary>Loads the model at path into m_pNpcObj at its born place (layer below 0 keeps the model's own); LoadNpcCompleted runs once it is in.</summary>
    protected void LoadModel(string path, int layer, Vector3 position, Quaternion rotation)
    {
        m_pNpcObj = new CObject(path);
        m_pNpcObj.Name = m_uiIndex.ToString();
        m_pNpcObj.Layer = layer;
        m_pNpcObj.CallBack = new ObjectCallback(this.LoadNpcCompleted);
        m_pNpcObj.IsMemoryFactory = true;
        m_pNpcObj.ObjectType = eObjectType.Monster;
        m_pNpcObj.BornPosition = position;
        m_pNpcObj.BornRotation = rotation;
        m_pNpcObj.LoadObject();
    }

    protected virtual void LoadAI()
    {
        if (m_pAI == null)
            m_pAI = new CNpcAI(this);
    }

    protected virtual void LoadNpcCompleted(GameObject o, params object[] args)
    {
        if (o == null)
            return;
        InitModel(o);
        m_bLoadComplete = true;
        LoadAI();
        if (!m_bShow)
            ShowNpc(false);
    }

    protected virtual void InitModel(GameObject o)
    {
        m_myTrans = o.transform;
        o.name = m_uiIndex.ToString();
        if (!string.IsNullOrEmpty(m_strTag))
            o.tag = m_strTag;
        m_skinnedRenderer = o.GetComponentInChildren<SkinnedMeshRenderer>();
        if (m_characterController == null)
            m_characterController = o.GetComponent<CharacterController>();
        if (m_characterController != null)
            m_characterRadius = m_characterController.radius;
    }

    public void LoadAcnimatorCtrl(string interim, Object asset)
    {
        if (m_myTrans == null)
            return;
        Animator animator = m_myTrans.GetComponent<Animator>();
        if (animator == null)
            animator = m_myTrans.gameObject.AddComponent<Animator>();
        GameObject src = asset as GameObject;
        Animator srcAnimator = src != null ? src.GetComponent<Animator>() : null;
        if (srcAnimator != null)
            animator.runtimeAnimatorController = srcAnimator.runtimeAnimatorController;
        BuildAnimator(animator);
    }

    protected virtual void BuildAnimator(Animator animator)
    {
        m_pAnimator = new CAnimator(animator, 0);
    }

    public void SetCollider(CharacterController controller, float radius, bool enable)
    {
        m_characterController = controller;
        if (controller == null)
            return;
        if (radius > 0)
            controller.radius = radius;
        m_characterRadius = controller.radius;
        controller.enabled = enable;
    }

    public void SetOrigionSpeed(float walkSpeed, float runSpeed)
    {
        m_fWalkSpeed = walkSpeed;
        m_fRunSpeed = runSpeed;
    }

    public void BornScript(bool bAppear)
    {
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (info == null || info.skilluploader == null)
                continue;
            List<int> scripts = bAppear ? info.skilluploader.AppearScriptID : info.skilluploader.BornScriptID;
            RunScripts(scripts, info, this);
        }
    }

    // ------------------------------------------------------------------ per frame

    public virtual void Update()
    {
        if (m_bPause)
            return;
        m_buffMgr.Update();
        m_stateMgr.Update();
        if (m_pAnimator != null)
            m_pAnimator.Update();
    }

    public void Pause(bool bPause)
    {
        m_bPause = bPause;
        if (m_pAnimator != null)
            m_pAnimator.Speed = bPause ? 0f : 1f;
    }

    public void PauseNpc(bool bPause, bool immediately)
    {
        Pause(bPause);
        if (bPause && immediately)
            EnterState(eActionState.Idle, false);
    }

    public void StopSimpleMove(bool bStop)
    {
        m_bStopSimpleMove = bStop;
    }

    public virtual void SimpleMove(Vector3 dir, float speed)
    {
        if (m_myTrans == null || m_bStopSimpleMove)
            return;
        m_myTrans.position += dir.normalized * speed * Time.deltaTime;
    }

    // ------------------------------------------------------------------ transform and model

    public Transform GetTransform()
    {
        return m_myTrans;
    }

    public Vector3 GetPosition()
    {
        if (m_myTrans == null)
            return Vector3.zero;
        return m_myTrans.position;
    }

    public CObject GetObject()
    {
        return m_pNpcObj;
    }

    public void ShowNpc(bool bShow)
    {
        m_bShow = bShow;
        if (m_myTrans != null)
            m_myTrans.gameObject.SetActive(bShow);
    }

    public bool IsHide()
    {
        return m_bHide;
    }

    public void SetFollowTransform(Transform trans, bool bForce = false, bool bImmediately = false)
    {
        m_followTrans = trans;
    }

    public virtual void ResetMaterial()
    {
    }

    public void CreateParticle(uint particleID, Transform parent = null, CBaseNpc target = null, bool bBind = false)
    {
        if (m_myTrans == null)
            return;
        SingletonObject<CParticleManager>.GetInst().CreateGroundEffect(particleID, m_myTrans.position, Vector3.zero, false);
    }

    public void RemoveSound(CSound sound)
    {
        m_soundList.Remove(sound);
    }

    // ------------------------------------------------------------------ states

    public void EnterState(eActionState state, bool bForce = false)
    {
        m_stateMgr.EnterState(state, bForce);
        if (EnterStateEvent != null)
            EnterStateEvent(this, state);
    }

    public CBaseState GetCurrState()
    {
        return m_stateMgr.GetCurrState();
    }

    public CStateMgr GetStateMgr()
    {
        return m_stateMgr;
    }

    /// <summary>The skill the state machine starts for a UseSkill command, or false when it can't.</summary>
    public virtual bool UseSkill(uint uiSkillID, List<CBaseNpc> targets)
    {
        if (IsDead() || m_bPause)
            return false;
        SkillContent skill = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillID);
        if (skill == null)
            return false;
        m_stateMgr.EnterSkill(skill, targets);
        return true;
    }

    // ------------------------------------------------------------------ hp and mp

    public long GetHp()
    {
        return m_nHp;
    }

    public long GetMp()
    {
        return m_nMp;
    }

    public long GetMaxHp()
    {
        return (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
    }

    public long GetMaxMp()
    {
        return (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXMP);
    }

    public void SetHp(long hp)
    {
        long max = GetMaxHp();
        if (max > 0 && hp > max)
            hp = max;
        if (hp < 0)
            hp = 0;
        m_nHp = hp;
    }

    public void SetHp(int hp)
    {
        SetHp((long)hp);
    }

    public virtual void SetMp(long mp)
    {
        long max = GetMaxMp();
        if (mp > max)
            mp = max;
        if (mp < 0)
            mp = 0;
        m_nMp = mp;
    }

    /// <summary>
    /// Adds (heals) or takes (damage, negative) hp. Damage on an invincible npc is dropped; a hit
    /// that brings hp to zero kills the npc, crediting the attacker.
    /// </summary>
    public virtual void AddHp(long nHp, bool critical = false, CBaseNpc attacker = null, bool sendMsg = false)
    {
        if (m_bDead)
            return;
        if (nHp < 0 && IsInvincibility())
            return;
        SetHp(m_nHp + nHp);
        if (m_bShow && m_myTrans != null)
            SingletonObject<FlywordMediator>.GetInst().CreateFlyword(nHp, critical, this);
        RrefeshHPComponent();
        if (m_nHp <= 0)
            NpcDead(false, attacker, sendMsg);
    }

    public virtual void AddMp(long nMp)
    {
        SetMp(m_nMp + nMp);
    }

    public virtual void RrefeshHPComponent()
    {
    }

    public bool IsDead()
    {
        return m_bDead;
    }

    public bool IsInvincibility()
    {
        return m_bInvincible || m_buffMgr.IsInvincible();
    }

    public void SetInvincible(bool bInvincible)
    {
        m_bInvincible = bInvincible;
    }

    // ------------------------------------------------------------------ fight rules

    /// <summary>
    /// Whether a skill of this affect type reaches target from src: type 0 hits enemies (another
    /// group, not Neutral), 1 friends (same group), 2 only src itself, any other value everyone but
    /// src. Dead or missing targets are never affected.
    /// </summary>
    public static bool AffectResult(eAffectType affectType, eAffectEffect affectEffect, CBaseNpc src, CBaseNpc target, eEffectRangeType rangeType, eSkillAtkType atkType, List<int> lockList)
    {
        if (src == null || target == null || target.IsDead())
            return false;
        switch ((int)affectType)
        {
            case 0:
                return target.NpcGroup != src.NpcGroup && target.NpcGroup != eNpcGroup.Neutral;
            case 1:
                return target.NpcGroup == src.NpcGroup;
            case 2:
                return target == src;
            default:
                return target != src;
        }
    }

    /// <summary>Whether target stands within range of me (centre distance less both radii).</summary>
    public static bool InRange(float range, CBaseNpc me, CBaseNpc target)
    {
        if (me == null || target == null)
            return false;
        float dis = Common.Get2DVecter3Length(me.GetPosition(), target.GetPosition());
        return dis - target.CharacterRadius - me.CharacterRadius <= range;
    }

    /// <summary>
    /// Chance (0..1) that a hit from attacker misses defender: the defender's dodge less the
    /// attacker's hit rate, capped by the defender's ATTR_MAX_DODGE when that is set.
    /// </summary>
    public static float CountDodgeRate(stCharacterCard attacker, stCharacterCard defender)
    {
        float dodge = (float)(defender.GetAttr(EnumAttr.ATTR_DODGERATE) - attacker.GetAttr(EnumAttr.ATTR_HITRATE));
        float max = (float)defender.GetAttr(EnumAttr.ATTR_MAX_DODGE);
        if (max > 0 && dodge > max)
            dodge = max;
        return dodge < 0 ? 0 : dodge;
    }

    /// <summary>Chance (0..1) of a critical hit: ATTR_CRITRATE capped by ATTR_MAX_BINGO when set.</summary>
    public static float CountCritRate(stCharacterCard attacker)
    {
        float crit = (float)attacker.GetAttr(EnumAttr.ATTR_CRITRATE);
        float max = (float)attacker.GetAttr(EnumAttr.ATTR_MAX_BINGO);
        if (max > 0 && crit > max)
            crit = max;
        return crit < 0 ? 0 : crit;
    }

    /// <summary>
    /// The damage rule. Defence is first pierced by the attacker (ATTR_ARMOR_THROUGH_PERCENT, then
    /// ATTR_ARMOR_THROUGH_VALUE); then damage = attack * attack / (attack + defence), so defence
    /// equal to attack halves the hit. A critical hit multiplies it by 1 + ATTR_CRITHURT (the avatar's
    /// card starts that at 0.5); the
    /// attacker's ATTR_HURTADD raises it and the defender's ATTR_HURTREDUCE (capped by
    /// ATTR_MAX_DAMAGE_REDUCE when set) lowers it. The result is at least MIN_DAMAGE.
    /// </summary>
    public static long CountDamage(stCharacterCard attacker, stCharacterCard defender, bool critical)
    {
        double attack = attacker.GetAttr(EnumAttr.ATTR_ATTACK);
        double defence = defender.GetAttr(EnumAttr.ATTR_DEFENSE);
        defence *= 1 - attacker.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT);
        defence -= attacker.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE);
        if (defence < 0)
            defence = 0;
        if (attack <= 0)
            return MIN_DAMAGE;

        double damage = attack * attack / (attack + defence);
        if (critical)
            damage *= 1 + attacker.GetAttr(EnumAttr.ATTR_CRITHURT);

        double reduce = defender.GetAttr(EnumAttr.ATTR_HURTREDUCE);
        double maxReduce = defender.GetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE);
        if (maxReduce > 0 && reduce > maxReduce)
            reduce = maxReduce;
        damage *= (1 + attacker.GetAttr(EnumAttr.ATTR_HURTADD)) * (1 - reduce);

        long result = (long)damage;
        return result < MIN_DAMAGE ? MIN_DAMAGE : result;
    }

    /// <summary>The attacker's side of a hit: the target, if the skill may affect it, takes BeHit.</summary>
    public void HitResult(SkillContent pSkillLoader, CBaseNpc pTarget, bool beHitMute, bool bNoAction, bool byScript)
    {
        if (pSkillLoader == null || pTarget == null || pTarget.IsDead() || IsDead())
            return;
        if (!AffectResult((eAffectType)pSkillLoader.AffectType, (eAffectEffect)pSkillLoader.AffectEffect, this, pTarget,
            eEffectRangeType.HurtType, (eSkillAtkType)pSkillLoader.SkillAtkType, pSkillLoader.LockList))
            return;
        pTarget.BeHit(0, this, pSkillLoader, beHitMute, byScript);
    }

    /// <summary>A hit on a point: every npc the skill affects within its range (JudgeArgs[1]) of the point.</summary>
    public void HitResultWithoutTarget(SkillContent pSkillLoader, UseSkillInfo info, CBaseNpc pExcept, bool beHitMute, bool byScript)
    {
        if (pSkillLoader == null || m_pBattleScene == null)
            return;
        float range = pSkillLoader.JudgeArgs != null && pSkillLoader.JudgeArgs.Count > 1 ? pSkillLoader.JudgeArgs[1] : 0f;
        List<CBaseNpc> hits = new List<CBaseNpc>();
        foreach (CBaseNpc npc in m_pBattleScene.GetNpcDict().Values)
        {
            if (npc == pExcept)
                continue;
            if (Common.Get2DVecter3Length(info.Position, npc.GetPosition()) - npc.CharacterRadius <= range)
                hits.Add(npc);
        }
        for (int i = 0; i < hits.Count; i++)
            HitResult(pSkillLoader, hits[i], beHitMute, false, byScript);
    }

    /// <summary>
    /// The target's side of a hit: a dodge roll (CountDodgeRate) may miss; otherwise a crit roll
    /// (CountCritRate) and CountDamage give the damage, which AddHp takes off. The attacker
    /// steals ATTR_SUCKBLOOD of it and takes ATTR_DAMAGERETURN of it back.
    /// </summary>
    public virtual void BeHit(uint uiDefenceActionID, CBaseNpc pAttacker, SkillContent pSkillLoader, bool beHitMute = false, bool byScript = false)
    {
        if (IsDead() || pAttacker == null)
            return;

        if (Random.value < CountDodgeRate(pAttacker.CharacterCard, m_pCard))
        {
            if (m_myTrans != null)
                SingletonObject<FlywordMediator>.GetInst().CreateWordType(m_myTrans.position, m_eGroup == NpcAtt.NpcGroup_OwnerPlayer ? FlyWordType.RoleDodgeWord : FlyWordType.MonsterDodgeWord);
            pAttacker.SkillScripts(eSkillScript.MissTarget, this);
            SkillScripts(eSkillScript.MissSelf, pAttacker);
            return;
        }

        bool critical = Random.value < CountCritRate(pAttacker.CharacterCard);
        long damage = CountDamage(pAttacker.CharacterCard, m_pCard, critical);

        AddHp(-damage, critical, pAttacker, false);
        SingletonObject<TriggerManager>.GetInst().LastDamage = damage;

        double suck = pAttacker.CharacterCard.GetAttr(EnumAttr.ATTR_SUCKBLOOD);
        double maxSuck = pAttacker.CharacterCard.GetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD);
        if (maxSuck > 0 && suck > maxSuck)
            suck = maxSuck;
        if (suck > 0 && !IsSuckBloodImmune() && !pAttacker.IsDead())
            pAttacker.AddHp((long)(damage * suck), false, null, false);

        double reflex = m_pCard.GetAttr(EnumAttr.ATTR_DAMAGERETURN) * (1 - pAttacker.DamageReflexReduce() / 10000.0);
        if (reflex > 0 && !pAttacker.IsDead())
            pAttacker.AddHp(-(long)(damage * reflex), false, this, false);

        pAttacker.SkillScripts(critical ? eSkillScript.BingoTarget : eSkillScript.HitEnemy, this);
        SkillScripts(eSkillScript.BeHitSelf, pAttacker);
        if (IsDead())
            pAttacker.SkillScripts(eSkillScript.Kill, this);
        else if (!beHitMute && IsKill())
            m_pCurrTarget = m_pCurrTarget ?? pAttacker;
    }

    /// <summary>Death: hp to zero, buffs off, the scene stops targeting it, the dead scripts run.</summary>
    public virtual void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        if (m_bDead)
            return;
        if (!bNaturalDeath && m_buffMgr.IsDeadImmune())
        {
            m_nHp = 1;
            return;
        }
        m_nHp = 0;
        m_bDead = true;
        m_buffMgr.Clear();
        m_pCurrTarget = null;
        m_stateMgr.EnterState(eActionState.Idle, true);
        SkillScripts(eSkillScript.Dead, attack);
        if (m_pBattleScene != null)
            m_pBattleScene.LoseTarget(this, false);
    }

    /// <summary>Brings a dead npc back with full hp and mp.</summary>
    public virtual void Resurrect(bool direct = false)
    {
        m_bDead = false;
        SetHp(GetMaxHp());
        SetMp(GetMaxMp());
        EnterState(eActionState.Idle, true);
        if (m_pBattleScene != null)
            m_pBattleScene.ResurrectNpc(this);
        RrefeshHPComponent();
    }

    public virtual void RemoveNpc()
    {
        m_bLoadComplete = false;
    }

    public void RemoveNpcAttr()
    {
        m_buffMgr.Clear();
        m_unActiveSkillList.Clear();
    }

    public virtual void Release(eObjectDestroyType type)
    {
        m_buffMgr.Clear();
        m_unActiveSkillList.Clear();
        m_rangeNpcList.Clear();
        m_pCurrTarget = null;
        if (m_pNpcObj != null)
            m_pNpcObj.DestroyGameObject(type);
        m_pNpcObj = null;
        m_myTrans = null;
        m_bLoadComplete = false;
    }

    // ------------------------------------------------------------------ kinds

    public virtual bool IsBoss() { return false; }
    public virtual eNpcSortType GetNpcSortType() { return eNpcSortType.NormalMonster; }
    public virtual List<float> GetAniMoveSpeed() { return new List<float>(); }
    public virtual float GetMaxMoveSpeed() { return m_fRunSpeed; }
    public virtual bool IsKill() { return true; }
    public virtual bool IsHitDown() { return false; }
    public virtual bool IsBeatFly() { return false; }
    public virtual int GetDeadActID() { return 0; }
    public virtual string GetName() { return string.Empty; }
    public virtual int GetPhyle() { return 0; }

    // ------------------------------------------------------------------ immunities from passive skills

    public virtual bool IsCanStun() { return !HasSkillUpFlag(s => s.StunImmune != 0); }
    public virtual bool IsSecondDamageImmune() { return HasSkillUpFlag(s => s.SecondDamageImmune != 0); }
    public virtual bool IsMoveLimitImmune() { return HasSkillUpFlag(s => s.MoveLimitImmune != 0); }
    public virtual bool IsSuckBloodImmune() { return HasSkillUpFlag(s => s.SuckBloodImmune != 0); }

    /// <summary>Sum of the passive skills' ReflexReduce, in 1/10000.</summary>
    public virtual int DamageReflexReduce()
    {
        int sum = 0;
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (info != null && info.skilluploader != null)
                sum += info.skilluploader.ReflexReduce;
        }
        return sum;
    }

    bool HasSkillUpFlag(System.Predicate<SkillUpContent> flag)
    {
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (info != null && info.skilluploader != null && flag(info.skilluploader))
                return true;
        }
        return false;
    }

    // ------------------------------------------------------------------ buffs

    public CBuffManager GetBuffManager()
    {
        return m_buffMgr;
    }

    public void AddBuff(uint uiBuffID, CBaseNpc pCaster = null, CSkillupInfo skillupInfo = null, bool bByScript = false, float fTime = 0f)
    {
        if (IsDead())
            return;
        m_buffMgr.AddBuff(uiBuffID, pCaster, fTime);
    }

    public void DelBuff(uint uiBuffID)
    {
        m_buffMgr.DelBuff(uiBuffID);
    }

    /// <summary>
    /// Rebuilds m_pCard from m_pOriginCard and the buffs' attribute changes; the max hp/mp may
    /// have changed, so hp and mp are clamped again.
    /// </summary>
    public virtual void UpdateBuffAttr()
    {
        stCharacterCard card = m_pOriginCard;
        m_buffMgr.ApplyAttr(ref card);
        m_pCard = card;
        if (m_nHp > GetMaxHp())
            m_nHp = GetMaxHp();
        if (m_nMp > GetMaxMp())
            m_nMp = GetMaxMp();
    }

    // ------------------------------------------------------------------ passive skills

    public virtual bool AddUnActiveSkill(int skillUpID, int nLevel)
    {
        SkillUpContent loader = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if (loader == null)
            return false;
        AddUnActiveSkill(loader, nLevel);
        return true;
    }

    public virtual void AddUnActiveSkill(SkillUpContent skillupLoader, int nLevel)
    {
        if (skillupLoader == null)
            return;
        m_unActiveSkillList.Add(new CUnActiveSkill(new CSkillupInfo(nLevel, skillupLoader, this)));
    }

    public virtual void RemoveUnActiveSkill(int skillupID)
    {
        m_unActiveSkillList.RemoveAll(s => s.GetSkillUpID() == (uint)skillupID);
    }

    /// <summary>Runs the passive skills' scripts of one kind, each with its ScriptOdds chance.</summary>
    public void SkillScripts(eSkillScript kind, CBaseNpc other)
    {
        for (int i = 0; i < m_unActiveSkillList.Count; i++)
        {
            CSkillupInfo info = m_unActiveSkillList[i].GetSkillUpInfo();
            if (info == null || info.skilluploader == null)
                continue;
            SkillUpContent s = info.skilluploader;
            List<int> scripts = null;
            switch (kind)
            {
                case eSkillScript.Kill: scripts = s.KillScriptID; m_unActiveSkillList[i].KillMonsterNum++; break;
                case eSkillScript.HitEnemy: scripts = s.HitEnemyScriptID; break;
                case eSkillScript.BingoTarget: scripts = s.BingoTargetScriptID; break;
                case eSkillScript.BeHitSelf: scripts = s.BeHitSelfScriptID; break;
                case eSkillScript.MissSelf: scripts = s.MissSelfScriptID; break;
                case eSkillScript.MissTarget: scripts = s.MissTargetScriptID; break;
                case eSkillScript.Dead: scripts = s.DeadScriptID; break;
            }
            if (scripts == null || scripts.Count == 0 || m_unActiveSkillList[i].IsCD())
                continue;
            if (s.ScriptOdds > 0 && Random.Range(0, 10000) >= s.ScriptOdds * info.TotalSkillLevel)
                continue;
            m_unActiveSkillList[i].SetCD(this);
            RunScripts(scripts, info, other);
        }
    }

    void RunScripts(List<int> scripts, CSkillupInfo info, CBaseNpc src)
    {
        if (scripts == null)
            return;
        for (int j = 0; j < scripts.Count; j++)
        {
            if (scripts[j] != 0)
                ScriptManager.RequestScript((uint)scripts[j], this, info, 0, 0, 0, src);
        }
    }

    // ------------------------------------------------------------------ scripts

    public bool isCheckScriptValue(ScriptContent pScriptInfo, object[] args)
    {
        switch ((eScriptCheckType)pScriptInfo.ScriptType)
        {
            case eScriptCheckType.NPC_HP_PERCENT:
                return ScriptManager.bCheckAttribute(m_nHp, pScriptInfo, GetMaxHp() > 0 ? m_nHp * 100f / GetMaxHp() : 0f);
            case eScriptCheckType.NPC_HP:
                return ScriptManager.bCheckAttribute(m_nHp, pScriptInfo);
            case eScriptCheckType.NPC_MP:
                return ScriptManager.bCheckAttribute(m_nMp, pScriptInfo);
            case eScriptCheckType.NPC_ENEMY_AREA:
                return ScriptManager.bCheckArea(this, pScriptInfo);
            case eScriptCheckType.NPC_ENEMY_DIRECTION:
                return ScriptManager.bCheckDirection(this, pScriptInfo);
            case eScriptCheckType.TARGET_NPC_PHYPLE:
                return m_pCurrTarget != null && ScriptManager.bCheckPhyple(m_pCurrTarget, pScriptInfo);
            case eScriptCheckType.CURR_MAP_TYPE:
                return ScriptManager.bCheckMapType(pScriptInfo);
            case eScriptCheckType.RANDOMRANGE_1_100:
                return ScriptManager.bCheckAttribute(Random.Range(1, 101), pScriptInfo);
            case eScriptCheckType.NOT_CHECKED:
                return true;
        }
        return false;
    }

    public void DoScriptResult(ScriptContent pScriptInfo, bool bCheckValue, CSkillupInfo pSkillupInfo, int nDoScriptCount, uint uiSkillLoaderKey, float extraTimeArg, CBaseNpc srcNpc, object[] args)
    {
        int nAction = bCheckValue ? pScriptInfo.TrueAction : pScriptInfo.FalseAction;
        string value = bCheckValue ? pScriptInfo.TrueValue : pScriptInfo.FalseValue;
        switch ((eScriptAction)nAction)
        {
            case eScriptAction.NPC_AddBuff:
                AddBuff(MyConvert_Convert.ToUInt32(value), srcNpc, pSkillupInfo, true, extraTimeArg);
                break;
            case eScriptAction.NPC_DelBuff:
                DelBuff(MyConvert_Convert.ToUInt32(value));
                break;
            case eScriptAction.NPC_AddHP_Value:
                AddHp(MyConvert_Convert.ToInt32(value), false, srcNpc, false);
                break;
            case eScriptAction.NPC_AddHP_Percent:
                AddHp((long)(GetMaxHp() * MyConvert_Convert.ToInt32(value) / 10000.0), false, srcNpc, false);
                break;
            case eScriptAction.NPC_AddHP_Current_Percent:
                AddHp((long)(m_nHp * MyConvert_Convert.ToInt32(value) / 10000.0), false, srcNpc, false);
                break;
            case eScriptAction.NPC_AddMP_Value:
                AddMp(MyConvert_Convert.ToInt32(value));
                break;
            case eScriptAction.NPC_AddMP_Percent:
                AddMp((long)(GetMaxMp() * MyConvert_Convert.ToInt32(value) / 10000.0));
                break;
            case eScriptAction.NPC_Dead:
            case eScriptAction.Npc_ForceDead:
                SetHp(0);
                NpcDead(true, srcNpc, false);
                break;
            case eScriptAction.Resurrect:
                if (IsDead())
                    Resurrect(true);
                break;
        }
    }

    // ------------------------------------------------------------------ range list

    public List<CBaseNpc> GetRangeNpcList()
    {
        if (m_pBattleScene == null)
            return m_rangeNpcList;
        m_rangeNpcList.Clear();
        foreach (CBaseNpc npc in m_pBattleScene.GetNpcDict().Values)
        {
            if (npc != this)
                m_rangeNpcList.Add(npc);
        }
        return m_rangeNpcList;
    }

    public void AddRangeNpc(CBaseNpc npc)
    {
        if (!m_rangeNpcList.Contains(npc))
            m_rangeNpcList.Add(npc);
    }

    public void RemoveRangeNpc(CBaseNpc npc)
    {
        m_rangeNpcList.Remove(npc);
    }
}
