/*
 * An achievement row: name and description text ids, the diamond award, the unlock condition
 * (an eAchieveType) and its target count.
 */
using System;

[Serializable]
public class AchieveContent : BaseContent
{
    public int Name;
    public int Describe;
    public int Award;
    public byte UnLockCondition;
    public int UnLockArg;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        Describe = element.intList[2];
        Award = element.intList[3];
        UnLockCondition = element.byteList[0];
        UnLockArg = element.intList[4];
    }
}
