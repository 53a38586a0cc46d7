/// <summary>
/// Six states numbered 0 to 5, with None as the zero default and Town as 5.
/// </summary>
public enum ePetState
{
	None,
	Wander,
	Follow,
	Skill,
	Blink,
	Town
}
