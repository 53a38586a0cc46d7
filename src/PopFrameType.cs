/// <summary>
/// Kinds of pop frame; None, being first, is the default value.
/// </summary>
public enum PopFrameType
{
	None,
	okCancelButton,
	singleOkButton,
	tips
}
