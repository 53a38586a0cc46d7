/*
 * Fills a WenshenContent from one row, taking UnlockLevel and GridType from the first two entries
 * of byteList.
 */
using System;

[Serializable]
public class WenshenContent : BaseContent
{
    public byte UnlockLevel;
    public byte GridType;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        UnlockLevel = element.byteList[0];
        GridType = element.byteList[1];
    }
}
public class WenshenHolder : BaseHolder<WenshenContent>{
   
}
