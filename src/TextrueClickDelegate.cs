/// <summary>
/// Called when a texture is clicked.
/// </summary>
public delegate void TextrueClickDelegate(CUITexture source);
