/// <summary>
/// Pool of weapon models (left and right hand) kept for reuse (SingletonObject): objects are put back by path
/// and taken out again; ClearAllMemory destroys what the pool holds.
/// </summary>
public class WeaponFactory : BaseFactory
{
}
