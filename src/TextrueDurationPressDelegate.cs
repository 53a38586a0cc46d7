/// <summary>
/// Called when a texture is pressed or released.
/// </summary>
public delegate void TextrueDurationPressDelegate(CUITexture source, bool pressed);
