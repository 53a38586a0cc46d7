/*
 * A quantity picker dialog for a single item stack, used to sell it or to move it into or out of
 * map trusteeship. SetOperateInfo stores the operation, the item and a callback, resets the count
 * to 1 and opens the panel. The minus and plus buttons and the slider each change m_defaultNum
 * within the stack size, then call InitData to redraw the tip, the count and the slider position.
 * Confirming closes the dialog and passes the chosen count to the callback.
 */
using System;
using UnityEngine;

public class SingleOperateMediator : BaseMediator
{
    private CLabel lab_tip;
    private CButton btn_left;
    private CButton btn_right;
    private CSlider m_silder;
    private CButton btn_operate;
    private CLabel lab_num;
    private CButton btn_close;

    private eSingleOperateType m_operateType;
    private ItemData m_itemData;
    private int m_defaultNum;
    private Action<int> m_callback;

    public SingleOperateMediator()
        : base("panel_ui_singleoperate", null)
    { 
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
        btn_left = panel.GetElementBase("(Button)reduce") as CButton;
        btn_left.SetClickDelegate(OnClickLeft);
        btn_left.SetDurationPressDelegate(OnLeftPress);
        // While one of these buttons is held, its press delegate runs the same one-step change as
        // a click. The interval and press times set the timing of those repeats.
        btn_left.IntervalTime = 0.1f;
        btn_left.PressTime = 0.2f;

        btn_right = panel.GetElementBase("(Button)add") as CButton;
        btn_right.SetClickDelegate(OnClickRight);
        btn_right.SetDurationPressDelegate(OnRightPress);
        btn_right.IntervalTime = 0.1f;
        btn_right.PressTime = 0.2f;

        m_silder = panel.GetElementBase("(Slider)slider") as CSlider;
        m_silder.SetValueChange(onValueChange);

        lab_num = panel.GetElementBase("(Label)number") as CLabel;

        btn_operate = panel.GetElementBase("(Button)operate") as CButton;
        btn_operate.SetClickDelegate(OnClickOperate);

        btn_close = panel.GetElementBase("(Button)close") as CButton;
        btn_close.SetClickDelegate(OnClickClose);
    }

    private void OnClickClose(CButton button)
    {
        Close();
    }

    private void onValueChange(CSlider pSlider, float value)
    {
        if (m_itemData == null)
        {
            return;
        }

        // Turns the slider fraction into a count rounded up and at least 1. For example, Num 10
        // and value 0.25 give CeilToInt(2.5) = 3, and InitData then moves the slider to 0.3.
        m_defaultNum = UnityEngine.Mathf.CeilToInt(m_itemData.Num * value);
        if (m_defaultNum < 1)
        {
            m_defaultNum = 1;
        }

        InitData(true);
    }

    private void OnClickLeft(CButton btn)
    {
        if (m_itemData == null)
        {
            return;
        }

        // Keeps the count within 1 to Num. The second check also catches a count that was already
        // above Num.
        --m_defaultNum;
        if (m_defaultNum < 1)
        {
            m_defaultNum = 1;
        }

        if (m_defaultNum > m_itemData.Num)
        {
            m_defaultNum = m_itemData.Num;
        }

        InitData(true);
    }

    private void OnLeftPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            OnClickLeft(null);
        }
    }

    private void OnClickRight(CButton btn)
    {
        if (m_itemData == null)
        {
            return;
        }

        ++m_defaultNum;
        // Stepping up is capped at Num only, since m_defaultNum starts at 1 and only moves upward
        // here.
        if (m_defaultNum > m_itemData.Num)
        {
            m_defaultNum = m_itemData.Num;
        }

        InitData(true);
    }

    private void OnRightPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            OnClickRight(null);
        }
    }

    /// <summary>
    /// The dialog closes before the callback runs, so the callback can open other panels. Any other
    /// operation type leaves the dialog open and does nothing.
    /// </summary>
    private void OnClickOperate(CButton button)
    {
        switch (m_operateType)
        {
            case eSingleOperateType.Sell:
            case eSingleOperateType.MapTrusteeship_GetIn:
            case eSingleOperateType.MapTrusteeship_GetOut:
                Close();
                if (m_callback != null)
                {
                    m_callback(m_defaultNum);
                }
                break;
        }
    }

    /// <summary>
    /// The count resets to 1 on every call. Open leads to UpdatePanel, which draws the texts for
    /// the new operation.
    /// </summary>
    public void SetOperateInfo(eSingleOperateType type, ItemData data, Action<int> callback)
    {
        m_operateType = type;
        m_itemData = data;
        m_defaultNum = 1;
        m_callback = callback;

        Open();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        InitData(true);
    }

    void InitData(bool changeSlider)
    {
        if (m_itemData == null)
        {
            return;
        }

        int itemID = m_itemData.ItemID;
        // Equipment IDs are rejected here, so an equipment stack leaves the tip, the count and the
        // slider unchanged.
        if (itemID / 10000000 == (int)eResourceType.ERESOURCE_T_EQUIP)
        {
            return;
        }

        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (content == null)
        {
            return;
        }

        Color color = Common.GetQualityColor(content.Quality);
        // Builds an NGUI colour tag from the quality colour; for example, r 1, g 0.5 and b 0 give
        // "[FF7F00]" because 127.5 truncates to 127. "[-]" ends the colour after the name.
        string sName = "[" + ((int)(color.r * 255f)).ToString("X2") + ((int)(color.g * 255f)).ToString("X2") + ((int)(color.b * 255f)).ToString("X2") + "]" + Common.GetText(content.Name) + "[-]";

        switch (m_operateType)
        {
            case eSingleOperateType.Sell:
                lab_tip.Text = Common.GetTextS(6700001, sName);
                btn_operate.Text = Common.GetText(2000045);
                break;

            case eSingleOperateType.MapTrusteeship_GetIn:
                lab_tip.Text = Common.GetTextS(6700002, sName);
                btn_operate.Text = Common.GetText(9000000);
                break;

            case eSingleOperateType.MapTrusteeship_GetOut:
                lab_tip.Text = Common.GetTextS(6700003, sName);
                btn_operate.Text = Common.GetText(9000000);
                break;
        }

        lab_num.Text = m_defaultNum + "/" + m_itemData.Num;

        if (changeSlider)
        {
            // The slider is set from the count, so the slider and the count label match after
            // clicks and after slider drags.
            m_silder.MySlider.value = (float)m_defaultNum / (float)m_itemData.Num;
        }
    }
}
