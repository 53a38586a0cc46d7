/*
 * A battle scene row: the scene info key, trigger table and trigger root names, win and lose
 * conditions with their arguments, the rescue NPC, revive cost, avatar buff and monster limits.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SceneContent : BaseContent
{
    public int MapInfo;
    public string ConfigName;
    public string TriggerFatherName;
    public int WinCondition;
    public List<int> WinArg;
    public List<byte> LoseConditions;
    public List<int> LoseArgs;
    public List<string> RescueNpc;
    public List<int> ReviveCost;
    public int AvatarBuff;
    public bool ForbiddenSummon;
    public int MaxExistMonster;
    public List<BaseIntContent> SpaceMonster;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        MapInfo = element.intList[1];
        ConfigName = element.stringList[0];
        TriggerFatherName = element.stringList[1];
        WinCondition = element.intList[2];
        WinArg = element.intContentList[0].list;
        LoseConditions = element.intContentList[1].list.ConvertAll(x => (byte)x);
        LoseArgs = element.intContentList[2].list;
        RescueNpc = element.stringContentList[0].list;
        ReviveCost = element.intContentList[3].list;
        AvatarBuff = element.intList[3];
        ForbiddenSummon = element.boolList[0];
        MaxExistMonster = element.intList[4];
        SpaceMonster = element.intContentListList[0].list;
    }
}
