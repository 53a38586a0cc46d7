/*
 * Fills a TimeGiftContent from one row after base.Init: an icon string, a buff id list and four
 * integers, each taken from a fixed index.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TimeGiftContent : BaseContent
{
    public string Icon;
    public List<int> Buff;
    public int Time;
    public int MaxNum;
    public int Name;
    public int Describe;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Icon = element.stringList[0];
        Buff = element.intContentList[0].list;
        // intList index 0 is not read here, so the integers start at index 1.
        Time = element.intList[1];
        MaxNum = element.intList[2];
        Name = element.intList[3];
        Describe = element.intList[4];
    }
}
public class TimeGiftHolder : BaseHolder<TimeGiftContent>
{
    
}
