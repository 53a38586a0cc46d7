/*
 * Reads one row after base.Init: condition entries, string entry groups, a skill-upgrade id, a
 * sort value, an icon, a cost count, an extra code with its argument, and name and description ids
 * with string arguments. GodRoadHolder serves lookup through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天神之路
/// </summary>
[System.Serializable]
public class GodRoadContent : BaseContent
{
    public List<BaseIntContent> Conditions;
    public List<BaseStringContent> Suolians;
    public int  SkillUpID;
    public byte Sort;
    public string Icon;
    public byte CostItemNUm;
    public byte Extra;
    public int ExtraArgs;
    public int Name;
    public int Describe;
    public List<string> DescribeArgs;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Conditions = element.intContentListList[0].list;
        // Suolians and DescribeArgs come from two different collections, stringContentListList and
        // stringContentList, each read at index 0.
        Suolians = element.stringContentListList[0].list;
        SkillUpID = element.intList[1];
        Sort = element.byteList[0];
        Icon = element.stringList[0];
        CostItemNUm = element.byteList[1];
        Extra = element.byteList[2];
        ExtraArgs = element.intList[2];
        Name = element.intList[3];
        Describe = element.intList[4];
        DescribeArgs = element.stringContentList[0].list;
    }
}

//Holder
public class GodRoadHolder : BaseHolder<GodRoadContent>
{
}
