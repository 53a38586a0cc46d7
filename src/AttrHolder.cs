/*
 * Binds BaseHolder to AttrContent rows; lookup comes from the base class.
 */
public class AttrHolder : BaseHolder<AttrContent>
{
}
