/*
 * Drops of a battle (SingletonObject; BattleScene drives it). Each frame it looks for monsters
 * that died since the last frame; a dead monster whose id has a drop row rolls that row's list
 * for the battle type (Protect, Forver, PhypleMap, else Challenge): each entry is
 * [item id, odds in a million, number or equip quality]. What drops lies for PICK_DELAY seconds,
 * then goes into the bag (an equip is made at the quality rolled), the pick-up line shows it and
 * each item picked counts on the collect missions of its id.
 * Release drops what was not picked yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class CDropObjectManager : SingletonObject<CDropObjectManager>
{
    private const float PICK_DELAY = 1f;

    private List<CDropObjectInfo> m_dropList = new List<CDropObjectInfo>();
    private List<float> m_dropTimeList = new List<float>();
    private List<uint> m_deadNpcList = new List<uint>();

    public void Init()
    {
        m_dropList.Clear();
        m_dropTimeList.Clear();
        m_deadNpcList.Clear();
    }

    public void Update()
    {
        BattleScene scene = SingletonObject<BattleScene>.GetInst();
        foreach (KeyValuePair<uint, CBaseNpc> kv in scene.GetNpcDict())
        {
            CBaseNpc npc = kv.Value;
            if (npc is Monster && npc.IsDead() && !m_deadNpcList.Contains(npc.Index))
            {
                m_deadNpcList.Add(npc.Index);
                DropFrom(npc, scene.BattleType);
            }
        }

        for (int i = m_dropList.Count - 1; i >= 0; i--)
        {
            if (Time.time - m_dropTimeList[i] >= PICK_DELAY)
            {
                CDropObjectInfo drop = m_dropList[i];
                m_dropList.RemoveAt(i);
                m_dropTimeList.RemoveAt(i);
                PickUp(drop);
            }
        }
    }

    public void Release()
    {
        Init();
    }

    private void DropFrom(CBaseNpc npc, eBattleType battleType)
    {
        DropItemContent content;
        HolderManager.m_DropItemHolder.GetDict().TryGetValue((int)npc.NpcType, out content);
        if (content == null)
        {
            return;
        }
        List<BaseIntContent> dropList;
        switch (battleType)
        {
            case eBattleType.Protect:
                dropList = content.ProtectDrop;
                break;
            case eBattleType.Forver:
                dropList = content.ForverDrop;
                break;
            case eBattleType.PhypleMap:
                dropList = content.MapDrop;
                break;
            default:
                dropList = content.ChallengeDrop;
                break;
        }
        if (dropList == null)
        {
            return;
        }
        for (int i = 0; i < dropList.Count; i++)
        {
            List<int> entry = dropList[i].list;
            if (entry == null || entry.Count < 2 || Random.Range(0, 1000000) > entry[1])
            {
                continue;
            }
            ItemData data = new ItemData();
            data.ItemID = entry[0];
            data.Num = entry.Count >= 3 ? entry[2] : 1;
            m_dropList.Add(new CDropObjectInfo(data));
            m_dropTimeList.Add(Time.time);
        }
    }

    private void PickUp(CDropObjectInfo drop)
    {
        ItemManager itemManager = SingletonObject<ItemManager>.GetInst();
        int itemID = drop.m_itemData.ItemID;
        int num = drop.m_itemData.Num;
        if (itemID / 10000000 == 3)
        {
            ItemData equip = itemManager.MapDropEquip(itemID, (byte)num);
            itemManager.AddEquip(equip);
            SingletonObject<BattleGetItemMediiator>.GetInst().AddItemList(itemID, equip.Quality, 1);
        }
        else
        {
            ItemData item = itemManager.AddItem(itemID, num);
            byte quality = item != null ? item.Quality : (byte)1;
            SingletonObject<BattleGetItemMediiator>.GetInst().AddItemList(itemID, quality, num);
            for (int i = 0; i < num; i++)
            {
                SingletonObject<MissionManager>.GetInst().UpdateMission(eMissionType.Collect, itemID);
            }
        }
    }
}
