/*
 * Keeps the open windows apart: when a window that is not fixed opens, ExclusionGroup closes the
 * other open windows that, like it, are marked as conflicting in the panel table.
 */
public class WindowLayoutManager
{
    public void ExclusionGroup(BaseMediator mediator)
    {
        if (mediator == null)
        {
            return;
        }
        SingletonObject<UIManager>.GetInst().CloseConflictWindow(mediator);
    }
}
