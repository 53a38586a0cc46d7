/*
 * A buff row: how long it lasts (LastTime, seconds; 0 = until removed), how often it ticks
 * (Interval, seconds) and what each tick does to hp (HpChange; negative hurts), the attribute it
 * changes (AttrType, an EnumAttr; AttrValue in 1/10000 of the unbuffed value, 0 = none), whether it makes
 * its holder invincible or keeps it from dying, and what it adds to cooldowns (FeaturesInterval,
 * 1/10000).
 */
using System;

[Serializable]
public class BuffContent : BaseContent
{
    public float LastTime;
    public float Interval;
    public int HpChange;
    public int AttrType;
    public int AttrValue;
    public bool Invincible;
    public bool DeadImmune;
    public int FeaturesInterval;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        LastTime = element.floatList[0];
        Interval = element.floatList[1];
        HpChange = element.intList[1];
        AttrType = element.intList[2];
        AttrValue = element.intList[3];
        Invincible = element.boolList[0];
        DeadImmune = element.boolList[1];
        FeaturesInterval = element.intList[4];
    }
}
