/// <summary>
/// Called when a tab button is clicked.
/// </summary>
public delegate void TabButtonClickDelegate(CTabButton source);
