/// <summary>
/// Round is 0, the default, and Soul is 1.
/// </summary>
public enum eShieldHeadIconType
{
	Round,
	Soul
}
