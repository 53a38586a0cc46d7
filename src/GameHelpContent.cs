/*
 * Reads one row after base.Init: a name id, an English-display flag, a show-condition code and a
 * content id. GameHelpHolder serves these rows through BaseHolder.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏帮助表
/// </summary>
[System.Serializable]
public class GameHelpContent : BaseContent
{
    public int Name;
    public bool ShowEnglish;
    public byte ShowCondition;
    public int Content;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        ShowEnglish = element.boolList[0];
        ShowCondition = element.byteList[0];
        Content = element.intList[2];
    }
}

//Holder
public class GameHelpHolder : BaseHolder<GameHelpContent>
{
}
