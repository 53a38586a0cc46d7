/// <summary>
/// Declares no named members, so even the default zero is unnamed.
/// </summary>
public enum eAffectType
{
}
