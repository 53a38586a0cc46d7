/*
 * Binds BaseHolder to BaseAIContent rows; lookup comes from the base class.
 */
public class BaseAIHolder : BaseHolder<BaseAIContent>
{
}
