/*
 * The lightmaps of a UI scene, as an asset: far and near textures by index.
 */
using UnityEngine;

public class LightMapAsset : ScriptableObject
{
    public Texture2D[] lightmapFar = new Texture2D[0];
    public Texture2D[] lightmapNear = new Texture2D[0];
}
