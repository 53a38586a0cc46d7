/// <summary>
/// Three states 0 to 2, with None as the default and Finished as 2.
/// </summary>
public enum eTotalRechargeType
{
	None,
	GetAward,
	Finished
}
