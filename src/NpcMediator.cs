/*
 * Places floating name tags over home-scene NPCs. NpcMediator owns the billboard panel. It creates
 * an NpcNameComponent per NPC and records it in CHomeNpc.NpcNameDic by the NPC's loader key. Each
 * component adds a "component_npcname" item, sets the name text and hides the bubble. It then sets
 * up NpcNameUpdatePos with the NPC's position, height and the world camera. Closing clears the
 * dictionary and removes every tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcMediator : BillboardMediator
{
    private List<NpcNameComponent> nameList = new List<NpcNameComponent>();

    public NpcMediator()
        : base("panel_ui_npcname", "(DynamicComponent)npcname", new string[] { "component_npcname" })
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        UIPanel  panel_ = panel.GetUIPanel;
        panel_.renderQueue = UIPanel.RenderQueue.StartAt;
        // The panel's render queue is fixed to start at 2000.
        panel_.startingRenderQueue = 2000;
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // The shared dictionary is emptied before the tags themselves are removed.
        SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Clear();
        ReleaseNpcName();
    }

    public void InitHomeNpcName(CHomeBaseNpc npc)
    {
        NpcNameComponent temp = new NpcNameComponent(this , npc);
        nameList.Add(temp);
        // For a duplicate key, the first component stays in the dictionary, while every component
        // is kept in nameList.
        if (!SingletonObject<CHomeNpc>.GetInst().NpcNameDic.ContainsKey((uint)npc.homeNpcLoader.Key))
        {
            SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Add((uint)npc.homeNpcLoader.Key, temp);
        }
      

    }

    public CDynamicComponent CdynamicNameComponent
    {
        get
        {
            return m_pDymComponent;
        }
    }

    public void ReleaseNpcName()
    {
        if (m_pDymComponent != null)
        {
            m_pDymComponent.ClearItem();
            // nameList is cleared only when the dynamic component exists.
            nameList.Clear();
        }
    }
}

public class NpcNameComponent
{
    public CPanel panel;
    private Vector3 npcPos;
    CHomeBaseNpc homeBaseNpc;

    private CSprite m_sprPop;
    private CLabel _sprSystemName;

    private uint mLeftTime;
    private float mTime;

    NpcNameUpdatePos m_pNamePos;

    public NpcNameComponent(NpcMediator npc , CHomeBaseNpc homenpc)
    {
        homeBaseNpc = homenpc;
        // Adds a new tag item to the mediator's dynamic component.
        panel = npc.CdynamicNameComponent.AddItem("component_npcname", true);

        m_sprPop = panel.GetElementBase("(Sprite)pop",true) as CSprite;
        _sprSystemName = panel.GetElementBase("(Label)systemname",true) as CLabel;
        SetBubbleActive(false);
        // A name id of 0 leaves the label empty instead of looking up text.
        if (homenpc.homeNpcLoader.Name != 0)
        {
            _sprSystemName.Text = Common.GetText(homenpc.homeNpcLoader.Name);
        }
        else
        {
            _sprSystemName.Text = string.Empty;
        }
        _sprSystemName.MakePixelPerfect();
        npcPos = homenpc.npcposition;

        m_pNamePos = panel.ElementObj.GetComponent<NpcNameUpdatePos>();
        if (m_pNamePos == null)
        {
            m_pNamePos = panel.ElementObj.AddComponent<NpcNameUpdatePos>();
        }
        // These fields let NpcNameUpdatePos place the tag over the NPC at the loader's height,
        // using the scene camera.
        m_pNamePos.npcHightFix = homenpc.homeNpcLoader.height;
        m_pNamePos.npcPos = npcPos;
        m_pNamePos.panel = panel;
        m_pNamePos.bSaveFrist = true;
         m_pNamePos.worldCamera = SingletonObject<CCamera>.GetInst().GetCamera();
        
    }

   

    private void onNpcClick(CButton source = null)
    {
        // Clicks are ignored while the UI is locked; otherwise the NPC's loader key is passed to
        // NpcUIManager as the destination.
        if (SingletonObject<UIManager>.GetInst().IsLocked)
        {
            return;
        }

        if (homeBaseNpc != null)
        {
            uint clickNPCkey = (uint)homeBaseNpc.homeNpcLoader.Key;
            SingletonObject<NpcUIManager>.GetInst().SetDestPosition(clickNPCkey);
        }
    }

    


    public void SetBubbleActive(bool flag)
    {
        m_sprPop.SetActive(flag);
    }
    public CHomeBaseNpc HomeBaseNpc
    {
        get
        {
            return homeBaseNpc;
        }
    }


}
