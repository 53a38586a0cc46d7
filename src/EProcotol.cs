/// <summary>
/// Holds one named value, P_CheckOrder, equal to 1.
/// </summary>
public enum EProcotol
{
	P_CheckOrder = 1
}
