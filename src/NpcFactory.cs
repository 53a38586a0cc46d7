/// <summary>
/// Pool of npc models kept for reuse between battles (SingletonObject): objects are put back by path
/// and taken out again; ClearAllMemory destroys what the pool holds.
/// </summary>
public class NpcFactory : BaseFactory
{
}
