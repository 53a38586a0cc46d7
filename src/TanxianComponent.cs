/*
 * Builds one selectable row of the exploration list from a TanxianData. The constructor adds a row
 * from the list prefab, joins its toggle to the TanxianSelect group, links it to the scroll view
 * and fills in the name and repeat count. When the toggle turns on, the row pushes its index and
 * data to TanxianMediator.
 */
using UnityEngine;

/// <summary>
/// 探险组件
/// </summary>
public class TanxianComponent
{
    /// <summary>
    /// 选中按钮
    /// </summary>
    private CCheckbox checkbox_select;

    /// <summary>
    /// 探险名称
    /// </summary>
    private CLabel lab_name;

    /// <summary>
    /// 编号
    /// </summary>
    private int m_index;

    /// <summary>
    /// 连续探险次数的每个位数
    /// </summary>
    private CSprite spr_num1;
    private CSprite spr_num2;
    private CSprite spr_num3;

    /// <summary>
    /// 数据
    /// </summary>
    private TanxianData m_data;

    /// <summary>
    /// selectIndex decides which row starts checked; TanxianMediator passes 0, so the first row is
    /// the one checked.
    /// </summary>
    public TanxianComponent(CDynamicComponent parent, UIScrollView scrollView, TanxianData data, int index, int selectIndex)
    {
        CPanel tmpPanel = parent.AddItem("component_tanxian_select");

        m_index = index;
        m_data = data;

        // 初始化组件
        checkbox_select = tmpPanel.GetElementBase("(Toggle)select") as CCheckbox;
        checkbox_select.SetStateChange(OnStateChange, eToggleGroup.TanxianSelect);

        // optionCanBeNone is raised only while the initial state is set, so a grouped toggle can
        // be set off. It is lowered again afterwards so the group keeps one selection.
        checkbox_select.MyCheckBox.optionCanBeNone = true;
        if (selectIndex == index)
        {
            // Setting false before true makes the assignment of true a change even if the toggle
            // was already on.
            checkbox_select.IsChecked = false;
            checkbox_select.IsChecked = true;
        }
        else
        {
            checkbox_select.IsChecked = false;
        }
        checkbox_select.MyCheckBox.optionCanBeNone = false;

        spr_num1 = tmpPanel.GetElementBase("(Sprite)number1") as CSprite;
        spr_num2 = tmpPanel.GetElementBase("(Sprite)number2") as CSprite;
        spr_num3 = tmpPanel.GetElementBase("(Sprite)number3") as CSprite;

        // Lets drags that start on the toggle scroll the list.
        UIDragScrollView tmpCompt = checkbox_select.ElementObj.GetComponent<UIDragScrollView>();
        if (null == tmpCompt)
        {
            tmpCompt = checkbox_select.ElementObj.AddComponent<UIDragScrollView>();
        }
        tmpCompt.scrollView = scrollView;

        lab_name = tmpPanel.GetElementBase("(Label)name") as CLabel;

        // 初始化数据
        SetInfo(data);
    }

    /// <summary>
    /// 选中的回调
    /// </summary>
    private void OnStateChange(CCheckbox checkbox, bool state)
    {
        // Only the switch to checked is handled; a row losing its check does nothing.
        if(state)
        {
            SingletonObject<TanxianMediator>.GetInst().SelectIndex = m_index;
            SingletonObject<TanxianMediator>.GetInst().SetData(m_data);
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    private void SetInfo(TanxianData data)
    {
        if(data == null)
        {
            return;
        }

        lab_name.Text = SingletonObject<TanxianManager>.GetInst().GetTanxianName(data.TanxianID);

        /// 设置连续探险次数图标
        int tmpMulti = data.Multi;
        // The count is capped at 99, the most that two digit sprites can show.
        if (tmpMulti > 99)
        {
            tmpMulti = 99;
        }

        // Two or more digits use spr_num1 for tens and spr_num2 for ones. For example, 27 gives
        // combo_2 and combo_7, and 150 is capped so it shows combo_9 and combo_9.
        if (tmpMulti >= 10)
        {
            spr_num1.SetActive(true);
            spr_num2.SetActive(true);
            spr_num3.SetActive(false);

            spr_num1.spriteName = "combo_" + tmpMulti / 10;
            spr_num1.MakePixelPerfect();
            spr_num1.MakePixelPerfectByHeight(20);

            spr_num2.spriteName = "combo_" + tmpMulti % 10;
            spr_num2.MakePixelPerfect();
            spr_num2.MakePixelPerfectByHeight(20);
        }
        else if (tmpMulti > 1)
        {
            // Values 2 to 9 use the single spr_num3 sprite, so 5 gives combo_5.
            spr_num1.SetActive(false);
            spr_num2.SetActive(false);
            spr_num3.SetActive(true);

            spr_num3.spriteName = "combo_" + tmpMulti;
            spr_num3.MakePixelPerfectByHeight(20);
        }
        else
        {
            // A count of 1 or less, including 0 and negatives, shows no number.
            spr_num1.SetActive(false);
            spr_num2.SetActive(false);
            spr_num3.SetActive(false);
        }
    }
}
