/*
 * Shows a relic in a UI texture: InitRelics loads it at the row's start position, Update raises it
 * to its final position over a second and then calls m_loadCallback. Its effects are the row's
 * active ones once all relics are full (UpdataRelice), the inactive ones before.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicsLoading : BaseRenderAvatar
{
    private const float RISE_TIME = 1f;

    public AllLoadCompleteDelegate m_loadCallback;

    private bool m_bAllFull;
    private ReliceContent m_reliceInfo;
    private float m_fRiseTime = -1f;
    private List<uint> m_particleList = new List<uint>();

    public RelicsLoading(bool bAllFull)
        : base(true, false)
    {
        m_bAllFull = bAllFull;
    }

    public void InitRelics(uint reliceID)
    {
        m_reliceInfo = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        if (m_reliceInfo == null)
        {
            MyLog.LogError("RelicsLoading::InitRelics no relic " + reliceID);
            return;
        }
        Init();
        LoadModel(m_reliceInfo.path, eObjectType.Relice);
    }

    protected override void OnModelLoaded(GameObject o)
    {
        o.transform.localPosition = m_reliceInfo.OrigionPos;
        o.transform.localEulerAngles = m_reliceInfo.Rotation;
        m_fRiseTime = 0f;
        UpdataRelice(m_bAllFull);
    }

    public Transform GetRelicsTransform()
    {
        return avatarObj == null ? null : avatarObj.transform;
    }

    /// <summary>Shows the effects for the relic being full (all maxed) or not.</summary>
    public void UpdataRelice(bool bAllFull)
    {
        m_bAllFull = bAllFull;
        ReleaseParticle();
        if (m_reliceInfo == null || avatarObj == null)
        {
            return;
        }
        List<int> effects = m_bAllFull ? m_reliceInfo.nActiveEffect : m_reliceInfo.nUnActiveEffect;
        for (int i = 0; effects != null && i < effects.Count; i++)
        {
            if (effects[i] != 0)
            {
                m_particleList.Add(SingletonObject<CParticleManager>.GetInst().CreateBindEffect((uint)effects[i], avatarObj));
            }
        }
    }

    /// <summary>Plays a one-off effect on the relic.</summary>
    public void PlayParticle(uint particleID)
    {
        if (avatarObj != null)
        {
            SingletonObject<CParticleManager>.GetInst().CreateBindEffect(particleID, avatarObj, true);
        }
    }

    public void Update()
    {
        if (m_fRiseTime < 0f || avatarObj == null)
        {
            return;
        }
        m_fRiseTime += Time.deltaTime;
        float t = Mathf.Clamp01(m_fRiseTime / RISE_TIME);
        avatarObj.transform.localPosition = Vector3.Lerp(m_reliceInfo.OrigionPos, m_reliceInfo.FinalPos, t);
        if (t >= 1f)
        {
            m_fRiseTime = -1f;
            if (m_loadCallback != null)
            {
                m_loadCallback();
            }
        }
    }

    private void ReleaseParticle()
    {
        for (int i = 0; i < m_particleList.Count; i++)
        {
            SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_particleList[i]);
        }
        m_particleList.Clear();
    }

    public override void Release(eObjectDestroyType type = eObjectDestroyType.Memory)
    {
        ReleaseParticle();
        base.Release(type);
    }
}
