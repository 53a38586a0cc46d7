/// <summary>
/// Three kinds numbered 0 to 2; a zeroed field reads Emeny.
/// </summary>
public enum eCheckNpcType
{
	Emeny,
	Friend,
	Neutrality
}
