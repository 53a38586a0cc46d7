/*
 * A monster row: the name text id, whether it is a boss, the skills it starts without, its model
 * (a MonsterModelContent key), its fight numbers at level 1 with their growth per level, its
 * move speed, its skills (NormalSkill first) and its race.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MonsterContent : BaseContent
{
    public int NpcName;
    public bool IsBoss;
    public List<int> UnactiveSkillList;
    public int ModelID;
    public int Hp;
    public int Attack;
    public int Defence;
    public int HpGrow;
    public int AttackGrow;
    public int DefenceGrow;
    public int NormalSkill;
    public List<int> SkillList;
    public float MoveSpeed;
    public float HitRate;
    public float DodgeRate;
    public float CritRate;
    public int Phyle;
    public byte SortType;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NpcName = element.intList[1];
        IsBoss = element.boolList[0];
        UnactiveSkillList = element.intContentList[0].list;
        ModelID = element.intList[2];
        Hp = element.intList[3];
        Attack = element.intList[4];
        Defence = element.intList[5];
        HpGrow = element.intList[6];
        AttackGrow = element.intList[7];
        DefenceGrow = element.intList[8];
        NormalSkill = element.intList[9];
        SkillList = element.intContentList[1].list;
        MoveSpeed = element.floatList[0];
        HitRate = element.floatList[1];
        DodgeRate = element.floatList[2];
        CritRate = element.floatList[3];
        Phyle = element.intList[10];
        SortType = element.byteList[0];
    }
}
