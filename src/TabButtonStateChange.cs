/// <summary>
/// Called when a tab button's toggle changes, with its new value.
/// </summary>
public delegate void TabButtonStateChange(CTabButton source, bool state);
