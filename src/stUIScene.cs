/*
 * Bundles a uint scene id, a position, a LoadDelegate callback, an interim string, a CObject and a
 * pool flag. A default value has id 0, a zero position, null references and bMemoryPool false.
 */
using UnityEngine;

public struct stUIScene
{
	public uint uiSceneID;

	public Vector3 position;

	public LoadDelegate callback;

	public string interim;

	public CObject pScene;

	public bool bMemoryPool;
}
