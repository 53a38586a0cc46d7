/// <summary>
/// Six explicit codes from 1003 to 1008, declared out of numeric order.
/// </summary>
public enum eOpenType
{
	GodRoad = 1004,
	Tarot = 1005,
	Mercenary = 1003,
	Tanxian = 1006,
	Collect = 1007,
	Wenshen = 1008
}
