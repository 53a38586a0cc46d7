/// <summary>
/// Three values 0 to 2, and error is the zero default, so an unset field reads as error.
/// </summary>
public enum eTauntBehaviour
{
    error,
    attack,
    run
}
