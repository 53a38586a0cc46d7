/*
 * Shows a hero's model in a UI texture, with the relic it carries when one is given.
 */
using UnityEngine;

public class AvatarLoading : BaseRenderAvatar
{
    private ReliceLoad m_reliceLoad = new ReliceLoad();
    private int m_reliceID;

    public AvatarLoading(bool bRenderTexture = true, bool bShadow = false)
        : base(bRenderTexture, bShadow)
    {
    }

    /// <summary>
    /// A missing player row logs an error and loads nothing. The relic id is stored before
    /// LoadModel because OnModelLoaded reads it once the model arrives.
    /// </summary>
    public void CreatPartner(int playerID, int reliceID = 0)
    {
        PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
        if (player == null)
        {
            MyLog.LogError("AvatarLoading::CreatPartner no player " + playerID);
            return;
        }
        m_reliceID = reliceID;
        LoadModel(player.ModelPath, eObjectType.Monster);
    }

    protected override void OnModelLoaded(GameObject o)
    {
        // A relic id of 0 means no relic. Otherwise the relic is attached under the loaded model's
        // transform.
        if (m_reliceID != 0)
        {
            m_reliceLoad.ReloadRelice(m_reliceID, o.transform);
        }
    }

    public override void Release(eObjectDestroyType type = eObjectDestroyType.Memory)
    {
        // The relic is released before the base releases the model.
        m_reliceLoad.Release();
        base.Release(type);
    }
}
