/// <summary>
/// Left-hand item tip built on BaseItemTip for "panel_ui_itemtips_left". SetHasEquip needs AddEvent
/// to have run first, since only AddEvent finds the label.
/// </summary>
public class ItemTipsLeftMediator : BaseItemTip
{
    private CLabel lab_hasEquip;
    public ItemTipsLeftMediator()
        : base("panel_ui_itemtips_left")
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
