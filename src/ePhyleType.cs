/// <summary>
/// Fourteen values in declared order, from None (0) to God (13).
/// </summary>
public enum ePhyleType
{
	None,
	Renzu,
	Jingling,
	Airen,
	Shouren,
	Wangling,
	Chongzu,
	Emo,
	Jixie,
	Longzu,
	Tuteng,
	Bianyi,
	Kuilei,
	God
}
