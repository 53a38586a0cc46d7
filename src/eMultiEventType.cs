/// <summary>
/// Two event kinds, Split at zero and Sell at one.
/// </summary>
public enum eMultiEventType
{
	Split,
	Sell
}
