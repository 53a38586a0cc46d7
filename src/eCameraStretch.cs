/// <summary>
/// Two values, NONE at zero and BACK at one.
/// </summary>
public enum eCameraStretch
{
	NONE,
	BACK
}
