/*
 * Shows the player's title above a scene object: SetName opens the panel and builds one title item
 * at 0.6 scale for the current title id, and Update then moves it to the object's world position
 * every frame until ClearName drops both.
 */
using UnityEngine;

public class TitleNameMediator : BaseMediator
{
    private CDynamicComponent m_nameComponent;

    private TitleItemComponent m_titleName;

    private GameObject m_npcObj;

    public TitleNameMediator() : base("panel_ui_titlename", new string[] { "component_title_item" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_nameComponent = panel.GetElementBase("(DynamicComponent)item", true) as CDynamicComponent;
    }

    public void SetName(GameObject o)
    {
        int titleID = SingletonObject<AvatarDataManager>.GetInst().ForverData.TitleID;

        // With title id 0 the panel is not opened and the previous target is kept.
        if (titleID == 0)
        {
            return;
        }

        m_npcObj = o;

        Open(delegate
        {
            m_nameComponent.ClearItem();
            m_titleName = new TitleItemComponent(m_nameComponent, false);
            m_titleName.SetTitleInfo(titleID);
            m_titleName.SetNpc(o);
            m_titleName.SetScale(0.6f);
            m_nameComponent.RepositionNow(true);
        });


    }

    public override void Update()
    {
        base.Update();

        if(m_titleName != null && m_npcObj != null)
        {
            m_titleName.SetPos(m_npcObj.transform.position);
        }
    }

    public void ClearName()
    {
        if (m_nameComponent != null)
        {
            m_nameComponent.ClearItem();
        }

        m_titleName = null;
        m_npcObj = null;
    }
}
