/*
 * Fills a TipsContent from one row, taking Loadtips from intList index 1 after base.Init.
 */
using System;


[Serializable]
public class TipsContent : BaseContent{
    public int Loadtips;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Loadtips = element.intList[1];
    }
}

public class TipsHolder : BaseHolder<TipsContent>
{
    
}
