/// <summary>
/// Four dialog kinds numbered 0 to 3; Normal is the default.
/// </summary>
public enum eDialogType
{
	Normal,
	BlackDialog,
	PlotWithoutDialog,
	PlotWithBg
}
