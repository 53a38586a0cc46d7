/// <summary>
/// Right-hand item tip built on BaseItemTip for "panel_ui_itemtips_right". SetHasEquip needs
/// AddEvent to have run first, since only AddEvent finds the label.
/// </summary>
public class ItemTipsRightMediator : BaseItemTip
{
    private CLabel lab_hasEquip;
    public ItemTipsRightMediator()
        : base("panel_ui_itemtips_right")
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        lab_hasEquip = panel.GetElementBase("(Label)hasequip") as CLabel;
    }

    public void SetHasEquip(string text)
    {
        lab_hasEquip.Text = text;
    }
}
