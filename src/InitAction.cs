/// <summary>
/// Callback given the initial state; as a System.Enum it accepts any enum type.
/// </summary>
public delegate void InitAction( System.Enum initState );
