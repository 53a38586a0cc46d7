/// <summary>
/// Names of panel and component prefabs that are named through constants.
/// </summary>
public static class UIPanelName
{
	public const string panel_ui_forceguide = "panel_ui_forceguide";
	public const string panel_ui_publicaward = "panel_ui_publicaward";
	public const string panel_ui_systip = "panel_ui_systip";
	public const string component_publicaward = "component_publicaward";
	public const string component_protectup = "component_protectup";
}
