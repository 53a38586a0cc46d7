/*
 * Reads one item row into name, level, quality, type, price, stack size, use-script and display
 * fields. Init runs base.Init, then fills each field from its typed list by fixed position.
 * ItemHolder serves these rows through BaseHolder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具
/// </summary>
[System.Serializable]
public class ItemContent : BaseContent
{
    public int Name;            //道具名称
    public int Level;           //道具等级
    public byte Quality;        //品质
    public byte Sort;           //类型
    public byte CanSave;        //能否保存
    public float PressUseTime;  //长按多久
    public int BuyPrice;        //购买价格
    public int SellPrice;       //出售价格
    public int MaxPileNum;      //最大叠加数量
    public bool IsCanUse;       //是否可是用
    public int ScriptID;        //使用道具脚本ID
    public string ScriptArg;	//用的什么脚本
    public int ExtraArg;        //使用道具额外参数
    public string m_icon;       //道具图片
    public List<string> m_path; //道具路径

    public int DescribeID;      //描述
    public bool IsAllowed;      //是否在战斗中禁用
    
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        Level = element.intList[2];
        Quality = element.byteList[0];
        Sort = element.byteList[1];
        CanSave = element.byteList[2];
        // PressUseTime is the only float column, taken from floatList[0].
        PressUseTime = element.floatList[0];
        BuyPrice = element.intList[3];
        SellPrice = element.intList[4];
        MaxPileNum = element.intList[5];
        IsCanUse = element.boolList[0];
        ScriptID = element.intList[6];
        // ScriptArg and m_icon share stringList at indexes 0 and 1. m_path comes from
        // stringContentList[0], which is a separate collection.
        ScriptArg = element.stringList[0];
        ExtraArg = element.intList[7];
        m_icon = element.stringList[1];
        m_path = element.stringContentList[0].list;
        DescribeID = element.intList[8];
        // IsAllowed is boolList[1], after IsCanUse at boolList[0].
        IsAllowed = element.boolList[1];
    }
}

//Holder
public class ItemHolder : BaseHolder<ItemContent>
{
}
