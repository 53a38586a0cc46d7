/*
 * Help panel with topic rows on one side and the checked topic's text on the other. On each
 * UpdatePanel, InitData rebuilds the rows from the GameHelp table. It skips entries with
 * ShowCondition 1 when CDNData.OpenBBS is off, and entries without ShowEnglish when the language
 * is English. Each row's toggle calls CheckCallback, which resets the text scroll and sets the
 * content label. The first shown row is preselected, so its text is visible on open.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameHelpMediator : BaseMediator
{
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_titleComponent;
    private UIScrollView m_scrollView;
    private UIScrollView m_scrollView2;
    private CLabel lab_content;

    private List<GameHelpComponent> m_tanxianList = new List<GameHelpComponent>();

    public GameHelpMediator()
        : base("panel_ui_help", BaseMediator.ComponentFirstName + "gamehelp")
    { }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase(ElementName.Button + "back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase(ElementName.Texture + "texttipsbg") as CUITexture;

        m_titleComponent = panel.GetElementBase(ElementName.DynamicComponent + "helpcomponent") as CDynamicComponent;
        // Both scroll views sit on the element's parent; the first receives drags from the rows,
        // and the second is reset when the text changes.
        m_scrollView = m_titleComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();

        lab_content = panel.GetElementBase(ElementName.Label + "content") as CLabel;
        m_scrollView2 = lab_content.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 7100000);

    }
    //返回按钮
    private void OnClickBack(CButton button)
    {
        Close();
    }
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        InitData();
    }

    private void InitData()
    {
        // The old rows are cleared first, since UpdatePanel runs on every open.
        m_titleComponent.ClearItem();
        Dictionary<int, GameHelpContent> dict = HolderManager.m_GameHelpHolder.GetDict();
        // index counts only rows actually shown, so the first visible entry gets 0 and is
        // preselected even when earlier entries were skipped.
        int index = 0;
        foreach (KeyValuePair<int, GameHelpContent> pair in dict)
        {
            //屏蔽条件
            if (pair.Value.ShowCondition == 1 && !CDNData.OpenBBS)
            {
                continue;
            }
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English && !pair.Value.ShowEnglish
                )
            {
                continue;
            }
            // The row is not stored; it lives as an item of m_titleComponent and is dropped by
            // ClearItem.
            GameHelpComponent component = new GameHelpComponent(m_titleComponent, m_scrollView, pair.Value, index, 0, CheckCallback);
            index++;
        }
        m_titleComponent.RepositionNow(true);
    }

    private void CheckCallback(string content)
    {
        // The scroll is reset before the new text is set, so each topic starts at the top.
        m_scrollView2.ResetPosition();
        lab_content.Text = content;
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
    }

    protected override void Release()
    {
        base.Release();
        m_titleComponent.ClearItem();
    }
}
