/*
 * A battle trigger row (one table per scene): repeat count (-1 repeats), conditions and their
 * arguments, monster areas and spawns, delays, scripts, wave, buffs, linked triggers, cameras,
 * portal, dynamic objects and extra monster skills.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TriggerContent : BaseContent
{
    public int Num;
    public byte Relation;
    /// <summary>
    /// Read from an int list and narrowed to bytes; in C#'s default unchecked context a value above
    /// 255 keeps only its low 8 bits, so 257 becomes 1.
    /// </summary>
    public List<byte> Conditions;
    public List<BaseStringContent> ArgList;
    public List<string> MonsterAreas;
    public float Delay;
    public List<int> ScriptIDs;
    public byte Wave;
    public List<BaseStringContent> BuffList;
    public List<int> OtherTriggers;
    public List<int> CameraList;
    public string PortalName;
    public List<byte> ActiveDynamicType;
    public List<string> DynamicNames;
    public float Interval;
    public List<BaseIntContent> CreateMonsterList;
    public byte MonsterType;
    public List<int> ExtraSkill;

    /// <summary>
    /// Reads each column kind with its own index, so a row needs at least 2 ints, 6 int lists, 2
    /// string lists, 2 string-list lists, 1 int-list list, 2 floats, 3 bytes and 1 string, or a
    /// read goes out of range.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Num = element.intList[1];
        Relation = element.byteList[0];
        Conditions = element.intContentList[0].list.ConvertAll(x => (byte)x);
        ArgList = element.stringContentListList[0].list;
        MonsterAreas = element.stringContentList[0].list;
        Delay = element.floatList[0];
        ScriptIDs = element.intContentList[1].list;
        Wave = element.byteList[1];
        BuffList = element.stringContentListList[1].list;
        OtherTriggers = element.intContentList[2].list;
        CameraList = element.intContentList[3].list;
        PortalName = element.stringList[0];
        // Narrowed to bytes the same way as Conditions.
        ActiveDynamicType = element.intContentList[4].list.ConvertAll(x => (byte)x);
        DynamicNames = element.stringContentList[1].list;
        Interval = element.floatList[1];
        // A list of BaseIntContent entries taken from the only int-list-list column.
        CreateMonsterList = element.intContentListList[0].list;
        MonsterType = element.byteList[2];
        ExtraSkill = element.intContentList[5].list;
    }
}
