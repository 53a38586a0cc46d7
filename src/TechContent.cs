/*
 * A tech row: one int list per attribute the tech raises, read by SkillManager's
 * InsertTechAttr and InsertPhypleAttr.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TechContent : BaseContent
{
    /// <summary>
    /// Each of the 49 fields, from this one to ItemReduce, holds the int list of the intContentList
    /// column whose index is the field's position here, so Livevaluemax is column 0.
    /// </summary>
    public List<int> Livevaluemax;
    public List<int> Jinlivaluemax;
    public List<int> Attackvaluemax;
    public List<int> FinalAttackvaluemax;
    public List<int> Fangyuvalue;
    public List<int> FinalFangyuvalue;
    public List<int> HitRatevalue;
    public List<int> Shanbilvvalue;
    public List<int> Baojilv;
    public List<int> Movespeed;
    public List<int> AttackSpeed;
    public List<int> Shengminghuifu;
    public List<int> Jinlihuifu;
    public List<int> Baojishanghai;
    public List<int> FinalBaojishanghai;
    public List<int> Shanghaijianmian;
    public List<int> Shanghaizengjia;
    public List<int> FinalShanghaizengjia;
    public List<int> Xixue;
    public List<int> Shanghaifantan;
    /// <summary>
    /// RegainTime is column 20, because 20 fields come before it.
    /// </summary>
    public List<int> RegainTime;
    public List<int> Strength;
    public List<int> Agility;
    public List<int> Intelligence;
    public List<int> Luck;
    public List<int> GlobalLuck;
    public List<int> GetExp;
    public List<int> GetGold;
    public List<int> ArmorThrough;
    public List<int> MaxShanbi;
    public List<int> MaxBaoji;
    public List<int> MaxShanghaijianmian;
    public List<int> MaxXixue;
    public List<int> MaxCD;
    public List<int> MaxMoveSpeed;
    public List<int> MaxShanghaifantan;
    public List<int> MaxAttackSpeed;
    public List<int> MaxBookNum;
    /// <summary>
    /// Columns 38 to 48 run from PhypleDamage to ItemReduce in the same one-to-one order.
    /// </summary>
    public List<int> PhypleDamage;
    public List<int> ProjectileDamageReduce;
    public List<int> MeleeDamageResuce;
    public List<int> MaxDamage;
    public List<int> FixDamageReduce;
    public List<int> FixDamage;
    public List<int> DamageImmuneRate;
    public List<int> GoldReduce;
    public List<int> DiamondReduce;
    public List<int> RedDiamondReduce;
    /// <summary>
    /// ItemReduce, column 48, is the last; a new attribute goes after it as a new field and an Init
    /// line reading column 49, which keeps both orders in step.
    /// </summary>
    public List<int> ItemReduce;

    /// <summary>
    /// Copies the row's int-list columns into the fields by fixed index, so the table's column
    /// order must match the field order; a row with fewer than 49 int lists throws at the first
    /// missing index.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        // base.Init runs first so the row's base fields, such as its Key, are set before the
        // lists.
        base.Init(element);
        // Only intContentList is read here; the row's plain int, string and other columns go
        // unused by this class.
        Livevaluemax = element.intContentList[0].list;
        Jinlivaluemax = element.intContentList[1].list;
        Attackvaluemax = element.intContentList[2].list;
        FinalAttackvaluemax = element.intContentList[3].list;
        Fangyuvalue = element.intContentList[4].list;
        FinalFangyuvalue = element.intContentList[5].list;
        HitRatevalue = element.intContentList[6].list;
        Shanbilvvalue = element.intContentList[7].list;
        Baojilv = element.intContentList[8].list;
        Movespeed = element.intContentList[9].list;
        AttackSpeed = element.intContentList[10].list;
        Shengminghuifu = element.intContentList[11].list;
        Jinlihuifu = element.intContentList[12].list;
        Baojishanghai = element.intContentList[13].list;
        FinalBaojishanghai = element.intContentList[14].list;
        Shanghaijianmian = element.intContentList[15].list;
        Shanghaizengjia = element.intContentList[16].list;
        FinalShanghaizengjia = element.intContentList[17].list;
        Xixue = element.intContentList[18].list;
        Shanghaifantan = element.intContentList[19].list;
        // A line that reads the wrong index silently gives a field a neighbouring attribute's
        // list; reading 21 here, for example, would give RegainTime the Strength list.
        RegainTime = element.intContentList[20].list;
        Strength = element.intContentList[21].list;
        Agility = element.intContentList[22].list;
        Intelligence = element.intContentList[23].list;
        Luck = element.intContentList[24].list;
        GlobalLuck = element.intContentList[25].list;
        GetExp = element.intContentList[26].list;
        GetGold = element.intContentList[27].list;
        ArmorThrough = element.intContentList[28].list;
        MaxShanbi = element.intContentList[29].list;
        MaxBaoji = element.intContentList[30].list;
        MaxShanghaijianmian = element.intContentList[31].list;
        MaxXixue = element.intContentList[32].list;
        MaxCD = element.intContentList[33].list;
        MaxMoveSpeed = element.intContentList[34].list;
        MaxShanghaifantan = element.intContentList[35].list;
        MaxAttackSpeed = element.intContentList[36].list;
        MaxBookNum = element.intContentList[37].list;
        PhypleDamage = element.intContentList[38].list;
        ProjectileDamageReduce = element.intContentList[39].list;
        MeleeDamageResuce = element.intContentList[40].list;
        MaxDamage = element.intContentList[41].list;
        // FixDamageReduce (42) comes before FixDamage (43) in both the fields and the columns.
        FixDamageReduce = element.intContentList[42].list;
        FixDamage = element.intContentList[43].list;
        DamageImmuneRate = element.intContentList[44].list;
        GoldReduce = element.intContentList[45].list;
        DiamondReduce = element.intContentList[46].list;
        RedDiamondReduce = element.intContentList[47].list;
        ItemReduce = element.intContentList[48].list;
    }
}
