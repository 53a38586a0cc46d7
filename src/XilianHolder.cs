/*
 * Fills a XilianContent from one row: quality and level bytes, needed items, split item ids, an
 * ExtraOdds integer and extra items.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class XilianContent : BaseContent
{
    public byte Quality;
    public byte Level;
    public List<BaseIntContent> NeedItem;
    public List<int> SplitItem;
    public int ExtraOdds;
    public List<BaseIntContent> ExtraItems;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Quality = element.byteList[0];
        Level = element.byteList[1];
        // NeedItem and ExtraItems use intContentListList 0 and 1, while SplitItem is a flat int
        // list from intContentList 0.
        NeedItem = element.intContentListList[0].list;
        SplitItem = element.intContentList[0].list;
        ExtraOdds = element.intList[1];
        ExtraItems = element.intContentListList[1].list;
    }
}

public class XilianHolder : BaseHolder<XilianContent>{
    
}
