/// <summary>
/// A single member, FastBlur, at zero, the default value.
/// </summary>
public enum eImageEffect
{
	FastBlur
}
