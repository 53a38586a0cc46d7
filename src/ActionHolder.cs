/*
 * Binds BaseHolder to ActionContent rows; lookup comes from the base class.
 */
public class ActionHolder : BaseHolder<ActionContent>
{
}
