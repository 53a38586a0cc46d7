/*
 * The town's npcs (SingletonObject). CreateHomeNpc loads every row of the home npc table into
 * the town (NpcLoaderDic by id, the loaded npcs by id); InitNpcName opens the name panel and puts
 * a name over each npc (NpcNameDic); ReleaseHomeNpc removes them all. A tap on an npc walks the
 * player to it (NpcClickReceiver).
 */
using System.Collections.Generic;
using UnityEngine;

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
            if (m_npcDic.ContainsKey(id))
            {
                continue;
            }
            m_npcLoaderDic[content.Key] = content;
            HomeNpcAvatar npc = new HomeNpcAvatar(content);
            m_npcDic.Add(id, npc);
            npc.InitAvatar(id);
            GameObject o = npc.gameObject;
            if (o != null && o.GetComponent<NpcClickReceiver>() == null)
            {
                o.AddComponent<NpcClickReceiver>();
            }
        }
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
