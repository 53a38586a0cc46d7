/*
 * Drives an arrow-like projectile that first flies straight and then homes in on target
 * transforms, possibly striking several in turn. In the check state it moves along its own forward
 * axis and reports to the hit callback with a target id of zero each frame. In the chase state it
 * steers toward the target's aim point with a bend that fades as it closes in. A hit within 0.5
 * units reports the target's numeric id and records the target. UpdatePopUpInfo then retargets
 * from the current position until the configured touch limit is reached, and CheckPopUp tells
 * whether another hit is allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CChaseFlyParticle : CFlyParticle
{
    private Vector3             m_srcPosition;              //起点位置
    /// <summary>
    /// Offset from the target's origin to the aim point, set by DestinationTrans to half the height
    /// of the target's first skinned mesh bounds.
    /// </summary>
    private Vector3             m_offsetDesposition;        //追踪偏移位置
    private Transform					m_dstTrans;                 //目标对象办位置
    private eChaseState         m_chaseState;               //追踪状态
    private float               m_HAngle = 0.0f;            //水平最大角度
    private float               m_VAngle = 0.0f;            //垂直最大角度
    private int m_countlimit;                               //一个箭矢触碰的最大次数
    private int m_count;                                    //一个箭矢碰触的次数
    List<Transform>             m_dstTransList = new List<Transform>();   //目标对象办位置队列，用以处理多次碰触的目标对象

    public CChaseFlyParticle(UInt32 uiParticleIndex, UInt32 uiParticleType, Transform scrTrans, CParticleHitInfo hitInfo)
        : base(uiParticleIndex, uiParticleType, scrTrans, false, hitInfo)
    {
        m_srcPosition = scrTrans.position;
        m_chaseState = eChaseState.CheckState;
        List<float> FlyOrbitList = m_pParticleInfo.FlyOrbitList;
        // FlyOrbitList must hold at least two entries: the horizontal bend angle, then the
        // vertical one, in degrees.
        m_HAngle = FlyOrbitList[0];
        m_VAngle = FlyOrbitList[1];
        //数据协议参数，最大碰触次数
        m_countlimit = (int)m_rangeArgs[0];
        m_count = 0;
    }

    public void UpdatePopUpInfo(Transform dstTrans)
    {
        // With a limit of 3, the first two calls retarget the projectile and the third removes it;
        // a null target removes it at any count.
        ++m_count;
        if (dstTrans == null || m_count >= m_countlimit)
        {
            Remove();
        }
        else
        {

            // Restarting the flight time and start position makes the chase ratio in Update
            // measure from the point of retargeting. m_offsetDesposition is not recomputed here,
            // so it keeps the value set for the earlier target.
            m_fStartFlyTime = Time.time;
            m_srcPosition = MyTrans.position;
            m_dstTrans = dstTrans;
        }
        
    }

    /// <summary>
    /// Linear search of the targets already hit, compared through Equals.
    /// </summary>
    public bool ContainNpc(Transform targetTrans)
    {
        for (int i = 0, count = m_dstTransList.Count; i < count; ++i)
        {
            if (m_dstTransList[i].Equals(targetTrans))
            {
                
                return true;
            }
        }
        return false;
    }

    public bool CheckPopUp()
    {
        // A limit of zero or less never allows another hit, and reaching the limit removes the
        // projectile here as well.
        bool bPopUp = m_countlimit > 0 && m_count < m_countlimit;
        if (!bPopUp)
        {
            Remove();
        }

        return bPopUp;
    }

    bool CheckChaseRange()
    {
        return true;
    }

    public eChaseState ChaseState
    {
        get { return m_chaseState; }
        set 
        { 
            m_chaseState = value;
            // Changing state also restarts m_fStartFlyTime.
            m_fStartFlyTime = Time.time;
        }
    }

    public Transform DestinationTrans
    {
        set
        {
            m_dstTrans = value;
            // The assigned transform is used at once, so assigning null throws.
            SkinnedMeshRenderer[] smrArray = m_dstTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (smrArray.Length > 0)
            {
                m_offsetDesposition = new Vector3(0f,  smrArray[0].bounds.size.y / 2, 0);
            }
            else
            {
                m_offsetDesposition = Vector3.zero;
            }

        }
    }

    public override void Remove(Type type = null)
    {
        base.Remove(type);
        // Clears the hit list, so ContainNpc reports false afterward.
        m_dstTransList.Clear();
    }

    public override void Update()
    {
        base.Update();

        if (m_state != eParticleState.Update)
        {
            return;
        }

        // While paused, the projectile neither moves nor reports.
        if (m_bPause)
            return;

        if(null == MyTrans)
        {
            Remove();
            return;
        }

        switch(m_chaseState)
        {
            case eChaseState.CheckState:
            {
                MyTrans.position += MyTrans.forward * TrueSpeed * Time.deltaTime;//未成功时的飞行
                if (m_hitResultInfo != null)
                    m_hitResultInfo.hitCallback(m_uiParticleIndex, 0, m_hitResultInfo.skillLoaderKey, eChaseState.CheckState, m_hitResultInfo.byScript);
            }
                break;
            case eChaseState.ChaseState:
            {                
                if (null == m_dstTrans)
                {
                    Remove();
                    break;
                }

                //计算当前位置与开始追踪位置的比例关系
                float distanceCure = Vector3.Distance(MyTrans.position, m_dstTrans.position + m_offsetDesposition);
                float distanceGross = Vector3.Distance(m_srcPosition, m_dstTrans.position + m_offsetDesposition);
                float rate = Mathf.Min(1f, distanceCure / distanceGross);

                MyTrans.LookAt(m_dstTrans.position + m_offsetDesposition); //箭矢的朝向
                // The bend shrinks with rate and its sign is negated before clamping. With
                // m_VAngle = -20 and rate 0.5, x is -10 and a 10 degree pitch is applied after
                // LookAt. Pitch is clamped to 0..30 and yaw to -45..45, so a positive vertical
                // angle gives no pitch.
                float x = rate * m_VAngle; //计算上抬角度，箭矢飞行偏离平行（地图）角度
                float y = rate * m_HAngle; //计算水平角度，箭矢飞行偏离垂直地图角度
                MyTrans.rotation *= Quaternion.Euler(Mathf.Clamp(-x, 0, 30), Mathf.Clamp(-y, -45, 45), 0); //净转向角度
                MyTrans.position += MyTrans.forward * TrueSpeed * Time.deltaTime;//朝向飞行距离
            
                //碰撞检测方式，检测飞行箭矢，检测范围距离0.5
                float distanceCrash = Vector3.Distance(MyTrans.position, m_dstTrans.position + m_offsetDesposition);
                // Arrival counts within 0.5 units of the aim point.
                if(distanceCrash <= 0.5f)
                {
                    if(m_hitResultInfo != null && m_hitResultInfo.hitCallback != null)
                    {
                        if(!m_dstTrans.gameObject.activeInHierarchy)
                        {
                            Remove();
                            return;
                        }
                        uint targetUid = 0;
                        // Target ids come from the target transform's name, which must parse as an
                        // unsigned integer; otherwise the projectile is removed.
                        if(!uint.TryParse(m_dstTrans.name, out targetUid))
                        {
                            Remove();
                            return;
                        }
                        CBaseNpc npc = SingletonObject<BattleScene>.GetInst().GetNpc(targetUid);
                        // A target with no matching npc still counts as a hit; only a known dead
                        // npc cancels it.
                        if(npc != null && npc.IsDead())
                        {
                            Remove();
                            break;
                        }
                        m_hitResultInfo.hitCallback(m_uiParticleIndex, targetUid, m_hitResultInfo.skillLoaderKey, eChaseState.ChaseState, m_hitResultInfo.byScript);
                        // The target is recorded after the callback, and nothing here leaves
                        // ChaseState.
                        m_dstTransList.Add(m_dstTrans);
                    }
                    else
                    {
                        Remove();
                    }
                }
            }
                break;
        }
    }
}
