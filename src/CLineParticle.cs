/*
 * Draws a line effect between a source and a target and reports a hit on the target shortly after
 * loading. Each frame, the effect's two end bones are moved onto anchor bones of the source and
 * the target. A stLineInfo carries the link count, which callers set through Count, and the list
 * of targets already linked, which Contain searches. The cap on links comes from FlyArgs[0]. The
 * line removes itself when its bones are missing, when an end becomes inactive, when a root name
 * is not numeric, or when the ends' NPC is dead.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLineParticle : CParticle
{
    int m_nMaxCount = 0;
    
    stLineInfo m_lineInfo = new stLineInfo();
    Transform m_srcTrans = null;
    Transform m_targetTrans = null;

    CParticleHitInfo m_hitResultInfo = null;

    public CLineParticle(uint uiParticleIndex, uint particletype, Transform srcTrans, Transform targetTrans, stLineInfo lineInfo, CParticleHitInfo hitInfo, bool bIgnorePause)
        : base(uiParticleIndex, particletype, bIgnorePause)
    {
        m_srcTrans = srcTrans;
        m_targetTrans = targetTrans;
        m_hitResultInfo = hitInfo;
        m_lineInfo = lineInfo;
        // Each target is recorded once, so Contain finds it later and repeated construction does
        // not add duplicates.
        if (!m_lineInfo.targetlist.Contains(targetTrans))
        {
            m_lineInfo.targetlist.Add(targetTrans);
        }

        // FlyArgs[0] is truncated to an int, and zero or negative values become 1: 3.7 gives 3,
        // and 0 gives 1.
        m_nMaxCount = (int)m_pParticleInfo.FlyArgs[0] > 0 ? (int)m_pParticleInfo.FlyArgs[0] : 1;
       
    }

    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        if (null == o)
            return;

        if (null != m_ParticleObj && null != MyTrans)
        {
            SetActive(o);
            // The hit is scheduled when count <= max, for example count 3 with max 3.
            // CheckLineCount uses a strict < and reports false for the same numbers.
            if (null != m_targetTrans && m_lineInfo.count <= m_nMaxCount)
            {
                SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.1f, DelayCallback);
            }

        }
        
    }

    /// <summary>
    /// Reports whether another link fits, for example count 2 with max 3 gives true.
    /// </summary>
    public bool CheckLineCount()
    {
        return m_lineInfo.count < m_nMaxCount;
    }
    public stLineInfo LineInfo { get { return m_lineInfo; } }

    /// <summary>
    /// Linear search by Equals; returns false for a null list or a null target.
    /// </summary>
    public bool Contain(Transform target)
    {
        List<Transform> targetList = m_lineInfo.targetlist;
        if (null == targetList)
        {
            return false;
        }
        if (null == target)
            return false;
        for (int i = 0, max = targetList.Count; i < max; i++)
        {
            if (target.Equals(targetList[i]))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs 0.1 s after load. If the target is gone or inactive, it returns without a hit. If the
    /// target's root name is not a numeric id, the line is removed. Otherwise the hit is reported
    /// with eChaseState.None.
    /// </summary>
    private void DelayCallback(params object[] args)
    {
        if (m_hitResultInfo != null && m_hitResultInfo.hitCallback != null)
        {
            if (null == m_targetTrans || !m_targetTrans.gameObject.activeSelf)
            {
                return;
            }

            uint targetUID;
            if (!uint.TryParse(m_targetTrans.transform.root.name, out targetUID))
            {
                Remove();
                return;
            }

            m_hitResultInfo.hitCallback(m_uiParticleIndex, targetUID, m_hitResultInfo.skillLoaderKey, eChaseState.None, m_hitResultInfo.byScript);

        }

    }
    public Transform TargetTrans
    {
        get
        {
            return m_targetTrans;
        }
    }
	public int Count
	{
		get
		{
			return m_lineInfo.count;
		}
		set
		{
			m_lineInfo.count=value;
		}
	}
    public override void Update()
    {
        base.Update();
        if(m_state == eParticleState.Update)
		{
			// The start bone follows the source and the end bone follows the target, re-bound
			// every frame.
			BindBone(eLineBindType.start, m_srcTrans);
			BindBone(eLineBindType.end, m_targetTrans);
		}
	}
    private void BindBone(eLineBindType bindType, Transform rootTrans)
    {
        // The effect bone is Bone001 for the start and Bone002 for the end. The anchor bone
        // defaults to "Bip01 Spine", but the start of the first link (count 1) uses the config's
        // BindPoint.
        string pointName = string.Empty;
        string defaultPosBone = "Bip01 Spine";
        if (bindType == eLineBindType.start)
        {
            pointName = "Bone001";
            if (1 == m_lineInfo.count)
            {
                defaultPosBone = m_pParticleInfo.BindPoint;
            }
        }
        else if (bindType == eLineBindType.end)
        {
            pointName = "Bone002";
        }

        if (null == MyTrans)
        {
            Remove();
            return;
        }
        Transform BindTrans = Common.GetBone(MyTrans, pointName);

        if (null == BindTrans)
        {
            Remove();
            return;
        }
            
            
        if (null != rootTrans)
        {
            // These liveness checks run only while m_fLastTime is -1. In that case, an inactive
            // end, a non-numeric root name or a dead NPC removes the line.
            if (m_fLastTime == -1)
            {
                if (!rootTrans.gameObject.activeInHierarchy)
                {
                    Remove();
                    return;
                }
                uint npcid = 0;
                if (!uint.TryParse(rootTrans.root.name, out npcid))
                {
                    Remove();
                    return;
                }

               CBaseNpc npc= SingletonObject<BattleScene>.GetInst().GetNpc(npcid);
               if (npc.IsDead())
               {
                   Remove();
                   return;
               }
            }
                

            // Falls back to 2 units above the root when the anchor bone is missing.
            Transform bindTrans = Common.GetBone(rootTrans, defaultPosBone);
            if (null != bindTrans)
            {
                BindTrans.position = bindTrans.position;
            }
            else
            {
                BindTrans.position = rootTrans.position + Vector3.up * 2.0f;
            }

           
        }
        else
        {
            // With no target, the end is placed 20 units ahead of the source; a missing source
            // leaves the start bone where it is.
            if (bindType == eLineBindType.end && m_srcTrans != null)
			{
				BindTrans.position = m_srcTrans.position + m_srcTrans.forward * 20.0f;
			}
        }
    }
    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
    }
}
