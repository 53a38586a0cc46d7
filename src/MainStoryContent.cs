/*
 * Reads one story task row: NextStory, condition and argument lists, an NPC id, a script id,
 * success and extra-check ids, and two tip ids. base.Init runs first, then intList 1 to 7 and
 * intContentList 0 and 1 are read by position. MainStoryHolder serves lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 支线任务
/// </summary>
[System.Serializable]
public class MainStoryContent : BaseContent
{
    public int NextStory;       //下个任务条目
    public List<int> Condition; //任务所需条件
    public List<int> Arg;       //参数
    public int HomeNpcID;       //游戏中NPCID
    public int ScriptID;        //进入执行的脚本
    public int SuccessGameStoryID;  //成功过关ID
    public int OtherCheckStory;     //支线提交需要地条件
    public int Tips;
    public int OverTip;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NextStory = element.intList[1];
        // Condition and Arg are separate lists from intContentList 0 and 1; nothing here pairs
        // them or checks that their lengths match.
        Condition = element.intContentList[0].list;
        Arg = element.intContentList[1].list;
        HomeNpcID = element.intList[2];
        ScriptID = element.intList[3];
        SuccessGameStoryID = element.intList[4];
        OtherCheckStory = element.intList[5];
        Tips = element.intList[6];
        OverTip = element.intList[7];
    }
}

//Holder
public class MainStoryHolder : BaseHolder<MainStoryContent>
{
}
