/// <summary>
/// Called when a checkbox changes, with its new value.
/// </summary>
public delegate void OnCheckBoxStateChange(CCheckbox source, bool state);
