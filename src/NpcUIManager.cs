/*
 * What a town npc opens (SingletonObject). SetDestPosition walks the player to an npc (its
 * arrival runs the npc's event); OpenNpcUI opens the screen the npc's row names (through
 * UIManager.GetMediator), or, when no screen answers to that name, the npc's default dialog
 * (bShowDefaultDialog, closed by a tap on the dialog).
 */
using UnityEngine;

public class NpcUIManager
{
    public bool bShowDefaultDialog;

    public void SetDestPosition(uint npcID)
    {
        CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(npcID);
        if (npc == null || npc.gameObject == null)
        {
            return;
        }
        SingletonObject<CPlayer>.GetInst().ClickNpc(npc.gameObject, null);
    }

    public void OpenNpcUI(uint npcID)
    {
        HomeNPCContent content = HolderManager.m_HomeNPCHolder.GetStaticInfo(npcID);
        if (content == null)
        {
            return;
        }
        BaseMediator mediator = SingletonObject<UIManager>.GetInst().GetMediator(content.UiName);
        if (mediator != null)
        {
            mediator.Open();
            return;
        }
        bShowDefaultDialog = true;
        TaskMediator task = SingletonObject<TaskMediator>.GetInst();
        task.Open(delegate()
        {
            task.InitPanel((int)npcID, Common.GetText(content.Name));
        });
    }
}
