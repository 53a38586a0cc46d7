/// <summary>
/// Seven bag categories numbered 0 to 6, with All at zero.
/// </summary>
public enum eBagSort
{
	All,
	Equip,
	Jewel,
	Fuwen,
	Map,
	Wenshen,
	Sundries
}
