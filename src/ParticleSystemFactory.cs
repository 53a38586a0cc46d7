using UnityEngine;

/// <summary>
/// Effect assets loaded for a battle (SingletonObject): ClearAllMemory, when a battle's triggers
/// are released, lets the engine drop the ones nothing uses any more.
/// </summary>
public class ParticleSystemFactory
{
	public void ClearAllMemory(bool bUnload = false)
	{
		if (bUnload)
			Resources.UnloadUnusedAssets();
	}
}
