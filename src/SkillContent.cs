/*
 * A skill row: cooldown, icon, name and description text ids, judge arguments ([1] is the range),
 * hit rules, range type, duration, chained skills and the first skill of its chain.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillContent : BaseContent
{
    public float CD;
    public bool IsInitCD;
    public string Icon;
    public int SkillName;
    public int Describe;
    public List<float> JudgeArgs;
    public byte AffectType;
    public byte AffectEffect;
    public byte SkillAtkType;
    public List<int> LockList;
    public byte SkillRange;
    public float LastTime;
    public bool CanBlink;
    public List<int> NextSkill;
    public int FirstSkillID;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        CD = element.floatList[0];
        IsInitCD = element.boolList[0];
        Icon = element.stringList[0];
        SkillName = element.intList[1];
        Describe = element.intList[2];
        JudgeArgs = element.floatContentList[0].list;
        AffectType = element.byteList[0];
        AffectEffect = element.byteList[1];
        SkillAtkType = element.byteList[2];
        LockList = element.intContentList[0].list;
        SkillRange = element.byteList[3];
        LastTime = element.floatList[1];
        CanBlink = element.boolList[1];
        NextSkill = element.intContentList[1].list;
        FirstSkillID = element.intList[3];
    }
}
