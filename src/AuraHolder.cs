/*
 * Binds BaseHolder to AuraContent rows; lookup comes from the base class.
 */
public class AuraHolder : BaseHolder<AuraContent>
{
}
