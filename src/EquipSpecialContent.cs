/*
 * Reads one special-effect row after base.Init: a list of effect types, a list of argument lists
 * and a description id. EquipSpecialHolder adds no lookup of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipSpecialContent : BaseContent
{
    public List<int> SpecialType;
    public List<BaseIntContent> SpecialArgs;
    public int Desc;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SpecialType = element.intContentList[0].list;
        SpecialArgs = element.intContentListList[0].list;
        Desc = element.intList[1];
    }
}

//Holder
public class EquipSpecialHolder : BaseHolder<EquipSpecialContent>
{
}
