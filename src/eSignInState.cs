/// <summary>
/// Three states 0 to 2, so a zeroed field reads as NotSign.
/// </summary>
public enum eSignInState
{
	NotSign,
	CanSign,
	Signed
}
