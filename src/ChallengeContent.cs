/*
 * Turns one challenge-table row into typed fields. Init runs base.Init first, then copies each
 * column out of the element's per-type lists by fixed position. ChallengeHolder adds nothing and
 * serves these rows through BaseHolder<ChallengeContent>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChallengeContent : BaseContent
{
    public int Name;
    public int BattleType;
    public int Mode;
    public byte Phyple;
    public int UnlockType;
    public int UnlockArgs;
    public int MapID;
    public List<int> ResetCost;
    public List<BaseIntContent> FirstAward;
    public int MaxWave;
    public string icon;
    public int ExplainID;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // Each typed list has its own index sequence, so intList starts at 1 here while byteList
        // and stringList start at 0; this method never reads intList[0].
        Name = element.intList[1];
        BattleType = element.intList[2];
        Mode = element.intList[3];
        Phyple = element.byteList[0];
        UnlockType = element.intList[4];
        UnlockArgs = element.intList[5];
        MapID = element.intList[6];
        // ResetCost and FirstAward hold the element's list objects themselves, not copies, so a
        // change through either field also changes the element.
        ResetCost = element.intContentList[0].list;
        FirstAward = element.intContentListList[0].list;
        MaxWave = element.intList[7];
        icon = element.stringList[0];
        ExplainID = element.intList[8];
    }
}
//Holder
public class ChallengeHolder : BaseHolder<ChallengeContent>
{
}
