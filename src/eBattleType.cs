/// <summary>
/// Values run 0 to 6, skip 7, then Challenge 8 and CityMaster 9.
/// </summary>
public enum eBattleType
{
	None,
	Protect,
	Tower,
	Forver,
	PhypleMap,
	Destiny,
	GodTomb,
	Challenge = 8,
	CityMaster
}
