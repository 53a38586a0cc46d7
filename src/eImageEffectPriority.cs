/// <summary>
/// One member, Fade, at 8; the zero default is unnamed.
/// </summary>
public enum eImageEffectPriority
{
	Fade = 8
}
