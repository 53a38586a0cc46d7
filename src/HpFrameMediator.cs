/*
 * Hands out health-bar child panels on a shared billboard panel. AddHpFrame opens the panel on
 * first use; once the panel is open, it adds one child from the dynamic component and passes it to
 * the caller's callback. The NPC sort picks which component prefab is used.
 */
using UnityEngine;

public class HpFrameMediator : BillboardMediator
{
    public HpFrameMediator()
        : base("panel_ui_fightblood", "(DynamicComponent)fightblood", "component_ui_fightblood", "component_ui_bossblood", "component_mercenaryname")
    {
    }

    public void AddHpFrame(AddHpCallBack callBack, eNpcSortType npcSort = eNpcSortType.NormalMonster)
    {
        // On first use, the child is added inside the Open callback, so nothing is added before
        // the panel has loaded.
        if (isFirstOpen)
        {
            Open(delegate()
            {
                OpenCallBack(callBack, npcSort);
            });
        }
        else
        {
            OpenCallBack(callBack, npcSort);
        }
    }

    void OpenCallBack(AddHpCallBack callBack, eNpcSortType npcSort = eNpcSortType.NormalMonster)
    {
        CPanel childPanel = null;
        // Normal and ghost NPCs get the plain bar, leader, elite and chapter boss NPCs get the
        // boss bar, and mercenaries get the name component with AddItem's flag set to true; any
        // other sort passes null to the callback.
        switch (npcSort)
        {
            case eNpcSortType.NormalMonster:
            case eNpcSortType.Ghost:
                {
                    childPanel = m_pDymComponent.AddItem("component_ui_fightblood", false);
                }
                break;
            case eNpcSortType.LeaderMonster:
            case eNpcSortType.EliteMonster:
            case eNpcSortType.ChapterBoss:
                {
                    childPanel = m_pDymComponent.AddItem("component_ui_bossblood", false);
                }
                break;
            case eNpcSortType.Mercenary:
                {
                    childPanel = m_pDymComponent.AddItem("component_mercenaryname", true);
                    break;
                }
            default:
                break;
        }
        if (callBack != null)
        {
            callBack(childPanel);
        }
    }
}
