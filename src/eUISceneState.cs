public enum eUISceneState
{
	None,
	Loading,
	Completed
}
