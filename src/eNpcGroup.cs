/// <summary>
/// Four groups numbered 0 to 3; a zeroed field reads Evil.
/// </summary>
public enum eNpcGroup
{
	Evil,
	Justice,
	GameStory,
	Neutral
}
