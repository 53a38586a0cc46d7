/// <summary>
/// Pool of UI scenes (the 3D stages behind some screens) kept for reuse (SingletonObject): objects are put back by path
/// and taken out again; ClearAllMemory destroys what the pool holds.
/// </summary>
public class UiSceneFactory : BaseFactory
{
}
