/*
 * Fills a WeaponAttrContent from one row: a quality byte, effect and material lists, needed exp,
 * challenge ids with a describe argument string, and extra describe ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WeaponAttrContent : BaseContent
{
    public byte Quality;
    public List<BaseIntContent> EffectList;
    public int NeedExp;
    public List<BaseIntContent> MaterialList;
    public int ChallengeID;
    public int ChallengeDescribeID;
    public string ChallengeDescribeArg;
    public List<int> ExtraDescribeList;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Quality = element.byteList[0];
        EffectList = element.intContentListList[0].list;
        // The integers come from intList 1 to 3 and index 0 is not read here, while the nested
        // lists use intContentListList 0 and 1.
        NeedExp = element.intList[1];
        MaterialList = element.intContentListList[1].list;
        ChallengeID = element.intList[2];
        ChallengeDescribeID = element.intList[3];
        ChallengeDescribeArg = element.stringList[0];
        ExtraDescribeList = element.intContentList[0].list;
    }
}

public class WeaponAttrHolder : BaseHolder<WeaponAttrContent>{
  
}
