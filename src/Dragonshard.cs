/*
 * A dragon shard a player carries: the extra skill it grants and the scene index it holds, by
 * which its owner's Release takes it out of the scene.
 */
public class Dragonshard
{
    private int m_extraSkillID;
    private uint m_uiIndex;
    private BaseBattlePlayer m_pOwner;

    public Dragonshard(int extraSkillID, BaseBattlePlayer owner)
    {
        m_extraSkillID = extraSkillID;
        m_pOwner = owner;
        if (owner != null && owner.CurrBattleScene != null)
            m_uiIndex = owner.CurrBattleScene.GetEmptyIndex();
    }

    public int ExtraSkillID
    {
        get { return m_extraSkillID; }
    }

    public uint Index
    {
        get { return m_uiIndex; }
    }

    public BaseBattlePlayer Owner
    {
        get { return m_pOwner; }
    }
}
