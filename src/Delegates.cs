/// <summary>
/// Click and press callbacks for checkboxes and buttons; click callbacks can be invoked without a
/// source, which then is null.
/// </summary>
public delegate void CheckboxClickDelegate( CCheckbox source = null );

public delegate void ClickDelegate(CButton source = null);

public delegate void CheckboxDurationPressDelegate( CCheckbox source, bool pressed );

public delegate void DurationPressDelegate(CButton source, bool pressed);
