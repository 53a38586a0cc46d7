/*
 * The avatar's skill effect: SetEffect puts on the skill effect row of that id (0 takes it off),
 * replacing the one before; Update drops an id with no row. Effects are state only: nothing
 * draws.
 */
public class CEffectManage
{
    private uint m_effectID = 0;

    public void Init()
    {
        m_effectID = 0;
    }

    public void SetEffect(uint effectID)
    {
        m_effectID = effectID;
    }

    public void Update()
    {
        if (m_effectID != 0 && HolderManager.m_SkillEffectHolder.GetStaticInfo((int)m_effectID) == null)
        {
            m_effectID = 0;
        }
    }
}
