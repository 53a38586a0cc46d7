/// <summary>
/// Callback given the arguments passed along with it.
/// </summary>
public delegate void OnCallBack(params object[] args);
