/// <summary>
/// Three guide states numbered 0 to 2; None is the default.
/// </summary>
public enum eGuideState
{
	None,
	Wait,
	Do
}
