/*
 * Reads one row holding three item ids named by colour plus an effect type and argument, after
 * base.Init. FuwenHolder gives lookup through BaseHolder.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FuwenContent : BaseContent
{
    public int RedItemID;
    public int GreenItemID;
    public int BlueItemID;
    public byte EffectType;
    public int EffectArg;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // The red, green and blue ids sit at intList 1 to 3, and EffectArg follows at 4.
        RedItemID = element.intList[1];
        GreenItemID = element.intList[2];
        BlueItemID = element.intList[3];
        EffectType = element.byteList[0];
        EffectArg = element.intList[4];
    }
}

public class FuwenHolder : BaseHolder<FuwenContent>
{
}
