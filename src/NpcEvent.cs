/*
 * Logs the name of a touched townsperson through an EasyTouch touch-start hook that stays active
 * while this component is enabled.
 */
using System.Collections.Generic;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using Gesture = HedgehogTeam.EasyTouch.Gesture;
using UnityEngine;
/// <summary>
/// Npc事件
/// </summary>
public class NpcEvent : MonoBehaviour
{
    public NpcEvent()
    {
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // This assignment replaces any other touch-start handler, and UnsubscribeEvent clears the
        // hook entirely.
        EasyTouch.On_TouchStart = new EasyTouch.TouchStartHandler(On_TouchStart);
    }

    void On_TouchStart(Gesture gesture)
    {
        if(gesture == null)
        {
            return;
        }

        Dictionary<int, HomeNPCContent> npcDic = SingletonObject<CHomeNpc>.GetInst().NpcLoaderDic;
        foreach (KeyValuePair<int, HomeNPCContent> kvp in npcDic)
        {
            // Meeting key 0, or a touch with no picked object, ends the scan.
            if(kvp.Key == 0 || gesture.pickObject == null)
                return;

            if(kvp.Key.ToString() == gesture.pickObject.name)
            {
                MyLog.Log(gesture.pickObject.name);
            }
        }
    }

    void OnDisable()
    {
        this.UnsubscribeEvent();
    }

    void OnDestroy()
    {
        this.UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart = null;
    }

}
