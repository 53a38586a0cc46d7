/// <summary>
/// A single member at zero, which is also the default value.
/// </summary>
public enum eEffectRangeType
{
	HurtType
}
