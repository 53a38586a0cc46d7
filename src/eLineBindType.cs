/// <summary>
/// Two values, start at zero and end at one.
/// </summary>
public enum eLineBindType
{
	start,
	end
}
