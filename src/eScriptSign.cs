/// <summary>
/// NotFind is 0, the default, and the six comparison signs run from Equal (1) to UnEqual (6).
/// </summary>
public enum eScriptSign
{
	NotFind,
	Equal,
	Less,
	More,
	LessAndEqual,
	MoreAndEqual,
	UnEqual
}
