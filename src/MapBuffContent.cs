/*
 * Reads one map buff row after base.Init: odds, two weight values, an object type, a
 * buff-or-debuff flag, an attribute type, an addition type, attribute arguments, a minimum quality
 * and a group. MapBuffHolder serves lookup through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapBuffContent : BaseContent
{
    public int Odds;
    public int AddWeights;
    public int NeedWeights;
    public int ObjType;
    public byte BuffOrDebuff;
    public byte AttrType;
    public byte AdditionType;  //1加减法
    public List<int> AttrArgs;

    public byte MinQuality;
    public byte Group;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Odds = element.intList[1];
        AddWeights = element.intList[2];
        NeedWeights = element.intList[3];
        ObjType = element.intList[4];
        BuffOrDebuff = element.byteList[0];
        AttrType = element.byteList[1];
        AdditionType = element.byteList[2];
        AttrArgs = element.intContentList[0].list;
        // MinQuality and Group continue byteList at indexes 3 and 4, after the three bytes read
        // above, even though they are declared after AttrArgs.
        MinQuality = element.byteList[3];
        Group = element.byteList[4];
    }
}
public class MapBuffHolder : BaseHolder<MapBuffContent>
{
}
