/*
 * Fills a WenshenExpContent from one row: a level byte, then Exp and Attr from intList indexes 1
 * and 2.
 */
using System;

[Serializable]
public class WenshenExpContent : BaseContent
{
    public byte Level;
    public int Exp;
    public int Attr;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Level = element.byteList[0];
        Exp = element.intList[1];
        Attr = element.intList[2];
    }
}
public class WenshenExpHolder : BaseHolder<WenshenExpContent>{
    
}
