/*
 * Reads one row after base.Init: a condition code with its argument list, an icon, a size list, a
 * name id and a home button name. OpenHolder serves lookup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OpenContent : BaseContent
{
    public byte Condition;
    public List<int> Arg;
    public string Icon;
    public List<int> Size;
    public int Name;
    public string HomeButton;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Condition = element.byteList[0];
        Arg = element.intContentList[0].list;
        Icon = element.stringList[0];
        // Size is a plain list of ints from intContentList[1], so the meaning of each entry comes
        // from the table.
        Size = element.intContentList[1].list;
        Name = element.intList[1];
        HomeButton = element.stringList[1];
    }
}

//Holder
public class OpenHolder : BaseHolder<OpenContent>
{
}
