/*
 * Represents a summoned mercenary in battle and keeps its stats, model and UI display tied to its
 * summoner. Init reads the mercenary and model table rows before base initialisation, and
 * CreateNpc starts an asynchronous model load that ends in LoadNpcCompleted, which places the
 * mercenary beside its summoner. UpdateMercenaryCard rebuilds the stat card and passive skills
 * from the mercenary data and the summoner's passives, and InitCharacterCard and UpdateLevel reuse
 * it. FadeOut gathers materials and switches them to a transparent shader, and Update lowers their
 * alpha every frame for as long as that list is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mercenary : CBaseNpc
{
    private uint m_uiMercenaryID;

    private MercenaryData m_pMercenaryData;

    private MonsterModelContent m_monsterModelContent;

    private MercenaryContent m_mercenaryContent;

    private CBaseNpc m_pSummoner;

    /// <summary>
    /// Value written to each faded material's _AlphaCon property; FadeOut sets it to 1 and Update
    /// lowers it.
    /// </summary>
    private float m_mercenaryAlpha;

    /// <summary>
    /// Divisor for the fade rate: alpha drops by 1/2 per unit of time returned by
    /// Timer.GetTimeForDateTime, so it goes from 1 to 0 over two units.
    /// </summary>
    private float m_mercenaryVertexSpeed = 2f;

    /// <summary>
    /// Materials under fade control. FadeOut fills it, and FadeOut and Release clear it; while it
    /// is non-empty, Update keeps lowering the alpha.
    /// </summary>
    private List<Material> m_mercenaryMaterials = new List<Material>();

    public Mercenary()
    {
    }

    public MercenaryData MyMercenaryData
    {
        get
        {
            return this.m_pMercenaryData;
        }
        set
        {
            this.m_pMercenaryData = value;
        }
    }

    public CBaseNpc SummonerNpc
    {
        get
        {
            return this.m_pSummoner;
        }
        set
        {
            this.m_pSummoner = value;
        }
    }

    public override bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        // The ID and table rows are stored before base.Init so the speed and weapon below are
        // already set when base initialisation runs.
        this.m_uiMercenaryID = uiNpcID;
        this.m_mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(this.m_uiMercenaryID);
        this.m_monsterModelContent = HolderManager.m_MonsterModelHolder.GetStaticInfo(this.m_mercenaryContent.ModelID);
        // Passes half the table move speed and then the full value; a MoveSpeed of 6 gives 3 and
        // 6.
        base.SetOrigionSpeed((float) this.m_mercenaryContent.MoveSpeed / 2f, (float) this.m_mercenaryContent.MoveSpeed);
        base.WeaponID = (uint) this.m_mercenaryContent.WeaponID;
        return base.Init(battlescene, index, uiNpcID, group, nLevel, sort, position, rotation, tag, ExtraAiList, ExtraSkillDict);
    }

    public override void InitCharacterCard(int wLevel)
    {
        base.InitCharacterCard(wLevel);
        // The card is rebuilt first because the starting HP below is read from the rebuilt origin
        // card, so the mercenary starts at full health and the UI ratio is 1.
        this.UpdateMercenaryCard();
        long attr = (long) this.m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXHP);
        base.SetHp(attr);
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryHp(1f);
        int showLevel = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(this.MyMercenaryData);
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryLevel(showLevel);
    }

    public void UpdateMercenaryCard()
    {
        // Clearing first lets UpdateLevel call this again without stacking passive skills twice.
        this.m_unActiveSkillList.Clear();
        if (this.m_pMercenaryData != null)
        {
            this.m_pOriginCard = SingletonObject<MercenaryManager>.GetInst().GetCard(this.m_pMercenaryData, (byte)eEquipOwnerType.MERCENARYS_BATTLE_HORSE);
            List<int> list = this.m_pMercenaryData.UnActiveSkill();
            foreach (int current in list)
            {
                SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo((uint) current);
                base.AddUnActiveSkill(staticInfo, 1);
            }
            // The race (phyle) skill from the mercenary table is added after the data's own
            // unactivated skills.
            SkillUpContent phyleSkill = HolderManager.m_SkillUpHolder.GetStaticInfo(this.m_mercenaryContent.PhyleSkill);
            base.AddUnActiveSkill(phyleSkill, 1);
        }
        // For each summoner passive whose SkillUp row has a nonzero SummonSkillID, the skill it
        // points to is granted to the mercenary; rows that are missing are skipped.
        if (this.m_pSummoner != null)
        {
            List<CUnActiveSkill> unActiveSkillList = this.m_pSummoner.UnActiveSkillList;
            foreach (CUnActiveSkill summonerSkill in unActiveSkillList)
            {
                uint skillUpID = summonerSkill.GetSkillUpID();
                SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
                if (skillUp != null && skillUp.SummonSkillID != 0u)
                {
                    SkillUpContent summonSkill = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUp.SummonSkillID);
                    if (summonSkill != null)
                    {
                        base.AddUnActiveSkill(summonSkill, 1);
                    }
                }
            }
        }
        // Buff attributes are recomputed only after the skill list has been fully rebuilt.
        base.UpdateBuffAttr();
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        string path = this.m_monsterModelContent.Path;
        this.m_pNpcObj = new CObject(path);
        uint num = 12u;
        this.m_pNpcObj.Layer = (int) num;
        // The layer is kept both on the object and in m_nLayer.
        this.m_nLayer = (int) num;
        this.m_pNpcObj.Name = this.m_uiIndex.ToString();
        // The model loads asynchronously; setup continues in LoadNpcCompleted.
        this.m_pNpcObj.CallBack = new ObjectCallback(this.LoadNpcCompleted);
        this.m_pNpcObj.IsMemoryFactory = true;
        this.m_pNpcObj.ObjectType = eObjectType.Monster;
        // Casts downward from 5 units above the spawn point, up to 100 units, against layer mask
        // 1024 (layer 10). On a hit the spawn sits 1 unit above the ground, so y 3 over ground at
        // 0 becomes y 1; otherwise the given position is kept.
        Ray ray = new Ray(position + Vector3.up * 5f, Vector3.down);
        RaycastHit raycastHit;
        if (Physics.Raycast(ray, out raycastHit, 100f, 1024))
        {
            position = new Vector3(position.x, raycastHit.point.y, position.z) + Vector3.up;
        }
        this.m_pNpcObj.BornPosition = position;
        this.m_pNpcObj.BornRotation = rotation;
        this.m_pNpcObj.LoadObject();
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        // Builds a key set of active skill IDs plus the normal attack, with null values.
        // Dictionary.Add throws if an ID appears twice, including when NormalAttack is also in the
        // active list.
        if (this.m_pAI != null && this.m_mercenaryContent != null)
        {
            Dictionary<int, CSkillupInfo> dictionary = new Dictionary<int, CSkillupInfo>();
            List<int> activeSkillList = this.m_mercenaryContent.ActiveSkillList;
            for (int i = 0; i < activeSkillList.Count; i++)
            {
                dictionary.Add(activeSkillList[i], null);
            }
            dictionary.Add(this.m_mercenaryContent.NormalAttack, null);
            this.m_pAI.SetAI(1036u, null, dictionary);
        }
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        // A failed load stops here, before base setup runs.
        if (o == null)
        {
            return;
        }
        base.LoadNpcCompleted(o, args);
        this.AddBuff(9008u, null, null, false, 0f);
        // Scale is forced to 1 whatever the model row says.
        this.m_modelSize = 1f;
        o.transform.localScale = Vector3.one * this.m_modelSize;
        string aniPath = this.m_monsterModelContent.AniPath;
        // The animator controller is loaded separately and handed to LoadAcnimatorCtrl.
        LoadHelp.LoadObject(string.Empty, aniPath, ThreadPriority.Normal, new LoadDelegate(this.LoadAcnimatorCtrl), false, true);
        // Replaces the raycast born position with a spot near the summoner, so SummonerNpc must be
        // set before loading finishes.
        this.m_myTrans.position = this.m_pBattleScene.SummonPosition(this.SummonerNpc.GetPosition(), this.SummonerNpc.CharacterRadius, false, this, this.NpcCollider, 1f, false);
        this.BornScript(false);
        // Mercenary and summoner never push each other.
        Common.IgnoreCollision(this.NpcCollider, this.m_pSummoner.NpcCollider, true);
    }

    protected override void InitModel(GameObject o)
    {
        base.InitModel(o);
        // If the model has a CharacterController, it is enabled and registered as the NPC's
        // collider, which SimpleMove then drives.
        this.m_characterController = (CharacterController) o.GetComponent<CharacterController>();
        if (this.m_characterController != null)
        {
            ((Collider) this.m_characterController).enabled = true;
            base.SetCollider(this.m_characterController, 0f, true);
        }
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);
        // The animator starts in Idle, and the ragdoll is created only after the animator exists.
        this.EnterState(eActionState.Idle, false);
        this.m_pRagdoll = new CRagdoll();
        this.m_pRagdoll.Init(this);
    }

    public override bool CanMove
    {
        get
        {
            // With no AI, the mercenary can always move; with AI, both the AI and the stored flag
            // must allow it. The setter only stores the flag.
            return this.m_pAI == null || (this.m_pAI.CanMove() && this.m_bMove);
        }
        set
        {
            this.m_bMove = value;
        }
    }

    public override bool CanTurn
    {
        get
        {
            return this.m_pAI == null || (this.m_pAI.CanTurn() && this.m_bTurn);
        }
        set
        {
            this.m_bTurn = value;
        }
    }

    public override void SimpleMove(Vector3 dir, float speed)
    {
        if (null != this.m_characterController && this.m_characterController.enabled)
        {
            // When m_bStopSimpleMove is set, horizontal motion is zeroed but the fixed downward
            // push below still applies.
            Vector3 a = dir.normalized * speed;
            if (this.m_bStopSimpleMove)
            {
                a = Vector3.zero;
            }
            // The downward 5 units is not scaled by deltaTime, so each call presses the controller
            // against the ground by a full step.
            this.m_characterController.Move(a * Time.deltaTime - Vector3.up * 5f);
            // Falling below y -100 counts as a non-natural death.
            if (this.m_myTrans.position.y < -100f)
            {
                this.NpcDead(false, null, false);
            }
        }
    }

    public override void Update()
    {
        base.Update();
        if (this.m_pAI != null)
        {
            this.m_pAI.Update();
        }
        if (this.m_mercenaryMaterials.Count > 0)
        {
            // Alpha is not clamped. With speed 2 and a time of 0.1, alpha goes from 1 to 0.95, and
            // it keeps falling below zero while materials remain in the list.
            this.m_mercenaryAlpha -= 1f / this.m_mercenaryVertexSpeed * Timer.GetTimeForDateTime(Time.deltaTime);
            foreach (Material current in this.m_mercenaryMaterials)
            {
                current.SetFloat("_AlphaCon", this.m_mercenaryAlpha);
            }
        }
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);
    }

    public override void RemoveNpc()
    {
        base.RemoveNpc();
        // Besides base cleanup, the NPC is removed from the scene by index and its GameObject is
        // hidden.
        this.m_pBattleScene.RemoveNpc(this.m_uiIndex);
        if (null != this.m_myTrans)
        {
            this.m_myTrans.gameObject.SetActive(false);
        }
    }

    public override void ResetMaterial()
    {
        base.ResetMaterial();
        // Restores the opaque shader on faded materials and on the first MeshRenderer of each
        // weapon. The list itself is kept.
        foreach (Material current in this.m_mercenaryMaterials)
        {
            current.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
        }
        if (this.m_leftWeapon != null)
        {
            MeshRenderer[] componentsInChildren = this.m_leftWeapon.GetComponentsInChildren<MeshRenderer>();
            if (componentsInChildren.Length > 0)
            {
                foreach (Material leftMaterial in componentsInChildren[0].materials)
                {
                    leftMaterial.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
                }
            }
        }
        if (this.m_rightWeapon != null)
        {
            MeshRenderer[] rightRenderers = this.m_rightWeapon.GetComponentsInChildren<MeshRenderer>();
            if (rightRenderers.Length > 0)
            {
                foreach (Material rightMaterial in rightRenderers[0].materials)
                {
                    rightMaterial.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
                }
            }
        }
    }

    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        this.m_mercenaryMaterials.Clear();
    }

    public void FadeOut()
    {
        // Clearing first means repeated calls do not add the same renderers twice.
        this.m_mercenaryMaterials.Clear();
        SkinnedMeshRenderer[] componentsInChildren = this.m_myTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
        SkinnedMeshRenderer[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = array[i];
            // Renderer.materials returns per-renderer instances, so only this mercenary's look
            // changes.
            Material[] materials = skinnedMeshRenderer.materials;
            for (int j = 0; j < materials.Length; j++)
            {
                Material material = materials[j];
                this.m_mercenaryMaterials.Add(material);
                material.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
            }
        }
        if (this.m_leftWeapon != null)
        {
            MeshRenderer[] leftRenderers = this.m_leftWeapon.GetComponentsInChildren<MeshRenderer>();
            if (leftRenderers.Length > 0)
            {
                // For each weapon, only the first MeshRenderer's materials fade, matching
                // ResetMaterial.
                Material[] leftMaterials = leftRenderers[0].materials;
                for (int k = 0; k < leftMaterials.Length; k++)
                {
                    Material leftMaterial = leftMaterials[k];
                    this.m_mercenaryMaterials.Add(leftMaterial);
                    leftMaterial.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
                }
            }
        }
        if (this.m_rightWeapon != null)
        {
            MeshRenderer[] rightRenderers = this.m_rightWeapon.GetComponentsInChildren<MeshRenderer>();
            if (rightRenderers.Length > 0)
            {
                Material[] rightMaterials = rightRenderers[0].materials;
                for (int l = 0; l < rightMaterials.Length; l++)
                {
                    Material rightMaterial = rightMaterials[l];
                    this.m_mercenaryMaterials.Add(rightMaterial);
                    rightMaterial.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
                }
            }
        }
        // Starting at 1 gives a fully opaque frame before Update begins lowering it.
        this.m_mercenaryAlpha = 1f;
    }

    public void UpdateLevel()
    {
        if (this.m_cdBloodName != null)
        {
            this.m_cdBloodName.Text = this.GetName();
        }
        // Levelling up shows an effect, rebuilds the card, heals to the new maximum HP and pushes
        // the new name and HP to the UI.
        base.CreateParticle(70000114u, null, null, false);
        this.UpdateMercenaryCard();
        base.SetHp((long) this.m_pCard.GetAttr(EnumAttr.ATTR_MAXHP));
        this.RrefeshHPComponent();
    }

    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();
        long hp = base.GetHp();
        long num = (long) this.m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
        // Reports HP as a fraction of maximum; 300 of 1200 gives 0.25.
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryHp((float) hp / (float) num);
    }

    public override eNpcSortType GetNpcSortType()
    {
        return eNpcSortType.Mercenary;
    }

    public override List<float> GetAniMoveSpeed()
    {
        return this.m_monsterModelContent.AniMoveSpeed;
    }

    public override float GetMaxMoveSpeed()
    {
        // A fixed cap, independent of the table's MoveSpeed.
        return 100f;
    }

    public override bool IsKill()
    {
        // Mercenaries are always killable, are never knocked down or launched, and use death
        // action 0.
        return true;
    }

    public override bool IsHitDown()
    {
        return false;
    }

    public override bool IsBeatFly()
    {
        return false;
    }

    public override int GetDeadActID()
    {
        return 0;
    }

    public override string GetName()
    {
        // Returns an empty name when no table row was loaded.
        if (this.m_mercenaryContent == null)
        {
            return string.Empty;
        }
        string text = Common.GetText(this.m_mercenaryContent.Name);
        Color qualityColor = Common.GetQualityColor((int) this.m_mercenaryContent.Quality);
        // Wraps the name in a quality-coloured bracket tag closed by [-].
        text = "[" + Common.GetColorString(qualityColor) + "]" + text + "[-]";
        string phyleString = Common.GetPhyleString((ePhyleType) this.m_mercenaryContent.PhyleType);
        // The result is the coloured name, a space, the race text, three spaces, then "Lv." and
        // the displayed level, for example "...[-] Race   Lv.5".
        return string.Concat(new object[]
        {
            text,
            " ",
            phyleString,
            "   Lv.",
            SingletonObject<MercenaryManager>.GetInst().GetShowLevel(this.m_pMercenaryData)
        });
    }
}
