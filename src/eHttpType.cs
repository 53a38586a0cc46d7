/// <summary>
/// Two request kinds, Get at zero and Post at one.
/// </summary>
public enum eHttpType
{
	Get,
	Post
}
