/// <summary>
/// Four states 0 to 3, from None to Finish.
/// </summary>
public enum eSlowTipState
{
	None,
	Stay,
	Fade,
	Finish
}
