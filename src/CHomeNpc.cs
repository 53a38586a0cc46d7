/*
 * The town's npcs (SingletonObject). CreateHomeNpc loads the rows of the home npc table into the
 * town (NpcLoaderDic by id, the loaded npcs by id): the merchants of the secret shop and the
 * space shop only while their shop's time runs; InitNpcName opens the name panel and puts a name
 * over each npc (NpcNameDic); ReleaseHomeNpc removes them all.
 */
using System.Collections.Generic;

public class CHomeNpc : SingletonObject<CHomeNpc>
{
    private Dictionary<int, HomeNPCContent> m_npcLoaderDic = new Dictionary<int, HomeNPCContent>();
    private Dictionary<uint, HomeNpcAvatar> m_npcDic = new Dictionary<uint, HomeNpcAvatar>();
    private Dictionary<uint, NpcNameComponent> m_npcNameDic = new Dictionary<uint, NpcNameComponent>();

    public Dictionary<int, HomeNPCContent> NpcLoaderDic
    {
        get { return m_npcLoaderDic; }
    }

    public Dictionary<uint, NpcNameComponent> NpcNameDic
    {
        get { return m_npcNameDic; }
    }

    public void CreateHomeNpc()
    {
        foreach (HomeNPCContent content in HolderManager.m_HomeNPCHolder.GetDict().Values)
        {
            uint id = (uint)content.Key;
            if (m_npcDic.ContainsKey(id) || !IsShow(content))
            {
                continue;
            }
            m_npcLoaderDic[content.Key] = content;
            HomeNpcAvatar npc = new HomeNpcAvatar(content);
            m_npcDic.Add(id, npc);
            npc.InitAvatar(id);
        }
    }

    /// <summary>The secret and space merchants come with their shop's time and go when it runs out.</summary>
    private bool IsShow(HomeNPCContent content)
    {
        AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (content.UiName == "panel_ui_secretshop")
        {
            return data.LeftSecretShopTime > 0;
        }
        if (content.UiName == "panel_ui_spaceshop")
        {
            return data.LeftSpaceShopTime > 0;
        }
        return true;
    }

    public void ReleaseHomeNpc(eObjectDestroyType type)
    {
        foreach (HomeNpcAvatar npc in m_npcDic.Values)
        {
            if (npc.npcCObj != null)
            {
                npc.npcCObj.DestroyGameObject(type);
            }
        }
        m_npcDic.Clear();
        m_npcLoaderDic.Clear();
        m_npcNameDic.Clear();
    }

    /// <summary>Opens the name panel and names every npc of the town.</summary>
    public void InitNpcName()
    {
        NpcMediator mediator = SingletonObject<NpcMediator>.GetInst();
        mediator.Open(delegate()
        {
            mediator.ReleaseNpcName();
            m_npcNameDic.Clear();
            foreach (HomeNpcAvatar npc in m_npcDic.Values)
            {
                mediator.InitHomeNpcName(npc);
            }
        });
    }

    public CHomeBaseNpc GetNpcTrans(uint npcID)
    {
        HomeNpcAvatar npc;
        m_npcDic.TryGetValue(npcID, out npc);
        return npc;
    }

    public void PlayAction(int npcID, string actionName)
    {
        CHomeBaseNpc npc = GetNpcTrans((uint)npcID);
        if (npc != null)
        {
            npc.PlayAction(actionName);
        }
    }
}
