/// <summary>
/// Nine camera types numbered 0 to 8, with None as the default and PerspectiveFixed as 8.
/// </summary>
public enum eUICameraType
{
	None,
	OrthographicOne,
	OrthographicTwo,
	PerspectiveOne,
	PerspectiveTwo,
	OrthographicThree,
	PerspectiveThree,
	OrthographicFixedOne,
	PerspectiveFixed
}
