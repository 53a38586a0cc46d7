/*
 * Shows monsters together with their extra skills. Callers fill m_skillDict through ClearAll and
 * AddSkillUpID before the panel updates. UpdatePanel then builds one ViewSpecialNameComponent per
 * monster and threads a shared height counter through them by reference, so each block is placed
 * below the previous one. Close empties the grid, closes every block and resets the scroll
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewSpecialMediator : BaseMediator
{
    private CDynamicComponent m_monsterComponent;
    private CButton btn_close;

    private CUITexture m_titleBg;

    private UIScrollView m_scrollView;

    /// <summary>
    /// Keyed by monster ID; each inner dictionary is handed to that monster's name component.
    /// </summary>
    private Dictionary<int, Dictionary<int, int> > m_skillDict = new Dictionary<int, Dictionary<int, int> >();
    private List<ViewSpecialNameComponent> m_componentList = new List<ViewSpecialNameComponent>();
    public ViewSpecialMediator()
        : base("panel_ui_viewSpecial", "component_specialview_name", "component_specialview")
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_monsterComponent = panel.GetElementBase("(DynamicComponent)m_viewcomponent") as CDynamicComponent;

        btn_close = panel.GetElementBase("(Button)close") as CButton;
        btn_close.SetClickDelegate(OnClickClose);

        m_titleBg = panel.GetElementBase("(Texture)titlebg") as CUITexture;

        m_scrollView = m_monsterComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 7000001);
    }

    private void OnClickClose(CButton button)
    {
        Close();
    }

    public void ClearAll()
    {
        m_skillDict.Clear();
    }

    public void AddSkillUpID(int monsterID, Dictionary<int, int> extraSkillDict)
    {
        // Dictionary.Add throws ArgumentException on a repeated monster ID, so ClearAll must run
        // between fills.
        m_skillDict.Add(monsterID, extraSkillDict);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(m_titleBg, "title_ration", eResType.Public, null, false);

        m_monsterComponent.ClearItem();
        m_componentList.Clear();
        
        // Starts at 0 on every update; each component adds its own height before the next one is
        // placed.
        int height = 0;
        foreach (KeyValuePair<int, Dictionary<int, int>> each in m_skillDict)
        {
            ViewSpecialNameComponent nameComponent = new ViewSpecialNameComponent(m_monsterComponent, "component_specialview_name", each.Key, each.Value, ref height);
            m_componentList.Add(nameComponent);
        }
        // The scroll view is reset after the blocks are added so the list starts at its top.
        m_scrollView.ResetPosition();
    }


    public override void Close(CButton source = null)
    {
        base.Close(source);

        m_monsterComponent.ClearItem();
        for (int i = 0; i < m_componentList.Count; i++)
        {
            m_componentList[i].Close();
        }
        m_componentList.Clear();
        m_scrollView.ResetPosition();
    }

}
