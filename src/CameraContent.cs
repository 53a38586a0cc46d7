/*
 * A camera effect row: the effect type, how long it lasts (seconds; 0 ends at the next frame, below
 * 0 lasts until replaced) and its extra arguments as strings (CDrakEffect: stretch time, min, max).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CameraContent : BaseContent
{
    public byte Type;
    public float Time;
    public List<string> ExtraArgToSingleList;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Type = element.byteList[0];
        Time = element.floatList[0];
        ExtraArgToSingleList = element.stringContentList[0].list;
    }
}
