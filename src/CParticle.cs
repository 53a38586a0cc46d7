/*
 * Runs timed visual effects and routes their skill hits, with CParticleManager creating, updating
 * and destroying every effect by a numeric index. A Create method checks the table entry and
 * queues a new CParticle; the manager's Update moves queued effects into its dictionary, drops the
 * ones whose removal was requested, then calls Update on each effect that is left. Each CParticle
 * waits out its delay, loads its object through CObject, scales its animations by a computed speed
 * and asks the manager to destroy it once its lifetime ends. CParticleCallback receives hit events
 * from flying effects, applies the skill result for its NPC and decides whether the effect ends,
 * retargets or spawns a follow-up effect. A static switch decides whether particle systems are
 * shown; effects marked special ignore that switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One effect instance, moving from Wait to Create (load requested) to Update (loaded and timed) to
/// WaitToDelete. The state only moves forward, and each step is taken in Update or in the load
/// callback.
/// </summary>
public class CParticle
{
    protected float m_fStartTime;
    protected float m_fLastTime;
    /// <summary>
    /// Seconds to wait before loading, measured in Time.time and divided by m_fSpeed. While paused
    /// it keeps growing, so the pause is added to the wait.
    /// </summary>
    protected float m_delayTime;
    protected float m_fStartPause;
    protected uint m_uiParticleIndex;
    protected CObject m_ParticleObj;
    protected Transform m_myTransform;
    protected bool m_bParticleEnabled;       // if particle  Disable
    protected ParticleContent m_pParticleInfo;
    /// <summary>
    /// Multiplier for animation playback. Timings that are scaled by it (delay, UV interval) are
    /// divided by it, so a faster effect also starts and steps sooner.
    /// </summary>
    protected float m_fSpeed;
    protected Vector3 m_offsetPos;
    protected float m_offsetAngel;
    protected eParticleState m_state;
    private Animation[] m_anis;
    private Animator[] m_animators;
    private bool m_affectedByTimeScale;

    protected bool m_bPause;
    private bool m_bIgonrePause;

    /// <summary>
    /// True when the effect is shown even while the global switch m_bOpen is off.
    /// </summary>
    private bool m_isSpecial = false;

    /// <summary>
    /// One entry per ParticleSystem in the loaded object, holding the simulation space it was
    /// loaded with so SetParticleSimulationSpace can restore it.
    /// </summary>
    protected ParticleStruct[] m_particleStructs;
    protected int m_particleSystemCount;

    /// <summary>
    /// Lifetime clock compared against m_fLastTime. It advances in Update and is reset to zero when
    /// the object finishes loading.
    /// </summary>
    float m_continueTime = 0f;
    /// <summary>
    /// When set, a loaded effect is not removed just because the global switch is off and the
    /// effect is not special.
    /// </summary>
    private bool m_ignoreActive = false;
    public bool IgnoreActive
    {
        get { return m_ignoreActive; }
        set { m_ignoreActive = value; }
    }

    /// <summary>
    /// Reads the table entry for the type. If the entry is missing it returns early and
    /// m_pParticleInfo stays null; AddCreateParticle then refuses the instance and Update does
    /// nothing with it.
    /// </summary>
    public CParticle(uint uiParticleIndex, uint uiParticleType, bool bIgonrePause = false)
    {

        m_destoryCallback = null;

        m_uiParticleIndex = uiParticleIndex;
        ParticleContent pParticleInfo = HolderManager.m_ParticleHolder.GetStaticInfo(uiParticleType);
        if (pParticleInfo == null)
        {
            return;
        }

        m_pParticleInfo = pParticleInfo;
        m_bIgonrePause = bIgonrePause;

        m_offsetPos = m_pParticleInfo.Offset;
        m_offsetAngel = m_pParticleInfo.OffsetAngel;

        float originTime = m_pParticleInfo.OriginTime;
        m_fLastTime = m_pParticleInfo.LastTime;
        m_delayTime = m_pParticleInfo.DelayTime;
        m_affectedByTimeScale = m_pParticleInfo.AffectedByTimeScale;
        // Speed is OriginTime/LastTime only when LastTime is positive and the two times differ or
        // the effect follows the time scale. Example: OriginTime 2 and LastTime 1 give speed 2, so
        // a 2-second animation finishes within the 1-second lifetime. With LastTime 0 or below the
        // speed is 1.
        if ((originTime != m_fLastTime || m_affectedByTimeScale) && m_fLastTime > 0)
            m_fSpeed = originTime / m_fLastTime;
        else
            m_fSpeed = 1.0f;

        // Start of the delay countdown checked in Update. It is set again at load so that later
        // checks count from the load.
        m_fStartTime = Time.time;
        m_continueTime = 0f;
        m_state = eParticleState.Wait;
        m_bParticleEnabled = true;

        //技能命中特效和怪的特效 如果属性设置正确 操作  默认关闭  界面特效  主角特效   默认开启
        m_isSpecial = (pParticleInfo.Sort >= 3 && pParticleInfo.Sort <= 9 || (uiParticleType >= 60030001 && uiParticleType <= 60999999));       
    }

    /// <summary>
    /// Global switch for showing ordinary particle systems, shared by all instances. It is read
    /// when an effect loads and when one is activated, so changing it does not affect effects that
    /// have already loaded.
    /// </summary>
    private static bool m_bOpen = true;
    public static bool BOpen
    {
        get { return m_bOpen; }
    }

    protected DestoryCallback m_destoryCallback;
    public DestoryCallback DestoryHandle
    {
        set { m_destoryCallback = value; }
    }

    public static void SetParticleActive(bool open)
    {
        m_bOpen = open;
    }

    public float Speed
    {
        get { return m_fSpeed; }
        set { m_fSpeed = value; }
    }

    public Transform MyTrans
    {
        get
        {
            return m_myTransform;
        }
    }

    /// <summary>
    /// Setting this also toggles the loaded GameObject. When it is false, SetActive does nothing,
    /// so the effect stays hidden.
    /// </summary>
    public bool ParticleEnabled
    {
        get { return m_bParticleEnabled; }
        set
        {
            m_bParticleEnabled = value;
            if (null != m_myTransform)
            {
                m_myTransform.gameObject.SetActive(value);
            }
        }
    }


    public eParticleType ParticleType
    {
        get { return (eParticleType)m_pParticleInfo.Sort; }
    }

    /// <summary>
    /// Load callback from CObject. It caches the particle systems, applies the global switch,
    /// scales the animations, puts the effect in Update state and leaves the object inactive. If
    /// the table entry or the loaded object is missing, the effect is removed instead.
    /// </summary>
    protected virtual void LoadParticleCompleted(GameObject o, params object[] args)
    {
        if (m_pParticleInfo == null || null == o)
        {
            Remove();
            return;
        }

        m_myTransform = o.transform;
        m_myTransform.localScale = m_pParticleInfo.Scale;
        ParticleSystem[] systems = o.GetComponentsInChildren<ParticleSystem>(true);
        m_particleSystemCount = systems.Length;
        if (m_particleSystemCount > 0)
        {
            m_particleStructs = new ParticleStruct[m_particleSystemCount];
            for (int i = 0; i < m_particleSystemCount; i++)
            {
                m_particleStructs[i].particleSystem = systems[i];
                m_particleStructs[i].simulationSpace = systems[i].simulationSpace;
                //特殊的粒子特效受开关控制    1.技能表中配置  2.主角出生特效  3.怪物登场特效
                if (m_isSpecial || m_bOpen)
                {
                    systems[i].GetComponent<Renderer>().enabled = true;                    
                }
                //否则直接关闭
                else
                {
                    systems[i].Stop();
                    systems[i].gameObject.SetActive(false);
                    systems[i].GetComponent<Renderer>().enabled = false;
                }
                
            }            
        }

        Transform[] tfs = o.GetComponentsInChildren<Transform>(true);
        for (int idx = 0, size = tfs.Length; idx < size; ++idx)
        {
            // Every descendant, including inactive ones, is put on layer 9, the same layer given
            // to the CObject in Update.
            tfs[idx].gameObject.layer = 9;
        }

        #region 动画速度相关
        m_anis = o.GetComponentsInChildren<Animation>(true);
        foreach (var ani in m_anis)
        {
            ani.enabled = true;
            foreach (AnimationState i in ani)
            {
                i.speed = m_fSpeed;
            }
        }

        m_animators = o.GetComponentsInChildren<Animator>(true);
        foreach (var animator in m_animators)
        {
            animator.enabled = true;
            animator.speed = m_fSpeed;
        }

        // Timing components are divided by the speed only for objects without FormMemory set.
        // Example: speed 2 turns a UV changeInterval of 0.1 into 0.05 and a start of 0.4 into 0.2.
        if (!m_ParticleObj.FormMemory)
        {
            TextureUVAnimation[] uvs = o.GetComponentsInChildren<TextureUVAnimation>(true);
            foreach (TextureUVAnimation uv in uvs)
            {
                float oldValue = uv.changeInterval;
                float oldStart = uv.mStartTime;
                uv.changeInterval = oldValue / m_fSpeed;
                uv.mStartTime = oldStart / m_fSpeed;
            }
            AnimationDelay[] ads = o.GetComponentsInChildren<AnimationDelay>(true);
            foreach (AnimationDelay ad in ads)
            {
                float oldValue = ad.DelayTime;
                ad.DelayTime = oldValue / m_fSpeed;

            }
        }       

        #endregion

        // The lifetime check in Update only runs in this state, so time spent loading does not
        // count toward LastTime.
        m_state = eParticleState.Update;
        m_fStartTime = Time.time;
        m_continueTime = 0f;

        // An ordinary effect that loads while the switch is off is dropped unless IgnoreActive was
        // set.
        if (!m_ignoreActive && !m_isSpecial && !m_bOpen)
        {
            Remove();
            return;
        }

        SetActive(o, false);
    }

    public GameObject GetGameObj()
    {
        return m_ParticleObj.GetObj();
    }

    public uint GetParticleIndex()
    {
        return m_uiParticleIndex;
    }

    public ParticleContent GetParticleInfo()
    {
        return m_pParticleInfo;
    }

    /// <summary>
    /// Hides and destroys the loaded object with the given destroy type. It does nothing if no load
    /// was requested. The manager calls this when it takes the effect out of its dictionary.
    /// </summary>
    public virtual void Release(eObjectDestroyType type)
    {
        if (m_ParticleObj != null)
        {
            SetActive(GetGameObj(), false);
            m_ParticleObj.DestroyGameObject(type);
            m_ParticleObj = null;
        }
    }

    public eParticleState State
    {
        get { return m_state; }
    }

    /// <summary>
    /// Freezes or resumes the Animator, Animation and ReadArrayTexture components and the particle
    /// systems under the loaded object. The lookups leave out inactive children. Effects created
    /// with the ignore-pause flag skip all of this. m_bPause also stops Update's timers.
    /// </summary>
    public void Pause(bool pause)
    {
        if (m_bIgonrePause)
        {
            return;
        }

        m_bPause = pause;
        if (MyTrans != null)
        {
            Animator[] ators = MyTrans.GetComponentsInChildren<Animator>();
            for (int idx = 0, size = ators.Length; idx < size; ++idx)
            {
                ators[idx].enabled = !pause;
            }

            Animation[] anis = MyTrans.GetComponentsInChildren<Animation>();
            for (int idx = 0, size = anis.Length; idx < size; ++idx)
            {
                anis[idx].enabled = !pause;
            }

            ReadArrayTexture[] ras = MyTrans.GetComponentsInChildren<ReadArrayTexture>();
            for (int idx = 0, size = ras.Length; idx < size; ++idx)
            {
                ras[idx].enabled = !pause;
            }

            if (pause)
            {
                ParticleSystem[] pss = MyTrans.GetComponentsInChildren<ParticleSystem>();
                for (int idx = 0, size = pss.Length; idx < size; ++idx)
                {
                    pss[idx].Pause(true);
                }
            }
            else
            {
                ParticleSystem[] pss = MyTrans.GetComponentsInChildren<ParticleSystem>();
                for (int idx = 0, size = pss.Length; idx < size; ++idx)
                {
                    pss[idx].Play(true);
                }
            }
        }
    }
    /// <summary>
    /// Called once per frame by the manager. It advances the lifetime clock, keeps animation speeds
    /// matched to the time scale, starts the load when the delay has passed and requests removal
    /// when the lifetime is over.
    /// </summary>
    public virtual void Update()
    {
        if (m_bPause)
        {
            // Pushing the delay back by each paused frame means the load happens the same amount
            // of unpaused time after creation.
            m_delayTime += Time.deltaTime;
            return;
        }

        if (m_pParticleInfo == null)
            return;

        if (m_affectedByTimeScale)
        {
            // For effects that follow the time scale, frame time is divided by Common.TimeScale.
            // Example: deltaTime 0.02 with TimeScale 2 adds 0.01. Other effects count
            // TimerEx.DeltaTime.
            m_continueTime += Time.deltaTime / Common.TimeScale;
        }

        else
        {
            m_continueTime += (float)TimerEx.DeltaTime;
        }

        // BindCameraRed effects keep the speeds set at load and are not rescaled each frame.
        bool bIsRed = (m_pParticleInfo.Sort == (int)eParticleType.BindCameraRed);
        if (m_anis != null && m_animators != null && !bIsRed)
        {
            if (m_affectedByTimeScale)
            {
                for (int idx = 0, size = m_anis.Length; idx < size; ++idx)
                {
                    // A destroyed Animation component ends the effect at once, and the rest of
                    // this frame's work is skipped.
                    if (m_anis[idx] == null)
                    {
                        Remove(typeof(Animation));
                        return;
                    }

                    foreach (AnimationState i in m_anis[idx])
                    {
                        i.speed = m_fSpeed / Common.TimeScale;
                    }
                }

                for (int i = 0, size = m_animators.Length; i < size; ++i)
                {
                    if (m_animators[i] == null)
                    {
                        Remove(typeof(Animator));
                        return;
                    }

                    m_animators[i].speed = m_fSpeed / Common.TimeScale;
                }
            }
     
            else
            {
                for (int idx = 0, size = m_anis.Length; idx < size; ++idx)
                {
                    if (m_anis[idx] == null)
                    {
                        Remove(typeof(Animation));
                        return;
                    }

                    foreach (AnimationState i in m_anis[idx])
                    {
                        i.speed = m_fSpeed * Common.CopyTimeScale;
                    }
                }

                for (int i = 0, size = m_animators.Length; i < size; ++i)
                {
                    if (m_animators[i] == null)
                    {
                        Remove(typeof(Animator));
                        return;
                    }

                    m_animators[i].speed = m_fSpeed * Common.CopyTimeScale;
                }
            }
        }

        // The delay is divided by the speed. Example: delay 1 at speed 2 loads 0.5 s after
        // m_fStartTime. Moving to Create stops a second load request while the first one is
        // pending.
        float dwPauseDelta = m_delayTime / m_fSpeed;
        if (Time.time - m_fStartTime > dwPauseDelta
            && m_state == eParticleState.Wait)
        {
            m_state = eParticleState.Create;
            m_ParticleObj = new CObject(m_pParticleInfo.Path);
            m_ParticleObj.Layer = 9;
            m_ParticleObj.IsShow = false;
            m_ParticleObj.CallBack = LoadParticleCompleted;
            m_ParticleObj.ObjectType = eObjectType.Particle;
            // The object is requested hidden with LoadParticleCompleted as its callback. The load
            // is asynchronous as far as this class is concerned, so the state stays Create until
            // the callback runs.
            m_ParticleObj.IsMemoryFactory = true;
            m_ParticleObj.LoadObject();
        }

        // A negative LastTime means no timed end; such effects last until Remove is called
        // elsewhere.
        if (m_fLastTime >= 0
            && m_state == eParticleState.Update
            && m_continueTime > m_fLastTime)
        {
            Remove();
        }
    }

    /// <summary>
    /// With restore true, each system goes back to its loaded simulation space. Otherwise each is
    /// forced to Local and cleared of live particles. It does nothing for effects without systems,
    /// or for ordinary effects while the switch is off, since their systems were stopped at load.
    /// </summary>
    protected void SetParticleSimulationSpace(bool restore)
    {
        if (m_particleSystemCount <= 0)
            return;

        //特殊粒子不受开关控制
        if (!m_isSpecial && !m_bOpen)
        {
            return;
        }

        if (restore)
        {
            for (int i = 0; i < m_particleSystemCount; i++)
            {
                if (m_particleStructs[i].particleSystem.simulationSpace != m_particleStructs[i].simulationSpace)
                    m_particleStructs[i].particleSystem.simulationSpace = m_particleStructs[i].simulationSpace;
            }
        }
        else
        {
            for (int i = 0; i < m_particleSystemCount; i++)
            {
                if (m_particleStructs[i].particleSystem.simulationSpace != ParticleSystemSimulationSpace.Local)
                    m_particleStructs[i].particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local;
                m_particleStructs[i].particleSystem.Clear();
            }
        }
    }

    /// <summary>
    /// Shows or hides the loaded object. It does nothing for a null object or while ParticleEnabled
    /// is false. Showing re-activates every descendant, leaving out those with a ParticleSystem
    /// when the effect is ordinary and the switch is off, then restarts the AnimationDelay timers.
    /// </summary>
    protected void SetActive(GameObject o, bool active = true)
    {
        if (null == o || !ParticleEnabled)
        {
            return;
        }
        o.SetActive(active);
        if (active)
        {
            Transform[] arrChild = o.GetComponentsInChildren<Transform>(true);

            if (arrChild == null)
            {
                return;
            }

            for (int i = arrChild.Length, index = 0; index < i; ++index)
            {
                //特殊粒子不受开关控制
                if (m_isSpecial || m_bOpen)
                {
                    arrChild[index].gameObject.SetActive(true);
                }
                else if (arrChild[index].GetComponent<ParticleSystem>() == null)
                {
                    arrChild[index].gameObject.SetActive(true);
                }
            }
            ResetAnimationDelay(o, active);
        }
    }

    /// <summary>
    /// All delay timers are reset before any object is toggled, so each component starts its count
    /// from the same point.
    /// </summary>
    private void ResetAnimationDelay(GameObject o, bool active)
    {
        AnimationDelay[] ads = o.GetComponentsInChildren<AnimationDelay>();
        if (ads == null)
            return;
        if (ads.Length == 0)
            return;

        int nCount = ads.Length;

        for (int i = 0; i < nCount; ++i)
        {
            ads[i].ResetTime();
        }

        for (int i = 0; i < nCount; ++i)
        {
            ads[i].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Queues the index for destruction in the manager's next Update, fires the destroy callback,
    /// hides the object and marks the effect WaitToDelete. Clearing the animation arrays stops
    /// Update's speed loop from touching components that will soon be destroyed.
    /// </summary>
    public virtual void Remove(Type type = null)
    {
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);

        if (m_destoryCallback != null)
            m_destoryCallback(m_uiParticleIndex);

        if (m_ParticleObj != null)
        {
            GameObject o = m_ParticleObj.GetObj();
            if (o != null)
                o.SetActive(false);
        }

        m_state = eParticleState.WaitToDelete;
        m_animators = null;
        m_anis = null;
    }
}

/// <summary>
/// Hit handler for skill effects fired by one NPC (m_pNpc), which must be set before a hit arrives
/// because its battle scene is read directly.
/// </summary>
public class CParticleCallback
{
    public CBaseNpc m_pNpc;

    public CParticleCallback()
    {

    }

    public CBaseNpc BaseNpc
    {
        get { return m_pNpc; }
        set { m_pNpc = value; }
    }

    /// <summary>
    /// Looks up the effect, its table entry and the skill, and returns quietly if any is missing. A
    /// targetIndex of 0 means no target. CheckState events only run the chase search; other events
    /// are handled according to the skill's range type.
    /// </summary>
    public void ParticleCallbak(uint particleIndex, uint targetIndex, uint uiSkillLoaderKey, eChaseState chaseState, bool byScript)
    {
        CParticle pParticle = SingletonObject<CParticleManager>.GetInst().GetParticle(particleIndex);
        if (pParticle == null)
            return;

        ParticleContent particleInfo = pParticle.GetParticleInfo();
        if (particleInfo == null)
            return;

        SkillContent pSkillLoader = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillLoaderKey);
        if (pSkillLoader == null)
            return;

        BattleScene pBattleScene = m_pNpc.CurrBattleScene;
        CBaseNpc pTarget = null;
        if (targetIndex != 0)
            pTarget = pBattleScene.GetNpc(targetIndex);

        //追踪粒子的检测函数
        if (chaseState == eChaseState.CheckState)
        {
            ChaseChecking(pParticle, pSkillLoader, pBattleScene);
            return;
        }

        eParticleType pPatcData = (eParticleType)particleInfo.Sort;
        eSkillRange eSkillRange = (eSkillRange)pSkillLoader.SkillRange;

        //单目标粒子命中
        if (eSkillRange == eSkillRange.FlyParticleSingle)
        {
            // A single-target hit without a live target just ends the effect.
            if (pTarget == null)
            {
                pParticle.Remove();
                return;
            }

            m_pNpc.HitResult(pSkillLoader, pTarget, false, false, true);

            //跳动追踪粒子 
            if (pPatcData == eParticleType.Chase_PopUp || pPatcData == eParticleType.Chase_PopUp_NoRepeat)
            {
                PopUpChecking(pTarget, pParticle, pSkillLoader, pBattleScene);
            }
            else if (pPatcData == eParticleType.NonChase_Archery)
            {
                //如果射箭粒子射中的敌对单位就删除粒子
                if (m_pNpc.NpcGroup != pTarget.NpcGroup)
                    pParticle.Remove();
            }
            else if (pPatcData == eParticleType.LineParticle)
            {
                LineChecking(pTarget, pParticle, pSkillLoader, pBattleScene, byScript);
            }
            else if (pPatcData != eParticleType.NonChase_Penetration)
            {
                pParticle.Remove();
            }
        }
        //区域粒子命中
        else if (eSkillRange == eSkillRange.FlyParticleAoe ||
            eSkillRange == eSkillRange.RandomPoint)
        {
            // Explosion effects always detonate. Others detonate only if the target passes
            // AffectResult. If neither holds, the effect stays alive. A detonation spawns the
            // entry's explosion effect at the current position, applies the skill there and
            // removes the flying effect.
            if (pPatcData == eParticleType.NonChase_Explosion ||
                    CBaseNpc.AffectResult((eAffectType)pSkillLoader.AffectType, (eAffectEffect)pSkillLoader.AffectEffect,
                    m_pNpc, pTarget, eEffectRangeType.HurtType, (eSkillAtkType)pSkillLoader.SkillAtkType, pSkillLoader.LockList))
            {            
                //#通用方案 命中时一定会生成爆炸粒子
                SingletonObject<CParticleManager>.GetInst().CreateGroundEffect((uint)particleInfo.ExlposionID, pParticle.MyTrans.position, Vector3.zero, false);

                m_pNpc.HitResultWithoutTarget(pSkillLoader, new UseSkillInfo(pParticle.MyTrans.position, Vector3.zero), null, false, true);

                pParticle.Remove();
            }
        }
    }

    /// <summary>
    /// Picks the first NPC, in dictionary order, that the skill can affect, is within ChaseRadius
    /// on the ground plane and lies within FlyArgs[2] degrees of the effect's flattened forward.
    /// Example: forward (0,0,1) and an NPC offset (1,0,1) give 45°, so it qualifies when FlyArgs[2]
    /// is at least 45 and the radius is at least about 1.41. With fewer than three FlyArgs it never
    /// chases.
    /// </summary>
    private void ChaseChecking(CParticle particle, SkillContent pSkillLoader, BattleScene pBattleScene)
    {
        CChaseFlyParticle chaseParticle = particle as CChaseFlyParticle;
        ParticleContent particleInfo = particle.GetParticleInfo();
        float fRadius = particleInfo.ChaseRadius;
        List<float> pArg = particleInfo.FlyArgs;

        Dictionary<uint, CBaseNpc> dicNpc = pBattleScene.GetNpcDict();
        foreach (CBaseNpc pNpc in dicNpc.Values)
        {
            //可以命中的单位
            if (CBaseNpc.AffectResult((eAffectType)pSkillLoader.AffectType, (eAffectEffect)pSkillLoader.AffectEffect
                , m_pNpc, pNpc, eEffectRangeType.HurtType, (eSkillAtkType)pSkillLoader.SkillAtkType, pSkillLoader.LockList))
            {
                //单位在判定范围内
                float fDistance = Common.Get2DVecter3Length(particle.MyTrans.position, pNpc.GetPosition());
                Vector3 forward = new Vector3(particle.MyTrans.forward.x, 0, particle.MyTrans.forward.z);

                Vector3 toNpc = pNpc.GetPosition() - particle.MyTrans.position;
                toNpc = new Vector3(toNpc.x, 0, toNpc.z);

                float angle = Vector3.Angle(forward, toNpc);

                //找到第一个符合条件的敌人 转向他
                if (fDistance <= fRadius && pArg.Count > 2 && angle <= pArg[2])
                {
                    chaseParticle.ChaseState = eChaseState.ChaseState;
                    chaseParticle.DestinationTrans = pNpc.GetTransform();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// When CheckPopUp allows another bounce, it picks the first affected NPC within FlyArgs[1] of
    /// the current target. Chase_PopUp skips only the current target, while the NoRepeat type skips
    /// any NPC already visited. If none fits, UpdatePopUpInfo receives null.
    /// </summary>
    private void PopUpChecking(CBaseNpc pTarget, CParticle particle, SkillContent pSkillLoader, BattleScene pBattleScene)
    {
        CChaseFlyParticle chaseParticle = particle as CChaseFlyParticle;
        ParticleContent particleInfo = particle.GetParticleInfo();
        if (chaseParticle.CheckPopUp())
        {
            Dictionary<uint, CBaseNpc> dicNpc = pBattleScene.GetNpcDict();
            Transform finalTarget = null;

            List<float> pArg = particleInfo.FlyArgs;
            foreach (CBaseNpc npc in dicNpc.Values)
            {
                if (npc == null)
                    continue;

                if (null == npc.GetTransform())
                    continue;

                if (CBaseNpc.AffectResult((eAffectType)pSkillLoader.AffectType, (eAffectEffect)pSkillLoader.AffectEffect,
                    m_pNpc, npc, eEffectRangeType.HurtType, (eSkillAtkType)pSkillLoader.SkillAtkType, pSkillLoader.LockList))
                {

                    bool isExistsPopUp = false;
                    if (particleInfo.Sort == (int)eParticleType.Chase_PopUp)
                    {
                        isExistsPopUp = npc == pTarget;
                    }
                    else if (particleInfo.Sort == (int)eParticleType.Chase_PopUp_NoRepeat)
                    {
                        isExistsPopUp = chaseParticle.ContainNpc(npc.GetTransform());
                    }

                    if (isExistsPopUp)
                        continue;

                    float fDistance = Common.GetHorizontalDis(pTarget.GetPosition(), npc.GetTransform().position);
                    if (fDistance <= pArg[1])
                    {
                        finalTarget = npc.GetTransform();
                        break;
                    }
                }
            }

            chaseParticle.UpdatePopUpInfo(finalTarget);
        }
    }

    /// <summary>
    /// When CheckLineCount allows another link, it picks the nearest living, affected NPC not yet
    /// hit, within FlyArgs[1] of the current target. Because the comparison is &lt;=, the later one
    /// wins a tie. It then spawns a new line effect from this effect's target to that NPC with the
    /// link count raised by one, and the same callback. A delayed callback is scheduled in every
    /// case.
    /// </summary>
    private void LineChecking(CBaseNpc pTarget, CParticle particle, SkillContent pSkillLoader, BattleScene pBattleScene, bool byScript)
    {
        CLineParticle chaseParticle = particle as CLineParticle;
        ParticleContent particleInfo = particle.GetParticleInfo();

        if(chaseParticle.CheckLineCount())
        {
            Dictionary<uint, CBaseNpc> dicNpc = pBattleScene.GetNpcDict();
            Transform finalTarget = null;

            List<float> pArg = particleInfo.FlyArgs;
            float ftempDistance = pArg[1];
            foreach (CBaseNpc npc in dicNpc.Values)
            {
                if (npc == null)
                    continue;

                //不计算已经中弹的Npc
                if (chaseParticle.Contain(npc.GetTransform()))
                {
                    continue;
                }

                if (npc.IsDead())
                    continue;

                if (CBaseNpc.AffectResult((eAffectType)pSkillLoader.AffectType, (eAffectEffect)pSkillLoader.AffectEffect,
                                          m_pNpc, npc, eEffectRangeType.HurtType, (eSkillAtkType)pSkillLoader.SkillAtkType, pSkillLoader.LockList))
                {
                    float fDistance = Common.GetHorizontalDis(pTarget.GetPosition(), npc.GetTransform().position);
                    if (fDistance <= ftempDistance)
                    {
                        finalTarget = npc.GetTransform();
                        ftempDistance = fDistance;
                    }
                }
            }

            if (null != finalTarget)
            {
                CParticleHitInfo hitInfo = new CParticleHitInfo((uint)pSkillLoader.Key, ParticleCallbak, byScript);
                stLineInfo lineInfo = chaseParticle.LineInfo;
                lineInfo.count++;
                SingletonObject<CParticleManager>.GetInst().CreateLineParticle((uint)particleInfo.Key, chaseParticle.TargetTrans, finalTarget, lineInfo, hitInfo);
            }
        }

        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.3f, DelayLineParticleRemove, chaseParticle);
    }

    private void DelayLineParticleRemove(params object[] args)
    {
        CLineParticle pParticle = args[0] as CLineParticle;
        if (pParticle.GetParticleInfo().LastTime != -1)
        {
        }
    }
}

public class CParticleManager : SingletonObject<CParticleManager>
{
    public CParticleManager()
    {
    }

    /// <summary>
    /// Last index handed out. GetEmptyIndex pre-increments it, so the first index is 1 and 0 can
    /// serve as the failure result of the Create methods.
    /// </summary>
    private uint m_nIndex = 0;

    private Dictionary<uint, CParticle> m_ParticleDict = new Dictionary<uint, CParticle>();

    /// <summary>
    /// Effects created since the last Update. Keeping them out of the dictionary until then means
    /// creating an effect during the update loop does not change the dictionary being enumerated.
    /// </summary>
    private List<CParticle> m_CreateList = new List<CParticle>();

    /// <summary>
    /// Indexes to release at the next Update. Remove only adds to this list, so effects can end
    /// themselves during the dictionary loop.
    /// </summary>
    private List<uint> m_DestroyList = new List<uint>();

    public uint GetEmptyIndex()
    {
        ++m_nIndex;
        return m_nIndex;
    }

    /// <summary>
    /// Silently ignores an index that is already present, unlike the overload below, which logs it.
    /// </summary>
    private void AddParticle(CParticle pParticle)
    {
        uint index = pParticle.GetParticleIndex();
        if (m_ParticleDict.ContainsKey(index) == false)
        {
            m_ParticleDict.Add(index, pParticle);
        }
    }

    private void AddParticle(uint index, CParticle pParticle)
    {
        if (m_ParticleDict.ContainsKey(index) == false)
        {
            m_ParticleDict.Add(index, pParticle);
        }
        else
        {
            MyLog.LogError("CParticleManager AddParticle(uint index, CParticle pParticle) has same index : " + index + "\t typeof : " + pParticle.GetType());
        }
    }

    /// <summary>
    /// Releases the object back through the Memory destroy path, then drops the entry. Unknown
    /// indexes are ignored.
    /// </summary>
    private void RemoveParticle(uint uiParticleIndex)
    {
        if (m_ParticleDict.ContainsKey(uiParticleIndex))
        {
            m_ParticleDict[uiParticleIndex].Release(eObjectDestroyType.Memory);
            m_ParticleDict.Remove(uiParticleIndex);
        }
    }

    /// <summary>
    /// Also searches the pending list, so a hit or lookup right after creation finds an effect that
    /// has not reached the dictionary yet. Returns null if the index is in neither place.
    /// </summary>
    public CParticle GetParticle(uint uiParticleIndex)
    {
        if (m_ParticleDict.ContainsKey(uiParticleIndex))
        {
            return m_ParticleDict[uiParticleIndex];
        }

        int size = m_CreateList.Count;
        for (int i = 0; i < size; i++)
        {
            CParticle particle = m_CreateList[i];
            if (particle.GetParticleIndex() == uiParticleIndex)
            {
                return particle;
            }
        }
        return null;
    }

    /// <summary>
    /// Effects whose table entry was missing are never queued. A Create call that built one still
    /// returns its index, which then resolves to nothing.
    /// </summary>
    public void AddCreateParticle(CParticle particle)
    {
        if (particle.GetParticleInfo() == null)
        {
            return;
        }

        m_CreateList.Add(particle);
    }

    /// <summary>
    /// Duplicate requests are collapsed so each index is released only once per Update.
    /// </summary>
    public void AddDestroyParticle(uint uiParticleIndex)
    {
        if (m_DestroyList.Contains(uiParticleIndex) == false)
        {
            m_DestroyList.Add(uiParticleIndex);
        }
    }

    //摧毁相同位置的绑定特效 由player释放技能回来后 更改动画属性会使部分技能特效方向错误 用该方法
    public void DestroySameBindEffect(CParticle self, uint uiParticleID, GameObject parent)
    {
        // Queues every other loaded (state Update or later) effect with the same key and the same
        // parent object. Each match is cast to CBindParticle, so effects with this key are
        // expected to be bound ones.
        foreach (var d in m_ParticleDict)
        {
            if (d.Value == self)
                continue;

            ParticleContent ptc = d.Value.GetParticleInfo();
            if (ptc == null)
                continue;

            if (ptc.Key != uiParticleID)
                continue;

            if (d.Value.State < eParticleState.Update)
                continue;

            CBindParticle pBP = (CBindParticle)d.Value;
            if(pBP.Parent != parent)
                continue;

            AddDestroyParticle(d.Key);
        }
    }

    //怪物死亡摧毁粒子
    public void DestoryEffectOnNpcDead(GameObject npcObject)
    {
        // Queues every bound effect whose Parent equals the given object. Effects of other kinds
        // are skipped.
        foreach (var item in m_ParticleDict)
        {
            CParticle particle = item.Value;
            if( particle is CBindParticle && ((CBindParticle)particle).Parent.Equals(npcObject))
            {
                AddDestroyParticle(item.Key);
            }
        }
    }

    /// <summary>
    /// True when the key has a table entry. Each Create method uses this check and returns 0 when
    /// it fails.
    /// </summary>
    public bool IsAvailableEffect(uint uiParticleType)
    {
        ParticleContent pParticleInfo = HolderManager.m_ParticleHolder.GetStaticInfo(uiParticleType);
        if (pParticleInfo == null)
        {
            return false;
        }

        return true;
    }

    public uint CreateCameraEffect(uint uiParticleType)
    {
        if (!IsAvailableEffect(uiParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CCameraParticle pParticle = new CCameraParticle(uiEmpty, uiParticleType);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// With ignoreActive the key is not checked first. A missing entry then leaves the effect
    /// unqueued while its index is still returned.
    /// </summary>
    public uint CreateBindEffect(uint dwParticleType, GameObject pParent, bool bPushCongener = false, bool bIgnorePause = false,
        CBindParticle.OnEffectLoadComplete callback = null, bool ignoreActive = false)
    {
        if (!ignoreActive && !IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CBindParticle pParticle = new CBindParticle(uiEmpty, dwParticleType, pParent, bPushCongener, bIgnorePause, callback);
        pParticle.IgnoreActive = ignoreActive;
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    public uint CreateGroundEffect(uint dwParticleType, Vector3 position, Vector3 toward, bool bIgnorePause = false)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CGroundParticle pParticle = new CGroundParticle(uiEmpty, dwParticleType, position, toward, bIgnorePause);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// 创建地面粒子
    /// </summary>
    public uint CreateGroundEffect(uint dwParticleType, Transform srcTrans, bool bIgnorePause = false)
    {
        if (!IsAvailableEffect(dwParticleType))
            return 0;

        uint uiEmpty = GetEmptyIndex();
        CGroundParticle pParticle = new CGroundParticle(uiEmpty, dwParticleType, srcTrans, bIgnorePause);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// 创建无目标粒子
    /// </summary>
    /// <param name="dwParticleType">粒子Key</param>
    /// <param name="scrTrans">发射源位置</param>
    /// <param name="dstPosition">目测点位置</param>
    /// <param name="hitInfo">击中回调 如果为空不允许【爆炸粒子除外】</param>
    public uint CreateNonChaselParticle(uint dwParticleType, Transform scrTrans, Vector3 dstPosition, CParticleHitInfo hitInfo = null)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CNonChaseFlyParticle pParticle = new CNonChaseFlyParticle(uiEmpty, dwParticleType, scrTrans, dstPosition, hitInfo);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// 创建无目标粒子
    /// </summary>
    /// <param name="dwParticleType">粒子Key</param>
    /// <param name="scrTrans">发射源位置</param>
    /// <param name="dstPosition">目测点位置</param>
    /// <param name="hitInfo">击中回调 如果为空不允许【爆炸粒子除外】</param>
    public uint CreateNonChaseExplosionParticle(uint dwParticleType, Transform scrTrans, Vector3 dstPosition, CParticleHitInfo hitInfo = null)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CNonChaseExplosionParticle pParticle = new CNonChaseExplosionParticle(uiEmpty, dwParticleType, scrTrans, dstPosition, hitInfo);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// 创建有目标粒子
    /// </summary>
    /// <param name="dwParticleType">粒子Key</param>
    /// <param name="scrTrans">发射源位置</param>
    /// <param name="hitInfo">击中回调</param>
    /// <returns>返回粒子实例ID</returns>
    public uint CreateChaseParticle(uint dwParticleType, Transform scrTrans, CParticleHitInfo hitInfo = null)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CChaseFlyParticle pParticle = new CChaseFlyParticle(uiEmpty, dwParticleType, scrTrans, hitInfo);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    public uint CreateLineParticle(uint uiParticleType, Transform srcTrans, Transform targetTrans, stLineInfo lineInfo, CParticleHitInfo hitInfo = null, bool bIgnorePause = false)
    {
        if (!IsAvailableEffect(uiParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();

        CLineParticle pParticle = new CLineParticle(uiEmpty, uiParticleType, srcTrans, targetTrans, lineInfo, hitInfo, bIgnorePause);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// Unlike the other Create methods, this one and the colour variant add to the dictionary
    /// straight away, skipping the pending list.
    /// </summary>
    public uint CreateChangeMaterial(uint dwParticleType, CBaseNpc pNpc)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CChangeMaterialParticle pParticle = new CChangeMaterialParticle(uiEmpty, dwParticleType, pNpc);
        AddParticle(uiEmpty, pParticle);
        return uiEmpty;
    }

    public uint CreateChangeColorMaterial(uint dwParticleType, CBaseNpc pNpc)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CChangeColorParticle pParticle = new CChangeColorParticle(uiEmpty, dwParticleType, pNpc);
        AddParticle(uiEmpty, pParticle);
        return uiEmpty;
    }

    public uint CreateHookEffect(uint dwParticleType, GameObject pParent, LoadHookComplete callback = null)
    {
        if (!IsAvailableEffect(dwParticleType))
        {
            return 0;
        }

        uint uiEmpty = GetEmptyIndex();
        CHookParticle pParticle = new CHookParticle(uiEmpty, dwParticleType, pParent, callback);
        AddCreateParticle(pParticle);
        return uiEmpty;
    }

    /// <summary>
    /// Destroys every dictionary effect with UnloadAll and empties the dictionary. Pending create
    /// and destroy lists are left as they are.
    /// </summary>
    public void Release()
    {
        foreach (KeyValuePair<uint, CParticle> i in m_ParticleDict)
        {
            i.Value.Release(eObjectDestroyType.UnloadAll);
        }
        m_ParticleDict.Clear();
    }

    /// <summary>
    /// Reaches only effects already in the dictionary; ones still in the pending list are not
    /// paused.
    /// </summary>
    public void Pause(bool bPause)
    {
        foreach (KeyValuePair<uint, CParticle> i in m_ParticleDict)
        {
            i.Value.Pause(bPause);
        }
    }

    /// <summary>
    /// Order matters: pending effects join first, requested removals run next, and only the
    /// remaining effects are updated. An effect queued for removal during this frame's loop is
    /// released at the start of the next frame.
    /// </summary>
    public void Update()
    {
        int size = m_CreateList.Count;
        if (size > 0)
        {
            for (int i = 0; i < size; ++i)
            {
                AddParticle(m_CreateList[i]);
            }
            m_CreateList.Clear();
        }

        size = m_DestroyList.Count;
        if (size > 0)
        {
            for (int i = 0; i < size; ++i)
            {
                RemoveParticle(m_DestroyList[i]);
            }
            m_DestroyList.Clear();
        }

        if (m_ParticleDict.Count > 0)
        {
            foreach (KeyValuePair<uint, CParticle> i in m_ParticleDict)
            {
                i.Value.Update();
            }
        }
    }

    /// <summary>
    /// Enables or disables the renderers of every particle system under the object, inactive
    /// children included. The systems themselves keep playing or stay stopped.
    /// </summary>
    public void ActiveParticleSystem(GameObject obj, bool active)
    {
        if (obj == null)
            return;
        ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>(true);

        if (pss == null)
        {
            return;
        }
        for (int i = pss.Length, index = 0; index < i; ++index)
        {
            pss[index].GetComponent<Renderer>().enabled = active;
        }
    }
}
