/// <summary>
/// Two replies; YesSir is zero, so a zeroed field reads YesSir.
/// </summary>
public enum eCommandReply
{
	YesSir,
	No
}
