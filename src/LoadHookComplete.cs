/// <summary>
/// Called when a hook effect has finished loading.
/// </summary>
public delegate void LoadHookComplete();
