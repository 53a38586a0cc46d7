/*
 * A monster in a BattleScene, made from its MonsterContent row (fight numbers that grow with the
 * level, skills, model id) and its MonsterModelContent (model and animator paths). It fights
 * through its AI, may have a summoner (whose side it takes), and on death reports the kill to
 * the TriggerManager (the scene's kill count and win checks) and the kill missions, then leaves
 * the scene after DEAD_REMOVE_TIME. The protected npc's hp shows on the battle HUD.
 */
using System.Collections.Generic;
using UnityEngine;

public class Monster : CBaseNpc
{
    /// <summary>The physics layer of monster models.</summary>
    public const int MONSTER_LAYER = 14;
    /// <summary>Seconds a dead monster stays before it is taken out of the scene.</summary>
    public const float DEAD_REMOVE_TIME = 2f;
    /// <summary>A monster's critical hit deals this much extra (as the avatar's card starts).</summary>
    public const float CRIT_HURT = 0.5f;

    /// <summary>Whether a boss has appeared in the current scene; the scene clears it on entry.</summary>
    public static bool AppearBoss = false;

    private MonsterContent m_monsterContent;
    private MonsterModelContent m_monsterModelContent;
    private CBaseNpc m_pSummoner;
    private SummonerType m_eSummonerType = SummonerType.None;
    private CSkillupInfo m_allySkillupInfo;
    private string m_bornArea = string.Empty;
    private List<int> m_extraAiList;
    private Timer m_deadTimer = new Timer();
    private Dictionary<Renderer, Material[]> m_originMaterials = new Dictionary<Renderer, Material[]>();

    public Monster()
    {
    }

    public CBaseNpc SummonerNpc
    {
        get { return m_pSummoner; }
    }

    public SummonerType SummonerType
    {
        get { return m_eSummonerType; }
    }

    public CSkillupInfo AllySkillupInfo
    {
        get { return m_allySkillupInfo; }
        set { m_allySkillupInfo = value; }
    }

    public string BornArea
    {
        get { return m_bornArea; }
        set { m_bornArea = value; }
    }

    public void SetSummonerNpc(CBaseNpc summoner, SummonerType type)
    {
        m_pSummoner = summoner;
        m_eSummonerType = summoner == null ? SummonerType.None : type;
    }

    public override bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        m_monsterContent = HolderManager.m_MonsterHolder.GetStaticInfo(uiNpcID);
        if (m_monsterContent == null)
            return false;
        m_monsterModelContent = HolderManager.m_MonsterModelHolder.GetStaticInfo(m_monsterContent.ModelID);
        m_extraAiList = ExtraAiList;
        SetOrigionSpeed(m_monsterContent.MoveSpeed / 2f, m_monsterContent.MoveSpeed);
        if (m_monsterContent.IsBoss && group == eNpcGroup.Evil)
            AppearBoss = true;

        m_unActiveSkillList.Clear();
        if (m_monsterContent.UnactiveSkillList != null)
        {
            for (int i = 0; i < m_monsterContent.UnactiveSkillList.Count; i++)
            {
                if (m_monsterContent.UnactiveSkillList[i] != 0)
                    AddUnActiveSkill(m_monsterContent.UnactiveSkillList[i], 1);
            }
        }
        if (m_allySkillupInfo != null && m_allySkillupInfo.skilluploader != null)
            AddUnActiveSkill(m_allySkillupInfo.skilluploader, m_allySkillupInfo.m_skillupLevel);

        return base.Init(battlescene, index, uiNpcID, group, nLevel, sort, position, rotation, tag, ExtraAiList, ExtraSkillDict);
    }

    /// <summary>Level n: each number is its level-1 value plus (n - 1) times its growth.</summary>
    public override void InitCharacterCard(int wLevel)
    {
        int grow = wLevel > 1 ? wLevel - 1 : 0;
        stCharacterCard card = new stCharacterCard(false);
        card.SetAttr(EnumAttr.ATTR_MAXHP, m_monsterContent.Hp + (long)m_monsterContent.HpGrow * grow);
        card.SetAttr(EnumAttr.ATTR_ATTACK, m_monsterContent.Attack + (double)m_monsterContent.AttackGrow * grow);
        card.SetAttr(EnumAttr.ATTR_DEFENSE, m_monsterContent.Defence + (double)m_monsterContent.DefenceGrow * grow);
        card.SetAttr(EnumAttr.ATTR_HITRATE, m_monsterContent.HitRate);
        card.SetAttr(EnumAttr.ATTR_DODGERATE, m_monsterContent.DodgeRate);
        card.SetAttr(EnumAttr.ATTR_CRITRATE, m_monsterContent.CritRate);
        card.SetAttr(EnumAttr.ATTR_CRITHURT, CRIT_HURT);
        card.SetAttr(EnumAttr.ATTR_SPEED, 1);
        m_pOriginCard = card;
        base.InitCharacterCard(wLevel);
        SetHp(GetMaxHp());
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        if (m_monsterModelContent == null)
            return;
        m_nLayer = MONSTER_LAYER;
        LoadModel(m_monsterModelContent.Path, m_nLayer, position, rotation);
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        if (o == null)
            return;
        base.LoadNpcCompleted(o, args);
        if (m_pSummoner != null && m_pBattleScene != null)
            m_myTrans.position = m_pBattleScene.SummonPosition(m_pSummoner.GetPosition(), m_pSummoner.CharacterRadius, false, this, NpcCollider, 1f, false);
        if (m_monsterModelContent != null && !string.IsNullOrEmpty(m_monsterModelContent.AniPath))
            LoadHelp.LoadObject(string.Empty, m_monsterModelContent.AniPath, ThreadPriority.Normal, new LoadDelegate(this.LoadAcnimatorCtrl), false, true);
        else
            BuildAnimator(o.GetComponent<Animator>());
        BornScript(false);
        if (IsBoss() && SingletonObject<Avatar>.GetInst().NpcGroup != m_eGroup)
            SingletonObject<Avatar>.GetInst().CreateMonsterGuide(this);
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);
        EnterState(eActionState.Idle, true);
    }

    /// <summary>The monster's skills go to its AI: the normal attack first, then the rest.</summary>
    protected override void LoadAI()
    {
        base.LoadAI();
        Dictionary<int, CSkillupInfo> skills = new Dictionary<int, CSkillupInfo>();
        if (m_monsterContent.NormalSkill != 0)
            skills.Add(m_monsterContent.NormalSkill, null);
        if (m_monsterContent.SkillList != null)
        {
            for (int i = 0; i < m_monsterContent.SkillList.Count; i++)
            {
                if (m_monsterContent.SkillList[i] != 0 && !skills.ContainsKey(m_monsterContent.SkillList[i]))
                    skills.Add(m_monsterContent.SkillList[i], null);
            }
        }
        m_pAI.SetAI(m_uiNpcType, m_extraAiList, skills);
    }

    public override void Update()
    {
        if (IsDead())
        {
            if (m_deadTimer.IsStart() && m_deadTimer.IsExpired(false))
            {
                m_deadTimer.Release();
                RemoveNpc();
            }
            return;
        }
        base.Update();
        if (m_bPause)
            return;
        if (Trusteeship && m_pAI != null)
            m_pAI.Update();
    }

    /// <summary>
    /// An enemy's death counts as a kill: TriggerManager.NpcDead adds it to the kill count and runs
    /// the scene's win and lose checks; the protected npc's death goes there too, for the NpcDead
    /// lose condition. The kill (and a boss's kill) counts on the kill missions of its id. The body
    /// leaves the scene after DEAD_REMOVE_TIME.
    /// </summary>
    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        bool wasDead = IsDead();
        base.NpcDead(bNaturalDeath, attack, fromMsg);
        if (wasDead || !IsDead())
            return;
        DeleteGuide();
        m_deadTimer.SetTimer(DEAD_REMOVE_TIME);
        if (m_eSort == eNpcSort.Monster && (m_eGroup == eNpcGroup.Evil || (m_pBattleScene != null && m_pBattleScene.ProtectNpc == this)))
            SingletonObject<TriggerManager>.GetInst().NpcDead(m_uiNpcType);
        if (m_eGroup == eNpcGroup.Evil)
        {
            SingletonObject<MissionManager>.GetInst().UpdateMission(eMissionType.KillMonster, (int)m_uiNpcType);
            if (IsBoss())
                SingletonObject<MissionManager>.GetInst().UpdateMission(eMissionType.KillBoss, (int)m_uiNpcType);
        }
    }

    /// <summary>The camp's hp on the battle HUD follows the protected npc's hp.</summary>
    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();
        if (m_pBattleScene != null && m_pBattleScene.ProtectNpc == this && SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
            SingletonObject<BattleInfoMediator>.GetInst().SetCityHp(this);
    }

    public override void RemoveNpc()
    {
        base.RemoveNpc();
        if (m_pBattleScene != null)
            m_pBattleScene.RemoveNpc(m_uiIndex);
        if (m_myTrans != null)
            m_myTrans.gameObject.SetActive(false);
    }

    public override void Release(eObjectDestroyType type)
    {
        RestoreChangeMaterialParticleMaterial();
        DeleteGuide();
        base.Release(type);
    }

    public void DeleteGuide()
    {
        SingletonObject<Avatar>.GetInst().DeleteMonsterGuide(this);
    }

    /// <summary>Whether the avatar's pointer at this monster should show: alive, loaded and hidden from view.</summary>
    public bool JudgeGuide()
    {
        return !IsDead() && m_bLoadComplete && m_bShow;
    }

    // ------------------------------------------------------------------ materials

    private void KeepOriginMaterials()
    {
        if (m_myTrans == null || m_originMaterials.Count > 0)
            return;
        Renderer[] renderers = m_myTrans.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
            m_originMaterials[renderers[i]] = renderers[i].sharedMaterials;
    }

    /// <summary>Gives the model one material with the shader; returns it so a particle can colour it.</summary>
    public Material ChangeToShader(Shader shader)
    {
        Material material = new Material(shader);
        ChangeToMaterial(material);
        return material;
    }

    public void ChangeToMaterial(Material material)
    {
        KeepOriginMaterials();
        foreach (Renderer renderer in m_originMaterials.Keys)
        {
            if (renderer != null)
                renderer.sharedMaterial = material;
        }
    }

    public void RestoreChangeMaterialParticleMaterial()
    {
        foreach (KeyValuePair<Renderer, Material[]> kv in m_originMaterials)
        {
            if (kv.Key != null)
                kv.Key.sharedMaterials = kv.Value;
        }
        m_originMaterials.Clear();
    }

    // ------------------------------------------------------------------ kinds

    public override bool IsBoss()
    {
        return m_monsterContent != null && m_monsterContent.IsBoss;
    }

    public override eNpcSortType GetNpcSortType()
    {
        if (m_monsterContent == null)
            return eNpcSortType.NormalMonster;
        if (m_monsterContent.IsBoss)
            return eNpcSortType.ChapterBoss;
        return (eNpcSortType)m_monsterContent.SortType;
    }

    public override List<float> GetAniMoveSpeed()
    {
        return m_monsterModelContent != null ? m_monsterModelContent.AniMoveSpeed : base.GetAniMoveSpeed();
    }

    public override int GetPhyle()
    {
        return m_monsterContent != null ? m_monsterContent.Phyle : 0;
    }

    public override string GetName()
    {
        return m_monsterContent != null ? Common.GetText(m_monsterContent.NpcName) : string.Empty;
    }
}
