/*
 * An npc a skill leaves in the scene (a totem, a trap): it belongs to its caster's group, cannot
 * be targeted (GetNearestNpc skips SkillNpc) and is looked past by the scene's npc-type lookups.
 */
using UnityEngine;

public class SkillNpc : CBaseNpc
{
    private CBaseNpc m_pCaster;

    public SkillNpc()
    {
    }

    public CBaseNpc Caster
    {
        get { return m_pCaster; }
        set { m_pCaster = value; }
    }

    public override bool IsKill()
    {
        return false;
    }
}
