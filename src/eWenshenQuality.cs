/// <summary>
/// Four qualities 0 to 3, with None as the default.
/// </summary>
public enum eWenshenQuality
{
	None,
	Normal,
	Better,
	Best
}
