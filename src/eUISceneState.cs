/// <summary>
/// Normal is set to 0, so it equals None as a value; Loading is 1 and Completed is 2.
/// </summary>
public enum eUISceneState
{
	None,
	Loading,
	Completed,
	Normal = 0
}
