/// <summary>
/// Two callback signatures that take a numeric type code with string arguments and return a bool.
/// </summary>
public delegate bool ActionHandler(uint actionType, string[] args);
public delegate bool ConditionHandler(uint condType, string[] args);
