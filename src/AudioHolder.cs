/*
 * Binds BaseHolder to AudioContent rows; lookup comes from the base class.
 */
public class AudioHolder : BaseHolder<AudioContent>
{
}
