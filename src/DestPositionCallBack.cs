/// <summary>
/// Callback given a single isBreak flag; it returns nothing.
/// </summary>
public delegate void DestPositionCallBack(bool isBreak);
