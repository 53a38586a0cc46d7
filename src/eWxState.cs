/// <summary>
/// Six states numbered 0 to 5, from NotStart to CheckOrderOver.
/// </summary>
public enum eWxState
{
	NotStart,
	RequestPay,
	PayResponse,
	Paying,
	CheckOrder,
	CheckOrderOver
}
