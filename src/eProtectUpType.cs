/// <summary>
/// Hp is 0, Defence is 1 and HpRate is 2; there is no None value, so a zeroed field reads as Hp.
/// </summary>
public enum eProtectUpType
{
	Hp,
	Defence,
	HpRate
}
