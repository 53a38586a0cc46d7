/// <summary>
/// Three colours valued from 1: Red 1, Green 2, Blue 3.
/// </summary>
public enum FuwenType
{
	Red = 1,
	Green,
	Blue
}
