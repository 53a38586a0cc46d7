/// <summary>
/// Two destroy kinds, Memory at zero and UnloadAll at one.
/// </summary>
public enum eObjectDestroyType
{
	Memory,
	UnloadAll
}
