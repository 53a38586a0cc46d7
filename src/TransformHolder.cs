/*
 * Fills a TransformContent from one row: six nested lists of BaseIntContent (three material sets,
 * then low, normal and high results) and a TransType byte.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TransformContent : BaseContent
{
    public List<BaseIntContent> Materials1;
    public List<BaseIntContent> Materials2;
    public List<BaseIntContent> Materials3;
    public List<BaseIntContent> GetLow;
    public List<BaseIntContent> GetNormal;
    public List<BaseIntContent> GetHigh;
    public byte TransType;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // Positions 0 to 5 must be in this order in the table, and a row with fewer lists throws
        // when an index past its end is read.
        Materials1 = element.intContentListList[0].list;
        Materials2 = element.intContentListList[1].list;
        Materials3 = element.intContentListList[2].list;
        GetLow = element.intContentListList[3].list;
        GetNormal = element.intContentListList[4].list;
        GetHigh = element.intContentListList[5].list;
        TransType = element.byteList[0];
    }
}
public class TransformHolder : BaseHolder<TransformContent>{
 
}
