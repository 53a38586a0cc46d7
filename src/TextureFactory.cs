using UnityEngine;

/// <summary>
/// Textures loaded for models (SingletonObject): ClearAllMemory, on leaving a scene, lets the
/// engine drop the ones nothing uses any more.
/// </summary>
public class TextureFactory
{
	public void ClearAllMemory(bool bUnload = false)
	{
		if (bUnload)
			Resources.UnloadUnusedAssets();
	}
}
