/*
 * Reads one mercenary row: race, quality, per-entry cost, HP, attack and defence lists, speed and
 * size, AI and skill ids, weapon and model ids, shop type, level cap and fate skill. Init runs
 * base.Init, then reads five typed lists by position, each with its own index sequence.
 * MercenaryHolder serves lookup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MercenaryContent : BaseContent
{
    public int Name;				//佣兵名称
    public byte PhyleType;			//佣兵种族
    public byte Quality;			//佣兵品质
    public List<int>  Cost;				//佣兵花费点数
    public List<int>  Hp;				//佣兵生命
    public List<int>  Attack;			//佣兵攻击力
    public List<int>  Defence;			//佣兵防御力
    public float MoveSpeed;				//移动速度系数
    public int  BaseAI;					//基础AI
    public int PhyleSkill;             //种族技能
    public byte SkillNum;               //可装载技能总数
    public List<int> UnActiveSkillList;     //被动技能列表
    public int NormalAttack;            //普通攻击技能
    public List<int> ActiveSkillList;       //主动技能列表
    public int WeaponID;                //武器ID
    public int ModelID;					//人物模型
    public float Size;                    //体型
    public byte ShopType;               //商店类型
    public int MaxLevel;                //最大等级
    public int FateID;                  //命运技能ID
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        PhyleType = element.byteList[0];
        Quality = element.byteList[1];
        // Cost, Hp, Attack and Defence are four separate lists from intContentList 0 to 3; nothing
        // here checks that their lengths match.
        Cost = element.intContentList[0].list;
        Hp = element.intContentList[1].list;
        Attack = element.intContentList[2].list;
        Defence = element.intContentList[3].list;
        // MoveSpeed and Size are the only floats, at floatList 0 and 1.
        MoveSpeed = element.floatList[0];
        BaseAI = element.intList[2];
        PhyleSkill = element.intList[3];
        SkillNum = element.byteList[2];
        // UnActiveSkillList and ActiveSkillList are intContentList 4 and 5, with NormalAttack read
        // between them from intList[4]. SkillNum is stored apart and is not compared with either
        // list.
        UnActiveSkillList = element.intContentList[4].list;
        NormalAttack = element.intList[4];
        ActiveSkillList = element.intContentList[5].list;
        WeaponID = element.intList[5];
        ModelID = element.intList[6];
        Size = element.floatList[1];
        ShopType = element.byteList[3];
        MaxLevel = element.intList[7];
        FateID = element.intList[8];
    }
}

//Holder
public class MercenaryHolder : BaseHolder<MercenaryContent>
{
}
