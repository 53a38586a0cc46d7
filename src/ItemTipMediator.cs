/// <summary>
/// Item tooltip bound to the panel "panel_ui_itemtips"; all behaviour is inherited from
/// BaseItemTip.
/// </summary>
public class ItemTipMediator : BaseItemTip
{
    public ItemTipMediator() : base("panel_ui_itemtips")
    {
    }
}
