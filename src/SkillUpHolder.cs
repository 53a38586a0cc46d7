using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class SkillUpContent : BaseContent 
{
	public int SkillName;
	public int NeedLevel;
	public int MaxLevel;
	public byte LimitType;
	public byte SkillType;
	public List<int> SkillId;
	public byte CostType;
	public List<int> CostValue;
	public int SkillMostLevel;
	public string SkillIcon;
	public int Des;
	public List<string> DesArg;
	public int ScriptOdds;
	public List<int> KillScriptID;
	public List<int> HitSelfScriptID;
	public List<int> BeHitSelfScriptID;
	public List<int> BeHitEnemyScriptID;
	public List<int> HitEnemyScriptID;
	public List<int> KillNumScriptID;
	public List<int> MissSelfScriptID;
	public List<int> MissTargetScriptID;
	public List<int> AppearScriptID;
	public List<int> BornScriptID;
	public List<int> DeadScriptID;
	public List<int> NonBingoSelfScriptID;
	public List<int> BingoSelfScriptID;
	public List<int> BingoTargetScriptID;
	public List<int> BeBingoSelfScriptID;
	public List<int> StunScriptID;
	public List<int> SkillScriptID;
	public List<int> SecondScriptID;
	public int StrengthPreAdd;
	public int AgilityPreAdd;
	public int IntelligencePreAdd;
	public int LeaderOdds;
	public int SummonSkillID;
	public byte StunImmune;
	public int ReflexReduce;
	public byte SecondDamageImmune;
	public byte DeadImmune;
	public byte MoveLimitImmune;
	public byte BingoImmune;
	public byte SuckBloodImmune;
	public int PercentDamageReduce;
	public float CD;
	public int SelfBuffTime;
	public int SelfDebuffTime;
	public int DebuffImmune;
	public List<BaseIntContent> AttrByHp;
	public bool EquipQualityUp;
	public bool CanSkillNpcUse;
	public List<BaseIntContent> MultiBingo;
	public bool CanEat;
	public int ChangeSelftIntervalTime;
	public int ChangeTargetIntervalTime;
	public List<int> ConvertAttr;
	public List<BaseIntContent> CostItemAddAttr;
	public int SoulAddAttr;
	public bool AllSameAttr;
	public int MirrorAttr;
	public List<int> AttrPerLevel;
	
	public override void Init ( FileStreamElement element )
	{
		base.Init(element);
		SkillName = (int)element.intList[1];
		NeedLevel = (int)element.intList[2];
		MaxLevel = (int)element.intList[3];
		LimitType = (byte)element.byteList[0];
		SkillType = (byte)element.byteList[1];
		SkillId = (List<int>)element.intContentList[0].list;
		CostType = (byte)element.byteList[2];
		CostValue = (List<int>)element.intContentList[1].list;
		SkillMostLevel = (int)element.intList[4];
		SkillIcon = (string)element.stringList[0];
		Des = (int)element.intList[5];
		DesArg = (List<string>)element.stringContentList[0].list;
		ScriptOdds = (int)element.intList[6];
		KillScriptID = (List<int>)element.intContentList[2].list;
		HitSelfScriptID = (List<int>)element.intContentList[3].list;
		BeHitSelfScriptID = (List<int>)element.intContentList[4].list;
		BeHitEnemyScriptID = (List<int>)element.intContentList[5].list;
		HitEnemyScriptID = (List<int>)element.intContentList[6].list;
		KillNumScriptID = (List<int>)element.intContentList[7].list;
		MissSelfScriptID = (List<int>)element.intContentList[8].list;
		MissTargetScriptID = (List<int>)element.intContentList[9].list;
		AppearScriptID = (List<int>)element.intContentList[10].list;
		BornScriptID = (List<int>)element.intContentList[11].list;
		DeadScriptID = (List<int>)element.intContentList[12].list;
		NonBingoSelfScriptID = (List<int>)element.intContentList[13].list;
		BingoSelfScriptID = (List<int>)element.intContentList[14].list;
		BingoTargetScriptID = (List<int>)element.intContentList[15].list;
		BeBingoSelfScriptID = (List<int>)element.intContentList[16].list;
		StunScriptID = (List<int>)element.intContentList[17].list;
		SkillScriptID = (List<int>)element.intContentList[18].list;
		SecondScriptID = (List<int>)element.intContentList[19].list;
		StrengthPreAdd = (int)element.intList[7];
		AgilityPreAdd = (int)element.intList[8];
		IntelligencePreAdd = (int)element.intList[9];
		LeaderOdds = (int)element.intList[10];
		SummonSkillID = (int)element.intList[11];
		StunImmune = (byte)element.byteList[3];
		ReflexReduce = (int)element.intList[12];
		SecondDamageImmune = (byte)element.byteList[4];
		DeadImmune = (byte)element.byteList[5];
		MoveLimitImmune = (byte)element.byteList[6];
		BingoImmune = (byte)element.byteList[7];
		SuckBloodImmune = (byte)element.byteList[8];
		PercentDamageReduce = (int)element.intList[13];
		CD = (float)element.floatList[0];
		SelfBuffTime = (int)element.intList[14];
		SelfDebuffTime = (int)element.intList[15];
		DebuffImmune = (int)element.intList[16];
		AttrByHp = (List<BaseIntContent>)element.intContentListList[0].list;
		EquipQualityUp = (bool)element.boolList[0];
		CanSkillNpcUse = (bool)element.boolList[1];
		MultiBingo = (List<BaseIntContent>)element.intContentListList[1].list;
		CanEat = (bool)element.boolList[2];
		ChangeSelftIntervalTime = (int)element.intList[17];
		ChangeTargetIntervalTime = (int)element.intList[18];
		ConvertAttr = (List<int>)element.intContentList[20].list;
		CostItemAddAttr = (List<BaseIntContent>)element.intContentListList[2].list;
		SoulAddAttr = (int)element.intList[19];
		AllSameAttr = (bool)element.boolList[3];
		MirrorAttr = (int)element.intList[20];
		AttrPerLevel = (List<int>)element.intContentList[21].list;
	}
}

/// <summary>
/// DO NOT EDIT THIS FILE, THIS FILE WAS GENERATED.
/// </summary>
public class SkillUpHolder : BaseHolder<SkillUpContent>
{
    public SkillUpHolder()
    {
    }
}
