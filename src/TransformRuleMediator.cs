/*
 * Shows the recipe rules panel. AddEvent wires the back button and finds the recipe grid, its
 * scroll view and an optional drag area. UpdatePanel loads the title texture, blurs the UI camera
 * and builds up to ten TransformRuleComponent rows that share the scroll view. Close shuts each
 * row, empties the grid, removes the blur and asks TransformMediator to reopen its own effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformRuleMediator : BaseMediator
{
    private CButton btn_back;
    CUITexture tex_bg;

    CDynamicComponent m_peifangComponent;

    CUIScrollView m_scrollview;

    /// <summary>
    /// Filled in InitData; Close calls Close on each row and then empties the list.
    /// </summary>
    List<TransformRuleComponent> m_peifangList = new List<TransformRuleComponent>();

    public TransformRuleMediator() :
        base("panel_ui_transformrule", "(Button)component_award", "component_transform_peifang")
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_peifangComponent = panel.GetElementBase("(DynamicComponent)peifangcomponent") as CDynamicComponent;

        // The scroll view lives on the grid's parent; if none is there, one is added so that the
        // later ResetPosition and Init calls always have a target.
        m_scrollview = m_peifangComponent.ElementObj.transform.parent.GetComponent<CUIScrollView>();
        if (null == m_scrollview)
        {
            m_scrollview = m_peifangComponent.ElementObj.transform.parent.gameObject.AddComponent<CUIScrollView>();
        }

        // The drag area is optional: if "center/drag" or its UIDragScrollView is missing, dragging
        // is simply not linked to the list.
        GameObject dragObj = panel.FindChild("center/drag");
        if (dragObj != null)
        {
            UIDragScrollView dragScrollView = dragObj.GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.scrollView = m_scrollview;
            }
        }
	}

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)choiceequip", 5800006);

        Common.SetStaticLabel(panel, "(Label)material1", 5800007);

        Common.SetStaticLabel(panel, "(Label)material2", 5800008);

        Common.SetStaticLabel(panel, "(Label)material3", 5800009);

        Common.SetStaticLabel(panel, "(Label)getitem1", 5800010);

        Common.SetStaticLabel(panel, "(Label)getitem2", 5800011);

        Common.SetStaticLabel(panel, "(Label)getitem3", 5800012);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);

        OpenEffect();
        InitData();
    }

    private void InitData()
    {
        // Clearing first keeps repeated UpdatePanel calls from stacking a second set of rows.
        m_peifangList.Clear();
        m_peifangComponent.ClearItem();
        
        Dictionary<int, TransformContent> dict = HolderManager.m_TransformHolder.GetDict();
        // Caps the rows built: with 25 entries, 10 rows are created and Init receives 10 and 25;
        // with 4 entries, the loop breaks at i = 4.
        int max = 10;
        for (int i = 0; i < max;i++)
        {
            if (i >= dict.Count)
                break;
            TransformRuleComponent component = new TransformRuleComponent(this, m_peifangComponent, i, m_scrollview);
            m_peifangList.Add(component);
        }

        m_scrollview.ResetPosition();
        // Init receives the built rows, the cap, the full entry count and the grid's cell height
        // truncated to int, laid out vertically.
        m_scrollview.Init<TransformRuleComponent>(m_peifangList, max, dict.Count, (int)m_peifangComponent.CDynamicUIGrid.cellHeight, m_peifangComponent.ElementObj.transform, UIScrollView.Movement.Vertical);
        m_peifangComponent.RepositionNow(true);
    }

    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicTwo);
        if (null != camera)
        {
            // The blur is created only when the orthographic UI camera exists.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera), 24);
        }
    }

    public override void Close(CButton source = null)
    {
        // The base close runs before the rows are torn down.
        base.Close(source);

        for (int i = 0; i < m_peifangList.Count; i++)
        {
            m_peifangList[i].Close();
        }
        m_peifangList.Clear();
        m_peifangComponent.ClearItem();

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        // After this panel's FastBlur is closed, TransformMediator's OpenEffect is called again so
        // that panel's effect is recreated.
        SingletonObject<TransformMediator>.GetInst().OpenEffect();
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
    }
}
