/*
 * Payment-choice panel bound to "panel_ui_thirdpay": AddEvent looks up a close button and two
 * payment buttons and registers a click handler on each, and the close handler closes the panel.
 */
using UnityEngine;

public class ThirdPayMediator : BaseMediator
{
    private CButton btn_close;
    private CButton btn_wx;
    private CButton btn_zfb;

    public ThirdPayMediator() : base("panel_ui_thirdpay", null)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_close = panel.GetElementBase("(Button)Close", true) as CButton;
        btn_close.SetClickDelegate(OnClickClose, 0, false);
        btn_wx = panel.GetElementBase("(Button)weixin", true) as CButton;
        btn_wx.SetClickDelegate(OnClickWx, 0, false);
        btn_zfb = panel.GetElementBase("(Button)ali", true) as CButton;
        btn_zfb.SetClickDelegate(OnClickZfb, 0, false);
     }

     private void OnClickClose(CButton button)
    {
        Close();
    }

    private void OnClickWx(CButton button)
    {
    }

    private void OnClickZfb(CButton button)
    {
    }
}
