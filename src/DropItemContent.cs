/*
 * Reads four drop lists, one per column of intContentListList, after base.Init. DropItemHolder
 * serves these rows, and DropObjectHolder only ties BaseHolder to DropObjectContent.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class DropItemContent : BaseContent
{
    public List<BaseIntContent> ProtectDrop;
    public List<BaseIntContent> ForverDrop;
    public List<BaseIntContent> ChallengeDrop;
    public List<BaseIntContent> MapDrop;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // ProtectDrop, ForverDrop, ChallengeDrop and MapDrop must stay in the order of columns 0
        // to 3. Each field holds the element's list object rather than a copy.
        ProtectDrop = element.intContentListList[0].list;
        ForverDrop = element.intContentListList[1].list;
        ChallengeDrop = element.intContentListList[2].list;
        MapDrop = element.intContentListList[3].list;
    }
}

public class DropItemHolder : BaseHolder<DropItemContent>
{

}

public class DropObjectHolder : BaseHolder<DropObjectContent>
{

}
