/*
 * The avatar's pet in a BattleScene: made from its PetContent row and model, it takes no part in
 * fights (AffectResult targets skip it through GetNearestNpc) and follows its owner, walking back
 * whenever it is more than FOLLOW_DISTANCE away.
 */
using UnityEngine;

public class Pet : CBaseNpc
{
    public const float FOLLOW_DISTANCE = 3f;
    public const float FOLLOW_SPEED = 5f;

    private PetContent m_petContent;
    private BaseBattlePlayer m_pOwner;

    public Pet()
    {
    }

    /// <summary>Whether the pet row was found and the pet could be made.</summary>
    public bool IsValid
    {
        get { return m_petContent != null; }
    }

    public BaseBattlePlayer Owner
    {
        get { return m_pOwner; }
        set { m_pOwner = value; }
    }

    public void InitPet(BattleScene battlescene, uint index, uint petID, int level, Vector3 position)
    {
        m_petContent = HolderManager.m_PetHolder.GetStaticInfo(petID);
        if (m_petContent == null)
            return;
        base.Init(battlescene, index, petID, NpcAtt.NpcGroup_OwnerPlayer, level, eNpcSort.Pet, position, Quaternion.identity, "Untagged");
    }

    public override void InitCharacterCard(int wLevel)
    {
        stCharacterCard card = new stCharacterCard(false);
        card.SetAttr(EnumAttr.ATTR_MAXHP, 1);
        m_pOriginCard = card;
        base.InitCharacterCard(wLevel);
        SetHp(GetMaxHp());
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        PetModelContent model = m_petContent.ModelLoader;
        if (model == null || string.IsNullOrEmpty(model.Path))
            return;
        LoadModel(model.Path, -1, position, rotation);
    }

    public override bool IsKill()
    {
        return false;
    }

    public override void Update()
    {
        base.Update();
        if (m_bPause || m_pOwner == null || m_myTrans == null || m_pOwner.GetTransform() == null)
            return;
        Vector3 dir = m_pOwner.GetPosition() - m_myTrans.position;
        dir.y = 0;
        if (dir.magnitude > FOLLOW_DISTANCE)
            SimpleMove(dir, FOLLOW_SPEED);
    }

    public override string GetName()
    {
        return m_petContent != null ? Common.GetText(m_petContent.PetName) : string.Empty;
    }
}
