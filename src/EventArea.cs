/// <summary>
/// Callback that takes the two bool flags guangmu and chuansong and returns nothing.
/// </summary>
public delegate void ActiveDynamicAction(bool guangmu, bool chuansong);
