/// <summary>
/// Callback given the arguments registered with it (none when invoked bare).
/// </summary>
public delegate void RegisterEvent(params object[] args);
