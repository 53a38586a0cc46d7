/*
 * Fills a UIEffectContent from one row after base.Init: EffectPath comes from the first string and
 * Time from the first float.
 */
using System;

[Serializable]
public class UIEffectContent : BaseContent{
    public string EffectPath;
    public float Time;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        EffectPath = element.stringList[0];
        Time = element.floatList[0];
    }
}

public class UIEffectHolder : BaseHolder<UIEffectContent>
{
    
}
