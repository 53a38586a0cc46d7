/*
 * Looks up scripts by ID and runs them in three ways: for an NPC, for a trigger, or standalone.
 * Each path first evaluates the script's condition and then carries out either the true or the
 * false branch. Only the standalone path is evaluated and executed here. It also provides
 * condition tests that compare game values against the script's Sign1/Value1 and Sign2/Value2 and
 * combine the two results using the script's Relation.
 */
using System.Collections.Generic;
using UnityEngine;


public class ScriptManager
{
	//请求一个技能脚本
	public static void RequestScript(uint uiScriptID,CBaseNpc pNpc, CSkillupInfo pSkillupInfo = null,int nDoScriptCount = 0, uint uiSkillLoaderKey = 0,float extraTimeArg = 0,CBaseNpc srcNpc = null,params object[] args)
	{ 
		// An unknown script ID silently does nothing. The NPC itself decides both the check and
		// the result.
		ScriptContent pScriptInfo = (HolderManager.m_ScriptHolder.GetStaticInfo(uiScriptID)); 
		if (pScriptInfo == null)
		{
			return;
		}

	
		bool bCheckValue = (pNpc.isCheckScriptValue(pScriptInfo,args));

		pNpc.DoScriptResult(pScriptInfo, bCheckValue, pSkillupInfo,nDoScriptCount, uiSkillLoaderKey,extraTimeArg,srcNpc,args);
	}

	//请求一个触发脚本
	public static void RequestScript(uint uiScriptID, BaseTrigger pTrigger)
	{
		ScriptContent pScriptInfo = (HolderManager.m_ScriptHolder.GetStaticInfo(uiScriptID)); 
		if (pScriptInfo == null)
		{
			return;
		}

		TriggerManager triggerMng= SingletonObject<TriggerManager>.GetInst();

		bool bCheckValue = (triggerMng.isCheckScriptValue(pScriptInfo));;

		triggerMng.DoScriptResult(pScriptInfo, bCheckValue,pTrigger);
	}

	//请求一个独立脚本
	public static void RequestScript(uint uiScriptID)
	{
		ScriptContent pScriptInfo = (HolderManager.m_ScriptHolder.GetStaticInfo(uiScriptID)); 
		if (pScriptInfo == null)
		{
			return;
		}

		bool bCheckValue = (isCheckScriptValue(pScriptInfo));


		DoScriptResult(pScriptInfo, bCheckValue);
	}

	private static bool isCheckScriptValue(ScriptContent pScriptInfo)
	{
		// Standalone scripts pass only with NOT_CHECKED. Any other check type is logged, and the
		// false branch runs.
		eScriptCheckType eCheckType = (eScriptCheckType)pScriptInfo.ScriptType;
		switch(eCheckType)
		{
            case eScriptCheckType.NOT_CHECKED:
			{
				return true;
			}
		}
		MyLog.LogError("isCheckScriptValue can't find scriptType: " + eCheckType);
		return false;
	}

	private static void DoScriptResult(ScriptContent pScriptInfo,bool bCheckValue)
	{
		int nAction = 0; 
		string szScriptValue = string.Empty;
		if (bCheckValue)
		{
			nAction = pScriptInfo.TrueAction;
			szScriptValue = pScriptInfo.TrueValue;
		}
		else
		{
			nAction = pScriptInfo.FalseAction;
			szScriptValue = pScriptInfo.FalseValue;
		} 
		switch((eScriptAction)nAction)
		{ 
		case eScriptAction.EnterChallengeID:
			// The challenge ID is read from the branch's value string. If no challenge record
			// exists, nothing changes. Otherwise the current challenge is stored and a jump from
			// Home to Battle is scheduled, which enters that challenge's map.
			int nChallengeID = MyConvert_Convert.ToInt32(szScriptValue);
			ChallengeContent pChallengeInfo = (HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID));;
			if (pChallengeInfo == null)
			{
				return;
			}
			SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = nChallengeID;
			SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate
			{ 
				SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)pChallengeInfo.MapID, true); 

			}, true);
			break;

		case eScriptAction.ForverDifficultyChange:
			int nForverDifficulty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
			// The value is a percentage in ten-thousandths of the current difficulty, but the
			// change is forced to be at least a decrease of one. Difficulty 200 with 2500 gives
			// +50, which is clamped to -1, so the result is 199. With -2500 the change is -50,
			// giving 150. The result never goes below 0.
			int nNewForverDifficulty = (int) (nForverDifficulty * MyConvert_Convert.ToInt32(szScriptValue) / (10000.0f));
			if (nNewForverDifficulty > -1)
				nNewForverDifficulty = -1;
			nForverDifficulty += nNewForverDifficulty;
			if (nForverDifficulty < 0)
				nForverDifficulty = 0;
			SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty = nForverDifficulty;
				break;

		}
	}
	//////////////////////////////////////////////////////////////////////////
	//原子测试
	//////////////////////////////////////////////////////////////////////////
	public static bool bCheckAttribute(long fMyValue, ScriptContent pScriptInfo,float fPercent=0)
	{
		bool bFlag1 = false;
		bool bFlag2 = false;
		//是否按照百分比来对比
		if(fPercent != 0)
		{
			bFlag1 = bCheckSign(fPercent,(pScriptInfo.Sign1), (pScriptInfo.Value1)/100.0f);
			bFlag2 = bCheckSign(fPercent,(pScriptInfo.Sign2), (pScriptInfo.Value2)/100.0f);
		}
		else
		{
			bFlag1 = bCheckSign(fMyValue,pScriptInfo.Sign1, pScriptInfo.Value1);
			bFlag2 = bCheckSign(fMyValue,pScriptInfo.Sign2, pScriptInfo.Value2);
		}

		return bCheckNexus(bFlag1,bFlag2,pScriptInfo.Relation); 
	}

	//范围检测
	public static bool bCheckArea(CBaseNpc selfNpc,ScriptContent pScriptInfo)
	{
		bool bFlag1 = false;
		bool bFlag2 = false;

		List<CBaseNpc> npcList = selfNpc.GetRangeNpcList();
		// Each flag latches at the first enemy that satisfies it. Flag 1 tests the distance to
		// living enemies, and flag 2 tests the angle between this NPC's forward direction and a
		// dead enemy.
		foreach (CBaseNpc targetNpc in npcList)
		{
			if (bFlag1 == false && targetNpc.NpcGroup != selfNpc.NpcGroup && !targetNpc.IsDead())
			{
				//敌方
				float dis = Vector3.Distance(selfNpc.GetPosition(), targetNpc.GetPosition());
				bFlag1 = bCheckSign(dis, pScriptInfo.Sign1, pScriptInfo.Value1);
			}

			if (bFlag2 == false && targetNpc.NpcGroup != selfNpc.NpcGroup && targetNpc.IsDead())
			{
				//敌方 死亡  
				float angle = Vector3.Angle(targetNpc.GetPosition() - selfNpc.GetPosition(), selfNpc.GetTransform().forward);
				bFlag2 = bCheckSign(angle, pScriptInfo.Sign2, pScriptInfo.Value2);
			}
		}
		return bCheckNexus(bFlag1,bFlag2,pScriptInfo.Relation); 
	}

	//方位检测
	public static bool bCheckDirection(CBaseNpc selfNpc, ScriptContent pScriptInfo)
	{
		bool bFlag1 = false;
		bool bFlag2 = false;
		int index = 0;

		// Scans every NPC in the battle scene rather than only those in range.
		Dictionary<uint, CBaseNpc> npcdict = selfNpc.CurrBattleScene.GetNpcDict();
		foreach (KeyValuePair<uint, CBaseNpc> de in npcdict)
		{
			CBaseNpc targetNpc = de.Value;
			if (targetNpc.NpcGroup != selfNpc.NpcGroup && !targetNpc.IsDead())
			{
				// Maps the enemy into this NPC's local space and numbers the quadrant of its local
				// x-y plane: 1 is +x+y, 2 is -x+y, 3 is -x-y and 4 is +x-y. A point on an axis
				// keeps the previous index, which is 0 for the first enemy.
				Vector3 toVec = selfNpc.GetTransform().InverseTransformPoint(targetNpc.GetPosition());

				if (toVec.y > 0 && toVec.x > 0)
				{
					index = 1;
				}
				else if (toVec.y > 0 && toVec.x < 0)
				{
					index = 2;
				}
				else if (toVec.y < 0 && toVec.x < 0)
				{
					index = 3;
				}
				else if (toVec.y < 0 && toVec.x > 0)
				{
					index = 4;
				}

				bFlag1 = bCheckSign((float)index, pScriptInfo.Sign1, pScriptInfo.Value1);

				// The scan stops at the first enemy whose quadrant matches. Flag 2 is never set
				// here, so Relation 1 is always false and Relation 2 reduces to flag 1.
				if (bFlag1)
					break;
			}	
		}

		return bCheckNexus(bFlag1,bFlag2,pScriptInfo.Relation); 

	}

	//种族关系检测
	public static bool bCheckPhyple(CBaseNpc targetNpc, ScriptContent pScriptInfo)
	{
		bool bFlag1 = false;
		bool bFlag2 = false;

		// The race value is narrowed to a byte and compared with both script values.
		byte relation = (byte) (int)targetNpc.GetPhyle();

		bFlag1 = bCheckSign(relation, pScriptInfo.Sign1, pScriptInfo.Value1);

		bFlag2 = bCheckSign(relation, pScriptInfo.Sign2, pScriptInfo.Value2);

		return bCheckNexus(bFlag1, bFlag2, pScriptInfo.Relation); 
	}

	//关卡类型检测
	public static bool bCheckMapType(ScriptContent pScriptInfo)
	{

		bool bFlag1 = false;
		bool bFlag2 = false;

		eBattleType mapType = SingletonObject<BattleScene>.GetInst().BattleType;

		bFlag1 = bCheckSign((int)mapType, pScriptInfo.Sign1, pScriptInfo.Value1);

		bFlag2 = bCheckSign((int)mapType, pScriptInfo.Sign2, pScriptInfo.Value2);

		return bCheckNexus(bFlag1, bFlag2, pScriptInfo.Relation); 
	}

	//逻辑判断是否成立
	public static bool bCheckSign<T>(T dwMyValue, byte cSign, T dwValue)
	{
		// Comparison uses the type's default comparer. Any sign code that is not listed passes as
		// true.
		IComparer<T> comp = Comparer<T>.Default;

		switch ((eScriptSign)cSign)
		{
		case eScriptSign.Equal:
			return (comp.Compare(dwMyValue, dwValue) == 0);
		case eScriptSign.Less:
			return (comp.Compare(dwMyValue, dwValue) < 0);
		case eScriptSign.More:
			return (comp.Compare(dwMyValue, dwValue) > 0);
		case eScriptSign.MoreAndEqual:
			return (comp.Compare(dwMyValue, dwValue) >= 0);
		case eScriptSign.LessAndEqual:
			return (comp.Compare(dwMyValue, dwValue) <= 0);
		case eScriptSign.UnEqual:
			return (comp.Compare(dwMyValue, dwValue) != 0);
		default:
			{
				return true;
			}
		} 
	}

	//逻辑关系
	private static bool bCheckNexus(bool bFlag1,bool bFlag2,byte cNexus) 
	{
		// 0 uses only the first test, 1 requires both, and 2 accepts either. Any other code
		// passes.
		switch (cNexus)
		{
		case 0: 
			return bFlag1;

		case 1: 
			return bFlag1 && bFlag2;

		case 2: 
			return bFlag1 || bFlag2;

		default: 
			return true;
		} 
	}
} 
