/*
 * One help-topic row. Its checkbox sits in the GameHelp toggle group, shows the topic name and,
 * when checked, sends the topic's localized body text to the callback.
 */
using UnityEngine;

public class GameHelpComponent
{
    private CCheckbox checkbox_select;
    private CLabel lab_name;

    private int m_index;
    private GameHelpContent m_content;
    private System.Action<string> m_callback;

    public GameHelpComponent(CDynamicComponent parent, UIScrollView scrollView, GameHelpContent content, int index, int selectIndex, System.Action<string> callback)
    {
        CPanel panel = parent.AddItem(BaseMediator.ComponentFirstName + "gamehelp", true);
        m_index = index;
        m_content = content;
        m_callback = callback;
        //checkbox
        checkbox_select = panel.GetElementBase(ElementName.Toggle + "select") as CCheckbox;
        checkbox_select.SetStateChange(OnStateChange, eToggleGroup.GameHelp);
        // optionCanBeNone is on only while the initial state is set, so the row can start
        // unchecked; it is turned off afterwards so clicking the checked row does not leave the
        // group with none selected.
        checkbox_select.MyCheckBox.optionCanBeNone = true;
        if (selectIndex == index)
        {
            // Setting false before true forces a real change to checked, so OnStateChange fires
            // and the selected row's text is shown.
            checkbox_select.IsChecked = false;
            checkbox_select.IsChecked = true;
        }
        else
        {
            checkbox_select.IsChecked = false;
        }
        checkbox_select.MyCheckBox.optionCanBeNone = false;

        //滚动事件
        UIDragScrollView drag = checkbox_select.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = checkbox_select.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;

        lab_name = panel.GetElementBase(ElementName.Label + "name") as CLabel;
        lab_name.Text = Common.GetText(m_content.Name);
    }

    private void OnStateChange(CCheckbox checkbox, bool state)
    {
        // Unchecking is ignored; only the newly checked row updates the content.
        if (state && null != m_callback)
        {
            m_callback(Common.GetText(m_content.Content));
        }
    }
}
