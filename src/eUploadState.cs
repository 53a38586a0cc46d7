/// <summary>
/// Eleven states 0 to 10: the Up_ values are 1 to 3, then Upload 4 and SaveToLocal 5, the Clear_
/// values 6 to 8, then Clear 9 and Clear_SaveToLocal 10.
/// </summary>
public enum eUploadState
{
	None,
	Up_CollectForver,
	Up_CollectAllAvatar,
	Up_GetSaveValue,
	Upload,
	SaveToLocal,
	Clear_CollectForver,
	Clear_CollectAvatar,
	Clear_GetSaveValue,
	Clear,
	Clear_SaveToLocal
}
