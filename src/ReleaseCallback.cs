/// <summary>
/// Called when a panel is released.
/// </summary>
public delegate void ReleaseCallback();
