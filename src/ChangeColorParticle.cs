/*
 * Two timed material effects on a monster. CChangeColorParticle swaps the npc to an additive
 * colour shader and raises its _Percent property from 0 to 1 over OriginTime. When the npc dies,
 * it waits three seconds, restores the material and queues its own destruction.
 * CChangeMaterialParticle swaps in a material loaded from the particle path at _Percent 1. After
 * StartPlay and the configured delay, it lowers _Percent to 0 over OriginTime and then restores
 * the material the same way. Both run the ramp only in the Update state, and on any missing piece
 * they queue destruction through SetLeave.
 */
using System;
using UnityEngine;


public class CChangeColorParticle : CParticle
{
    private CBaseNpc m_pNpc;
    private Material m_material;
    //回复的动画时间
    private float m_animationTime = 0.0f;
    private float m_speed = 0.0f;
    private float m_curFloat = 0.0f;

    public CChangeColorParticle(UInt32 uiParticleIndex, UInt32 uiParticleType, CBaseNpc pNpc)
        : base(uiParticleIndex, uiParticleType, false)
    {
        m_pNpc = pNpc;
        // Runs after the base constructor, so it uses m_pParticleInfo as the base left it.
        CreateMaterial();
    }

    public override void Update()
    {
        if(m_pParticleInfo == null || m_pNpc == null)
        {
            SetLeave();
            return;
        }
        // The WaitToDelete check keeps the three-second end callback from being scheduled more
        // than once after death.
        if (m_state != eParticleState.WaitToDelete && m_pNpc.IsDead())
        {
            m_state = eParticleState.WaitToDelete;
            SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(3.0f, EffectEnd, null);
        }

        if (m_state == eParticleState.Update)
        {
            if(m_material == null)
            {
                SetLeave();
                return;
            }
            // OriginTime 0.5 gives m_speed 2, so after 0.25 s _Percent is 0.5; Clamp01 then holds
            // it at 1.
            m_curFloat = m_curFloat + Time.deltaTime*m_speed;
            m_curFloat = Mathf.Clamp01(m_curFloat);            
            if (m_material.HasProperty("_Percent"))
            {
                m_material.SetFloat("_Percent", m_curFloat);
            }
        }
    }

    void CreateMaterial()
    {
        Shader shader = DynamicShader.GetShader("MyMobile/Monster/AddColor");
        if(shader == null)
            return;
        // The npc is cast to Monster, so any other CBaseNpc throws here.
        m_material = ((Monster)m_pNpc).ChangeToShader(shader);
        if(m_material != null && m_material.HasProperty("_Percent"))
        {
            m_curFloat = 0;
            m_material.SetFloat("_Percent", m_curFloat);
            // Red tint: 208, 43, 43 out of 255.
            m_material.SetColor("_Color", new Color(208.0f/255.0f, 43.0f/255.0f, 43.0f/255.0f));
            m_animationTime = m_pParticleInfo.OriginTime;
            // The ramp starts only when the shader is found and the returned material has
            // _Percent; otherwise the particle leaves at once.
            m_speed = 1.0f/m_animationTime;
            m_state = eParticleState.Update;
        }
        else
        {
            SetLeave();
        }
    }

    void EffectEnd(params object[] args)
    {
        if(m_material != null && m_pNpc != null)
        {
            ((Monster)m_pNpc).RestoreChangeMaterialParticleMaterial();
        }
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
    }

    void SetLeave()
    {
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
        // Setting WaitToDelete stops the ramp, and in the colour particle it also stops the death
        // check.
        m_state = eParticleState.WaitToDelete;
    }
}

public class CChangeMaterialParticle : CParticle
{
    private CBaseNpc m_pNpc;
    private SkinnedMeshRenderer m_smr;
    private Material m_material;
    //回复的动画时间
    private float m_animationTime = 0.0f;
    private float m_speed = 0.0f;
    private float m_curFloat = 0.0f;

    public CChangeMaterialParticle(UInt32 uiParticleIndex, UInt32 uiParticleType, CBaseNpc pNpc)
        : base(uiParticleIndex, uiParticleType, false)
    {
        m_pNpc = pNpc;
        CreateMaterial();
    }

    public override void Update()
    {
        if (m_pParticleInfo == null || m_pNpc == null)
        {
            SetLeave();
            return;
        }
        if (m_state == eParticleState.Update)
        {
            if (m_smr == null || m_material == null)
            {
                SetLeave();
                return;
            }
            // Runs downward here, from 1 toward 0.
            m_curFloat = m_curFloat - Time.deltaTime * m_speed;
            m_curFloat = Mathf.Clamp01(m_curFloat);
            if (m_material.HasProperty("_Percent"))
            {
                m_material.SetFloat("_Percent", m_curFloat);
            }
        }
    }

    void CreateMaterial()
    {
        // Needs the npc's skinned renderer; without one the effect leaves before touching any
        // material.
        m_smr = m_pNpc.SkinnedRenderer;
        if(m_smr == null)
        {
            SetLeave();
            return;
        }
        m_material = DynamicShader.GetMaterials(m_pParticleInfo.Path);
        if (m_material != null && m_material.HasProperty("_Percent"))
        {
            m_material.SetFloat("_Percent", 1);
            m_curFloat = 1.0f;
            ((Monster)m_pNpc).ChangeToMaterial(m_material);
            // Read back from the renderer after the swap, so the fade writes to the material the
            // renderer now holds rather than to the loaded one.
            m_material = m_smr.material;
        }
        else
        {
            SetLeave();
            return;
        }
    }

    /// <summary>
    /// The fade starts only here: this sets the speed and waits DelayTime, then PlayEffect enters
    /// Update and schedules EffectEnd after OriginTime.
    /// </summary>
    public void StartPlay()
    {
        if(m_material == null || m_state == eParticleState.WaitToDelete)
        {
            SetLeave();
            return;
        }
        m_animationTime = m_pParticleInfo.OriginTime;
        
        if (m_material.HasProperty("_Percent"))
        {
            // Speed spreads what is left of m_curFloat over OriginTime. Starting from 1 with
            // OriginTime 2, it drops 0.5 per second and reaches 0 when EffectEnd runs.
            m_speed = m_curFloat / m_animationTime;
        }
        else
        {
            SetLeave();
            return;
        }
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_pParticleInfo.DelayTime, PlayEffect, null);
    }

    void PlayEffect(params object[] args)
    {
        m_state = eParticleState.Update;
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_animationTime, EffectEnd, null);
    }

    void EffectEnd(params object[] args)
    {
        if(m_material != null && m_pNpc != null)
        {
            ((Monster)m_pNpc).RestoreChangeMaterialParticleMaterial();
        }
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
    }

    void SetLeave()
    {
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
        m_state = eParticleState.WaitToDelete;
    }
}
