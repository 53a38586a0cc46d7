/// <summary>
/// Item kinds with fixed values: JEWEL 2, Material 4, Wenshen 12.
/// </summary>
public enum ItemType
{
	JEWEL = 2,
	Material = 4,
	Wenshen = 12
}
