/*
 * Reads one extra-skill row after base.Init: trigger type and odds, two effect id lists, a
 * built-in cooldown, and a description id with its string arguments. ExtraSkillHolder serves these
 * rows through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExtraSkillContent : BaseContent
{
    public int Name;            //名称
    public byte TriggerType;    //触发类型
    public int TriggerOdds;     //触发几率
    public List<int> TriggerEffect;     //每300帧效果器
    public List<int> CrystalAndEnchantEffect;
    public int BuilInCD;
    public int CurrentDesc;
    public List<string> CurrentDescArg;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        TriggerType = element.byteList[0];
        TriggerOdds = element.intList[2];
        TriggerEffect = element.intContentList[0].list;
        CrystalAndEnchantEffect = element.intContentList[1].list;
        BuilInCD = element.intList[3];
        CurrentDesc = element.intList[4];
        // CurrentDescArg comes from stringContentList, which is a different collection from
        // stringList, so it uses index 0 even though this row reads no plain string column.
        CurrentDescArg = element.stringContentList[0].list;
    }
}
public class ExtraSkillHolder : BaseHolder<ExtraSkillContent>
{
}
