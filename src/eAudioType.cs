/// <summary>
/// Two audio kinds, 0 and 1; Sound is the zero default.
/// </summary>
public enum eAudioType
{
	Sound,
	Music
}
