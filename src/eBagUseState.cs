/// <summary>
/// Five use states numbered 0 to 4; None is the zero default.
/// </summary>
public enum eBagUseState
{
	None,
	Use,
	Equip,
	Press,
	CD
}
