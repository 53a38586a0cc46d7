/*
 * Reads one equipment row into level, type, special-effect, growth and cross fields, and exposes
 * ModelLoader, which looks up the matching EquipModelContent on first use. Init runs base.Init and
 * then reads each typed list by position. ModelLoader keys its lookup with the ModelLoaderKey set
 * by Init, so HolderManager.m_EquipModelHolder must be filled before ModelLoader is first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EquipContent : BaseContent
{
    public int Name;
    public int EquipLevel;
    public int UseLevel;
    public int MaxLevel;
    public byte EquipType;
    public List<int> EquipSpecialID;            //特效
    public List<int> EquipSpecialID2;
    public int ModelLoaderKey;          //模型加载配置表
    /// <summary>
    /// Cache behind ModelLoader. It starts null and only the getter fills it; Init never sets it.
    /// </summary>
    private EquipModelContent m_modelLoader;
    public byte AttrType;               //附魔加成类型
    public List<int> ExtraSkillList;
    public byte DropType;               //装备属于哪种掉落类型
    public bool IsGrowUp;
    public byte CrossStar;
    public int CrossSplit;
    public int CrossMemoir;
    public List<int> GrowNeedExp;
    public int GrowNextEquip;
    public byte GrowQuality;
    public List<int> GrowAttrs;
    public bool IsForverMaxAttr;
    public int TilianLv;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // intList runs from 1 to 9, byteList from 0 to 4, intContentList from 0 to 4 and boolList
        // from 0 to 1. A new column in one list shifts indexes only within that list.
        Name = element.intList[1];
        EquipLevel = element.intList[2];
        UseLevel = element.intList[3];
        MaxLevel = element.intList[4];
        EquipType = element.byteList[0];
        EquipSpecialID = element.intContentList[0].list;
        EquipSpecialID2 = element.intContentList[1].list;
        ModelLoaderKey = element.intList[5];
        AttrType = element.byteList[1];
        ExtraSkillList = element.intContentList[2].list;
        DropType = element.byteList[2];
        IsGrowUp = element.boolList[0];
        CrossStar = element.byteList[3];
        CrossSplit = element.intList[6];
        CrossMemoir = element.intList[7];
        GrowNeedExp = element.intContentList[3].list;
        GrowNextEquip = element.intList[8];
        GrowQuality = element.byteList[4];
        GrowAttrs = element.intContentList[4].list;
        IsForverMaxAttr = element.boolList[1];
        TilianLv = element.intList[9];
    }

    public EquipModelContent ModelLoader
    {
        get
        {
            // A null result from GetStaticInfo leaves the cache empty, so the lookup runs again on
            // the next access. Init does not clear the cache, so once a model is stored, a key
            // changed by a later Init is not seen.
            if (m_modelLoader == null) {
                m_modelLoader = HolderManager.m_EquipModelHolder.GetStaticInfo(ModelLoaderKey);
            }
            return m_modelLoader;
        }
    }
}
//Holder
public class EquipHolder : BaseHolder<EquipContent>
{
}
