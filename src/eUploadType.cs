/// <summary>
/// Five type tags 0 to 4, with TByte as the default.
/// </summary>
public enum eUploadType
{
	TByte,
	TInt,
	TFloat,
	TString,
	TDouble
}
