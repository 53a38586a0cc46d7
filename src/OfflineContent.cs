/*
 * Reads one row after base.Init: a level list, a drop item id, and gold and exp arguments.
 * OfflineHolder serves lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[System.Serializable]
public class OfflineContent : BaseContent
{
    public List<int> Level;
    public int DorpItem;
    public int GoldArg;
    public int ExpArg;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Level = element.intContentList[0].list;
        // DorpItem, GoldArg and ExpArg take intList 1 to 3 in declaration order.
        DorpItem = element.intList[1];
        GoldArg = element.intList[2];
        ExpArg = element.intList[3];
    }
}

//Holder
public class OfflineHolder : BaseHolder<OfflineContent>
{
}
