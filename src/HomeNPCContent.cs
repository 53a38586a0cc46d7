/*
 * A home-scene NPC row: model and animator paths, placement, name, click distance, the story
 * and joke id ranges, the UI it opens and the one-off click reward ([item id, count]) and action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HomeNPCContent : BaseContent
{
    public string ResPath;
    public Vector3 Position;
    public Vector3 Direction;
    public float Size;
    public string AnimatorPath;
    public int Name;
    public float height;
    public float EventDistance;
    public List<int> StroyIDs;
    public byte SnowJoke;
    public List<int> Jokes;
    public int StroyEvent;
    public byte ShowKTPlay;
    public string UiName;
    public byte ClickEvent;
    public List<int> EventArg;
    public string EventAction;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ResPath = element.stringList[0];
        Position = element.vector3List[0];
        Direction = element.vector3List[1];
        Size = element.floatList[0];
        AnimatorPath = element.stringList[1];
        Name = element.intList[1];
        height = element.floatList[1];
        EventDistance = element.floatList[2];
        StroyIDs = element.intContentList[0].list;
        SnowJoke = element.byteList[0];
        Jokes = element.intContentList[1].list;
        StroyEvent = element.intList[2];
        ShowKTPlay = element.byteList[1];
        UiName = element.stringList[2];
        ClickEvent = element.byteList[2];
        EventArg = element.intContentList[2].list;
        EventAction = element.stringList[3];
    }
}
