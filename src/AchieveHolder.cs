/*
 * Binds BaseHolder to AchieveContent rows; lookup comes from the base class.
 */
public class AchieveHolder : BaseHolder<AchieveContent>
{
}
