public enum eChaseState
{
	/// <summary>
	/// Three chase states numbered 0 to 2, with None as default.
	/// </summary>
	None,
	CheckState,
	ChaseState
}
