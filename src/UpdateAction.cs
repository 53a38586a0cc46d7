/// <summary>
/// Per-frame callback given the current state; as a System.Enum it accepts any enum type.
/// </summary>
public delegate void UpdateAction( System.Enum state );
