public enum eOpenType
{
	GodRoad,
	Tarot,
	Mercenary,
	Tanxian,
	Collect,
	Wenshen
}
