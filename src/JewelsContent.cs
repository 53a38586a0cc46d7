/*
 * Reads one gem row after base.Init: a description id with string arguments, three gem ids by
 * level and a skill effect id. JewelHolder serves lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝石
/// </summary>
[System.Serializable]
public class JewelContent : BaseContent
{
    public int Describe;    //描述
    public List<string> DesArg;
    public int jewel1;       //1级宝石
    public int jewel2;       //2级宝石
    public int jewel3;       //3级宝石
    public int SkillupId;     //技能效果

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Describe = element.intList[1];
        DesArg = element.stringContentList[0].list;
        // jewel1 to jewel3 sit at intList 2 to 4 in level order, and SkillupId follows at 5.
        jewel1 = element.intList[2];
        jewel2 = element.intList[3];
        jewel3 = element.intList[4];
        SkillupId = element.intList[5];
    }
}

//Holder
public class JewelHolder : BaseHolder<JewelContent>
{
}
