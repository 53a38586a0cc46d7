/*
 * Reads one row whose only column after base.Init is a list of int arguments; LotteryHolder serves
 * lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LotteryContent : BaseContent
{
    public List<int> LotteryArgs;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        LotteryArgs = element.intContentList[0].list;
    }
}
public class LotteryHolder : BaseHolder<LotteryContent>
{

}
