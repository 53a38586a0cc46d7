/*
 * Reads one mission row after base.Init: a description id, a mode list, a refresh condition with
 * its argument, a completion condition with an argument list, and exp, gold and point awards.
 * MissionHolder serves lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务系统
/// </summary>
[System.Serializable]
public class MissionContent : BaseContent
{
    public int Describe;
    public List<int> Mode;  //对应各个二级菜单
    public byte RefreshCondition;
    public int RefreshArg;
    public byte CompleteCondition;
    public List<int> CompleteArg;
    public int AwardExp;
    public int AwardGold;
    public int AwardPoint;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Describe = element.intList[1];
        Mode = element.intContentList[0].list;
        // RefreshCondition and CompleteCondition are byte codes at byteList 0 and 1, each read
        // just before its own argument.
        RefreshCondition = element.byteList[0];
        RefreshArg = element.intList[2];
        CompleteCondition = element.byteList[1];
        CompleteArg = element.intContentList[1].list;
        AwardExp = element.intList[3];
        AwardGold = element.intList[4];
        AwardPoint = element.intList[5];
    }
}

//Holder
public class MissionHolder : BaseHolder<MissionContent>
{
}
