/*
 * Displays a scrolling list for entries in HolderManager.m_FuwenHolder. AddEvent binds the back
 * button, the background texture and a scroll view on the list's parent. Each UpdatePanel reloads
 * the background, applies a blur and rebuilds the list. InitData creates at most ten
 * FuwenComponent rows however many entries exist and gives the scroll view the total count and row
 * height. Close removes the blur and calls PlayerInfoMediator's OpenEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuwenMediator : BaseMediator
{
    #region 成员
    
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_fuwenComponent;
    private CUIScrollView m_scrollview;
    private List<FuwenComponent> m_fuwenList = new List<FuwenComponent>();

    #endregion
    
    public FuwenMediator():base("panel_ui_fuwen", new string[]{"component_fuwen_record"})
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_fuwenComponent = panel.GetElementBase("(DynamicComponent)fuwencomponent") as CDynamicComponent;
        // The scroll view lives on the dynamic component's parent and is added if absent, so
        // InitData always has one to initialise.
        m_scrollview = m_fuwenComponent.ElementObj.transform.parent.GetComponent<CUIScrollView>();
        if (null == m_scrollview)
        {
            m_scrollview = (m_fuwenComponent.ElementObj.transform.parent.gameObject.AddComponent<CUIScrollView>());
        }

        // The drag area is optional. When it has a UIDragScrollView, dragging it scrolls this
        // list.
        GameObject dragGo = panel.FindChild("center/drag");

        if (dragGo != null)
        {
            UIDragScrollView uIDrag = dragGo.GetComponent<UIDragScrollView>();
            if (uIDrag != null)
            {
                uIDrag.scrollView = m_scrollview;
            }
        }
        
        
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)choiceequip", 5500006);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        OpenEffect();

        InitData();

    }

    private void InitData()
    {
        // Both the row list and the container are cleared, so reopening the panel doesn't stack
        // old rows.
        m_fuwenList.Clear();
        
        m_fuwenComponent.ClearItem();

        Dictionary<int, FuwenContent> dic = HolderManager.m_FuwenHolder.GetDict();
            
        // At most ten rows are built, or fewer when the holder has fewer entries. With 25 entries,
        // ten rows are created and Init is told 10, 25 and the grid's cell height.
        int num = 10;
        for (int i = 0; i < num; i++)
        {
            if (i >= dic.Count) break;
            FuwenComponent component = new FuwenComponent(this, m_fuwenComponent, i, m_scrollview);
            m_fuwenList.Add(component);
        }

        // The scroll position is reset before Init, and RepositionNow lays the rows out
        // afterwards.
        m_scrollview.ResetPosition();
        m_scrollview.Init(m_fuwenList, num, dic.Count, (int)m_fuwenComponent.CDynamicUIGrid.cellHeight, m_fuwenComponent.ElementObj.transform,
            UIScrollView.Movement.Vertical, false);
        m_fuwenComponent.RepositionNow(true);
        

    }
    
    
    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicTwo);
        // The blur is created only when that UI camera exists.
        if (null != cam)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3.0f, 0.25f, false), 24);
        }
    }

    public override void Close(CButton source = null)
    {
        // Closes the panel first, then removes the blur from OpenEffect and calls
        // PlayerInfoMediator's OpenEffect.
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        SingletonObject<PlayerInfoMediator>.GetInst().OpenEffect();
    }

    #region 点击事件

    private void OnClickBack(CButton button = null)
    {
        Close();
    }
    
    #endregion
}
