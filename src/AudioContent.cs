/*
 * A sound row: the clip's asset path, the play chance in hundredths of a percent, the delay
 * before playing, the loop count (-1 loops for ever) and the wait between loops.
 */
using System;

[Serializable]
public class AudioContent : BaseContent
{
    public string Path;
    public int Random;
    public float DelayTime;
    public int LoopCount;
    public float Interval;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Path = element.stringList[0];
        Random = element.intList[1];
        DelayTime = element.floatList[0];
        LoopCount = element.intList[2];
        Interval = element.floatList[1];
    }
}
