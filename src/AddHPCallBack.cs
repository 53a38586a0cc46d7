/// <summary>
/// Callback that receives a CPanel instance and returns nothing.
/// </summary>
public delegate void AddHpCallBack(CPanel mPanel);
