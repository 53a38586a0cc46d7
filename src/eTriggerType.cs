/// <summary>
/// Three values 0 to 2, with None as the default.
/// </summary>
public enum eTriggerType
{
	None,
	attack,
	defence
}
