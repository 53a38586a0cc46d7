using UnityEngine;

/// <summary>
/// Assets loaded for the forced guide (SingletonObject): ClearAllMemory, on leaving a scene, lets
/// the engine drop the ones nothing uses any more.
/// </summary>
public class GuideFactory
{
	public void ClearAllMemory(bool bUnload = false)
	{
		if (bUnload)
			Resources.UnloadUnusedAssets();
	}
}
