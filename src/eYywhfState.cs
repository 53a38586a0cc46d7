/// <summary>
/// Has the same six member names and values 0 to 5 as eWxState, but it is a separate type, so
/// converting between them needs a cast.
/// </summary>
public enum eYywhfState
{
	NotStart,
	RequestPay,
	PayResponse,
	Paying,
	CheckOrder,
	CheckOrderOver
}
