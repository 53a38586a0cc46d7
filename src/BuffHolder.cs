/*
 * Binds BaseHolder to BuffContent rows; lookup comes from the base class.
 */
public class BuffHolder : BaseHolder<BuffContent>
{
}
