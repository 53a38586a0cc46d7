/// <summary>
/// Prefixes of element names in a panel; an element is named prefix + name, as "(Button)back".
/// </summary>
public static class ElementName
{
	public const string Button = "(Button)";
	public const string Label = "(Label)";
	public const string Sprite = "(Sprite)";
	public const string Texture = "(Texture)";
	public const string Toggle = "(Toggle)";
	public const string DynamicComponent = "(DynamicComponent)";
}
