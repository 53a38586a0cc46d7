/*
 * Reads one award row after base.Init: NextID and Difficulty from intList 1 and 2, and a list of
 * award item ids from intContentList[0]. ForverAwardHolder serves these rows through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽塔奖励
/// </summary>
[System.Serializable]
public class ForverAwardContent : BaseContent
{
    public int NextID;
    public int Difficulty;
    public List<int> AwardItem;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NextID = element.intList[1];
        Difficulty = element.intList[2];
        AwardItem = element.intContentList[0].list;
    }
}
//Holder
public class ForverAwardHolder : BaseHolder<ForverAwardContent>
{
}
