/*
 * Reads one row whose only column after base.Init is a list of item entries; FirstRechargeHolder
 * provides lookup through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//首充礼包
[System.Serializable]
public class FirstRechargeContent : BaseContent
{
    public List<BaseIntContent> ItemList;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ItemList = element.intContentListList[0].list;
    }
}
public class FirstRechargeHolder : BaseHolder<FirstRechargeContent>
{
}
