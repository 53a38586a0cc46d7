/*
 * Fills a UISceneContent from one row: a scene path, fog colour, fog mode byte, fog density, start
 * and end floats, and a lightmap path.
 */
using System;
using UnityEngine;

[Serializable]
public class UISceneContent : BaseContent
{
    public string ScenePath;
    public Color FogColor;
    public byte FogMode;
    public float FogDensity;
    public float FogStart;
    public float FogEnd;
    public string LightmapPath;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ScenePath = element.stringList[0];
        FogColor = element.colorList[0];
        FogMode = element.byteList[0];
        FogDensity = element.floatList[0];
        FogStart = element.floatList[1];
        FogEnd = element.floatList[2];
        // Each list keeps its own index, so LightmapPath is stringList 1 even though it is read
        // last.
        LightmapPath = element.stringList[1];

    }
}

public class UISceneHolder : BaseHolder<UISceneContent>{
    
}
