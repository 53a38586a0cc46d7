/// <summary>
/// Pool of hero models shown in the UI kept for reuse (SingletonObject): objects are put back by path
/// and taken out again; ClearAllMemory destroys what the pool holds.
/// </summary>
public class PartnerFactory : BaseFactory
{
}
