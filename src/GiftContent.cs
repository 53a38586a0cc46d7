/*
 * Reads one row holding a name string and a list of item entries, after base.Init; GiftHolder
 * serves lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼包表
/// </summary>
[System.Serializable]
public class GiftContent : BaseContent
{
    public string Content; //礼包名
    public List<BaseIntContent> ItemList; //礼包物品列表

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Content = element.stringList[0];
        // ItemList is the element's own list object from intContentListList[0], not a copy.
        ItemList = element.intContentListList[0].list;
    }
}

//Holder
public class GiftHolder : BaseHolder<GiftContent>
{
}
