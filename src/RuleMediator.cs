/*
 * Shows a rules dialog whose OK button closes it; callers pass the rule text in through SetRule.
 */
using UnityEngine;

public class RuleMediator : BaseMediator {

    CButton btn_ok = null;
    CLabel lab_ruleContent = null;

    public RuleMediator() :base("panel_ui_rule", null)
	{

	}

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_ok = panel.GetElementBase("(Button)ok", true) as CButton;
        btn_ok.SetClickDelegate(OnClickOK, 0u);

        lab_ruleContent = panel.GetElementBase("(Label)rulecontent", true) as CLabel;
    }

    protected override void ResetLabelLanguage ()
	{
        Common.SetStaticLabel(panel, "(Label)title", 1800001);
        Common.SetStaticLabel(panel, "(Label)ruletitle", 1800012);
        if (btn_ok != null)
        {
            btn_ok.Text = Common.GetText(2000006);
        }
    }

    void OnClickOK(CButton button)
    {
        Close();
    }

    public void SetRule(string rule)
    {
        // The rule text is set inside the callback passed to Open, not directly, so it is written
        // only when Open invokes that callback.
        Open(delegate
        {
            lab_ruleContent.Text = rule;
        });
    }
}
