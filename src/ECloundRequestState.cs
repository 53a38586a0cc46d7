/// <summary>
/// Request states of the cloud manager, compared with CCloundManager.State (an eUploadState).
/// </summary>
public static class ECloundRequestState
{
	public const eUploadState RequestState_None = eUploadState.None;
}
