/*
 * Reads one floor row after base.Init: its floor number, lists of monster, boss and skill ids, a
 * skill count and a buff id. ForverFightHolder serves these rows through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽塔
/// </summary>
[System.Serializable]
public class ForverFightContent : BaseContent
{
    public int Floor;
    public List<int> MonsterList;
    public List<int> BossList;
    public List<int> SkillList;
    public byte SkillNum;
    public int BuffID;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Floor = element.intList[1];
        MonsterList = element.intContentList[0].list;
        BossList = element.intContentList[1].list;
        SkillList = element.intContentList[2].list;
        // SkillNum is read on its own and is not checked against the length of SkillList here.
        SkillNum = element.byteList[0];
        BuffID = element.intList[2];
    }
}

//Holder
public class ForverFightHolder : BaseHolder<ForverFightContent>
{
}
