/*
 * Builds a temporary clone of another Avatar in battle and keeps it tied to that original.
 * InitPlayer copies the original's passive skills and shards and scales its card stats by a
 * factor, which the skills' MirrorAttr raises further. It also gives the clone the same health and
 * mana fractions, all before base initialisation runs. Once the model loads, the clone is placed
 * beside the original, given the scene's avatar buff and kept from colliding with it. Immunity and
 * reflex checks defer to the original, and Update removes the clone and reports its death to the
 * TriggerManager when its timer expires.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Ghost : BaseBattlePlayer
{
    /// <summary>
    /// Set by InitPlayer; LoadNpcCompleted and the immunity overrides use it without a null check,
    /// so InitPlayer must run before them.
    /// </summary>
    private Avatar m_cloneNpc;

    /// <summary>
    /// Lifetime timer, created once and reused if InitPlayer runs again.
    /// </summary>
    private Timer m_pLastTimer = null;

    public void InitPlayer(BattleScene battlescene, uint index, Avatar CloneNpc, float CloneArg, float time, uint npcTypeID,ushort wLevel, eNpcSort sort,
        Vector3 position, Quaternion rotation, eNpcGroup group, int layer, string tag="Avatar")
    {
        m_cloneNpc = CloneNpc;
        if (m_pLastTimer == null)
        {
            m_pLastTimer = new Timer();
        }

        // A time of -1 skips SetTimer, so this call gives the timer no duration.
        if (time != -1)
        {
            m_pLastTimer.SetTimer(time);
        }

        m_unActiveSkillList = new List<CUnActiveSkill>();
        // Sum of MirrorAttr over all copied passive skills; it is later divided by 10000, so a sum
        // of 10000 doubles the factor.
        int mirrorAttr = 0;
        for (int i = 0; i < CloneNpc.UnActiveSkillList.Count; ++i )
        {
            CSkillupInfo cloneSkillupInfo = CloneNpc.UnActiveSkillList[i].GetSkillUpInfo();

            // Rebuilt from the original's level and loader, so the clone holds its own skill
            // objects rather than the original's.
            CSkillupInfo newSkillupInfo = new CSkillupInfo(cloneSkillupInfo.m_skillupLevel, cloneSkillupInfo.skilluploader,CloneNpc);
            CUnActiveSkill temp = new CUnActiveSkill(newSkillupInfo);
            m_unActiveSkillList.Add(temp);

            if (newSkillupInfo.skilluploader.MirrorAttr != 0)
            {
                mirrorAttr += newSkillupInfo.skilluploader.MirrorAttr;
            }

        }
        m_DragonshardList.Clear();
        for (int i = 0,dragonCount = CloneNpc.DragonshardList.Count; i < dragonCount; i++)
        {
            // Shards are recreated from each ExtraSkillID with this clone as the second argument;
            // Release later removes them from the scene by Index.
            Dragonshard p = new Dragonshard(CloneNpc.DragonshardList[i].ExtraSkillID, this);
            m_DragonshardList.Add(p);
        }

        // Example: MirrorAttr values 500 and 1500 sum to 2000, so a CloneArg of 1.2 becomes 1.2 *
        // 1.2 = 1.44.
        CloneArg *= (1.0f + (float)mirrorAttr / 10000.0f);

        stCharacterCard newCard = CloneNpc.OriginCard;
        newCard.SetAttr(EnumAttr.ATTR_ATTACK, newCard.GetAttr(EnumAttr.ATTR_ATTACK) * CloneArg);
        newCard.SetAttr(EnumAttr.ATTR_DEFENSE, newCard.GetAttr(EnumAttr.ATTR_DEFENSE) * CloneArg);
        newCard.SetAttr(EnumAttr.ATTR_MAXHP, newCard.GetAttr(EnumAttr.ATTR_MAXHP) * CloneArg);
        newCard.SetAttr(EnumAttr.ATTR_MAXMP, newCard.GetAttr(EnumAttr.ATTR_MAXMP) * CloneArg);
        newCard.SetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL, newCard.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL));

        m_pOriginCard = newCard;
        m_pCard = newCard;

        // Example: the original at 300 of 1000 HP gives 0.3, so a clone with 1440 max HP starts at
        // 432.
        float hpPercent = (float)CloneNpc.GetHp() / (float)CloneNpc.GetMaxHp();
        float mpPercent = (float)CloneNpc.GetMp() / (float)CloneNpc.GetMaxMp();

        SetHp((long)(newCard.GetAttr(EnumAttr.ATTR_MAXHP) * hpPercent));
        SetMp((long)(newCard.GetAttr(EnumAttr.ATTR_MAXMP) * mpPercent));

        // Base initialisation runs only after the card and HP/MP are set.
        base.InitPlayer(battlescene, index,npcTypeID, wLevel, sort, position, rotation, group, layer, tag);
        UpdateBuffAttr();
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        if (m_cloneNpc !=null && m_pAI != null)
        {
            // Replaces the loaded AI with profile 1036, using the original's skill dictionary.
            m_pAI.SetAI(1036, null, m_cloneNpc.AI.SkillDict);
        }
    }

    protected override void LoadNpcCompleted(GameObject o,params object[] args)
    {
        base.LoadNpcCompleted(o, args);

        //起始位置
        m_myTrans.position = m_pBattleScene.SummonPosition(m_cloneNpc.GetPosition(), m_cloneNpc.CharacterRadius, false, this, NpcCollider, 1f, false);


        m_mrs = m_myTrans.GetComponentsInChildren<MeshRenderer>(true);

        CountAttackRange();
        RrefeshHPComponent();

        if (m_pBattleScene != null)
        {
            SceneContent tempContent = m_pBattleScene.SceneContent;
            if (tempContent != null && tempContent.AvatarBuff != 0)
            {
                AddBuff((uint)tempContent.AvatarBuff, null);
            }
        }

        // Clone and original ignore each other's colliders, since the clone is summoned right
        // beside the original.
        Common.IgnoreCollision(NpcCollider, m_cloneNpc.NpcCollider, true);
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);

        CNormalState state = GetCurrState() as CNormalState;
        if (null != state)
        {
            // Root motion is turned on only when the current state is a CNormalState.
            ApplyRootMotion = true;
        }
    }

    public override void Update()
    {
        base.Update();

        {
            if (m_pLastTimer != null)
            {
                if (m_pLastTimer.IsExpired(false))
                {
                    // Expiry sets HP to zero and removes the npc directly, so the trigger report
                    // is made here for any group.
                    SetHp(0);
                    RemoveNpc();
                    m_pLastTimer.Release();
                    SingletonObject<TriggerManager>.GetInst().NpcDead(m_uiNpcType);
                }
            }
        }
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);

        // Only Evil-group clones report a death through this path.
        if (NpcGroup == eNpcGroup.Evil)
        {
            SingletonObject<TriggerManager>.GetInst().NpcDead(m_uiNpcType);
        }
    }

    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        EnterState(eActionState.Idle, false);
        CurrTarget = null;
        
        // Shards belong to this clone, so they are removed from the scene along with it.
        foreach (var tt in m_DragonshardList)
        {
            CurrBattleScene.RemoveNpc(tt.Index);
        }
        m_DragonshardList.Clear();
    }

    /// <summary>
    /// These checks defer to the original, so the clone shares its stun, damage and movement
    /// immunities.
    /// </summary>
    public override bool IsCanStun()
    {
        return m_cloneNpc.IsCanStun();
    }
    public override bool IsSecondDamageImmune()
    {
        return m_cloneNpc.IsSecondDamageImmune();
    }
    public override bool IsMoveLimitImmune()
    {
        return m_cloneNpc.IsMoveLimitImmune();
    }
    public override int DamageReflexReduce()
    {
        return m_cloneNpc.DamageReflexReduce();
    }
    public override bool IsSuckBloodImmune()
    {
        return m_cloneNpc.IsSuckBloodImmune();
    }
    public override eNpcSortType GetNpcSortType()
    {
        return eNpcSortType.Ghost;
    }
}
