using UnityEngine;

/// <summary>
/// Called with the image a camera has rendered.
/// </summary>
public delegate void RenderImageCallback(Texture2D image);
