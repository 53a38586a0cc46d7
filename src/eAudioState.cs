/// <summary>
/// Eight audio states numbered 0 to 7; a zeroed field reads Play.
/// </summary>
public enum eAudioState
{
	Play,
	Loop,
	Stop,
	Loading,
	Finish,
	Wait,
	FadeOut,
	FadeIn
}
