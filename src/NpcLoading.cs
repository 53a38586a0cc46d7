/*
 * Shows an npc's model in a UI texture. CreatNpc's kind picks the table the id is read from:
 * 0 a town npc, 1 a mercenary, 2 a monster.
 */
using UnityEngine;

public class NpcLoading : BaseRenderAvatar
{
    public NpcLoading(bool bRenderTexture, bool bShadow = false)
        : base(bRenderTexture, bShadow)
    {
    }

    /// <summary>
    /// Kind 0 takes the town npc row's ResPath directly. Every other kind goes through the monster
    /// model table: kind 1 uses the mercenary row's ModelID, and any other value (not only 2) uses
    /// the monster row's ModelID.
    /// </summary>
    public void CreatNpc(uint id, int kind = 0)
    {
        string path = null;
        if (kind == 0)
        {
            HomeNPCContent npc = HolderManager.m_HomeNPCHolder.GetStaticInfo(id);
            if (npc != null)
            {
                path = npc.ResPath;
            }
        }
        else
        {
            // When the mercenary or monster row is missing, modelID stays 0 and the model table is
            // still asked for id 0.
            int modelID = 0;
            if (kind == 1)
            {
                MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(id);
                if (mercenary != null)
                {
                    modelID = mercenary.ModelID;
                }
            }
            else
            {
                MonsterContent monster = HolderManager.m_MonsterHolder.GetStaticInfo(id);
                if (monster != null)
                {
                    modelID = monster.ModelID;
                }
            }
            MonsterModelContent model = HolderManager.m_MonsterModelHolder.GetStaticInfo(modelID);
            if (model != null)
            {
                path = model.Path;
            }
        }
        // Path is still null here when any row along the way was missing, so the error is logged
        // and nothing loads.
        if (path == null)
        {
            MyLog.LogError("NpcLoading::CreatNpc no model for " + id);
            return;
        }
        LoadModel(path, eObjectType.Monster);
    }
}
