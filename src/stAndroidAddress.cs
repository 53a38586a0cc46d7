/// <summary>
/// Pairs two strings, number and name, and both are null in a default-initialized value.
/// </summary>
public struct stAndroidAddress
{
	public string number;

	public string name;
}
