/// <summary>
/// Called once a panel has been opened.
/// </summary>
public delegate void LoadUICallback();
