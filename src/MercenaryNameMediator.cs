/*
 * Shows a floating name tag for one mercenary. The tag has coloured name, race text and level,
 * plus a health bar that stays hidden until SetHp is first called. SetName opens the panel and
 * builds the tag inside the open callback. Update then passes the mercenary's current world
 * position to the NpcNameUpdatePos component on the tag every frame. ClearName removes the tag and
 * drops the references, so position updates stop.
 */
using UnityEngine;

class MercenaryNameComponent
{
    public CPanel panel;

    Vector3 npcPos;     // NPC 的坐标点
    CLabel lab_name;    // 雇佣兵名字
    CProgressBar progress_hp;   // 血条
    NpcNameUpdatePos m_npcPos;  // 跟随脚本

    public MercenaryNameComponent(CDynamicComponent parent, GameObject obj, MercenaryData data)
    {
        panel = parent.AddItem("component_mercenaryname");
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        progress_hp = panel.GetElementBase("(ProgressBar)fightblood", true) as CProgressBar;
        progress_hp.SetActive(false);

        SetLevel(data);

        npcPos = obj.transform.position;

        m_npcPos = panel.ElementObj.GetComponent<NpcNameUpdatePos>();
        if (m_npcPos == null)
        {
            m_npcPos = panel.ElementObj.AddComponent<NpcNameUpdatePos>();
        }
        var controller = obj.GetComponent<CharacterController>();
        if (controller != null)
        {
            // The height offset is the character controller height, or 2 when there is no
            // controller.
            m_npcPos.npcHightFix = controller.height ;
        }
        else
        {
            m_npcPos.npcHightFix = 2f;
        }
        m_npcPos.npcPos = npcPos;
        m_npcPos.panel = panel;
        m_npcPos.bSaveFrist = true;
        // Uses the game's world camera for positioning.
        m_npcPos.worldCamera = SingletonObject<CCamera>.GetInst().GetCamera();
    }

    // 设置雇佣兵血量
    public void SetHp(float percent)
    {
        progress_hp.SetActive(true);
        progress_hp.SetValue(percent);
    }

    // 设置等级和名字
    public void SetLevel(MercenaryData data)
    {
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content != null)
        {
            string name = Common.GetText(content.Name);
            Color color = Common.GetQualityColor(content.Quality);
            // Wraps the name in colour markup closed by [-], giving text such as "Name Race
            // Lv.N".
            name = "[" + Common.GetColorString(color) + "]" + name + "[-]";

            string phyle = Common.GetPhyleString((ePhyleType)content.PhyleType);
            lab_name.Text = name + " " + phyle + "   Lv." + SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data);
        }
    }

    public void SetPos(Vector3 pos)
    {
        if (m_npcPos != null)
        {
            m_npcPos.npcPos = pos;
        }
    }
}

/// <summary>
/// Holds at most one mercenary name tag and keeps it following its object.
/// </summary>
public class MercenaryNameMediator : BaseMediator
{
    CDynamicComponent m_nameComponent;
    MercenaryNameComponent m_mercenaryName;
    GameObject m_npcObj;

    public MercenaryNameMediator() : base("panel_ui_mercenaryname", new string[] { "component_mercenaryname" }) 
    { 
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_nameComponent = panel.GetElementBase("(DynamicComponent)mercenaryname", true) as CDynamicComponent;
    }

    public void SetName(MercenaryData data, GameObject o)
    {
        // Stored before Open, so Update may run before the tag exists; the null check in Update
        // covers that gap.
        m_npcObj = o;
        Open(()=>{
            // Clearing first means the list never holds more than one tag.
            m_nameComponent.ClearItem();
            m_mercenaryName = new MercenaryNameComponent(m_nameComponent, o, data);
            m_nameComponent.RepositionNow(true);
        });
    }

    public override void Update()
    {
        base.Update();
        if (m_mercenaryName != null && m_npcObj != null)
        {
            m_mercenaryName.SetPos(m_npcObj.transform.position);
        }
    }

    /// <summary>
    /// Safe to call before AddEvent, since the list is null-checked.
    /// </summary>
    public void ClearName()
    {
        if (m_nameComponent != null)
            m_nameComponent.ClearItem();

        m_mercenaryName = null;
        m_npcObj = null;
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
    }
}
