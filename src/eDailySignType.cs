/// <summary>
/// Three sign kinds numbered 0 to 2; Card is the default.
/// </summary>
public enum eDailySignType
{
	Card,
	equip,
	Hero
}
