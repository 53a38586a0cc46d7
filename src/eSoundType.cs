/// <summary>
/// Normal is 0, the default, and Behit is 1.
/// </summary>
public enum eSoundType
{
	Normal,
	Behit
}
