/*
 * Attaches a loaded effect to a named bone of a parent object and keeps it there. The constructor
 * finds the bone by name. When the bone is inactive in the hierarchy, it finds or creates a helper
 * object, named after the bone, under the hierarchy root. Update copies the bone's world position
 * and rotation onto that helper every frame, so the effect follows a bone that cannot host an
 * active child. Once loading finishes, the effect is parented to the bone or the helper, can clear
 * other effects of the same key on the parent, and reports through the load callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CBindParticle : CParticle
{
    /// <summary>
    /// Called with the loaded object after it has been placed on the bone and activated.
    /// </summary>
    public delegate void OnEffectLoadComplete(GameObject o);
    private GameObject m_Parent;
    /// <summary>
    /// Helper object that mirrors an inactive bone; it is found or created in the constructor and
    /// stays null when the bone is active.
    /// </summary>
    private GameObject m_ParentClone;
    private ParticleSystem[] m_particleSystem;
    private Transform m_bindTrans;
    //特效出来之后是否要删除同关联的特效，比如角色待机状态的攻击特效，以战士为例，当出现特效之后，要删除持续攻击时的同关联的特效
    private bool m_bPushCongener = false;

    public OnEffectLoadComplete onEffectLoadComplete;

    public CBindParticle(UInt32 uiParticleIndex, UInt32 uiParticleType, GameObject pParent, bool bPushCongener, bool bIgnorePause, OnEffectLoadComplete loadCallBack)
        : base(uiParticleIndex, uiParticleType, bIgnorePause)
    {
        m_Parent = pParent;
        m_bPushCongener = bPushCongener;
        onEffectLoadComplete = loadCallBack;
        string strBindPoint = m_pParticleInfo.BindPoint;
        // The bone is looked up by the bind point name from the particle info, so m_pParticleInfo
        // must already be set by the base constructor.
        m_bindTrans = Common.GetBone(m_Parent.transform, strBindPoint);
        m_ParentClone = null;

        // Without a bone there is nowhere to attach, so the particle removes itself at once.
        if(m_bindTrans == null)
        {
            Remove();
            return;
        }

        if (!m_bindTrans.gameObject.activeInHierarchy)
        {
            // Every bind particle on the same inactive bone looks up the same "_active" suffix
            // name, so they share one helper.
            string activeCloneName = m_bindTrans.name + "_active";
            Transform activeClone = Common.GetBone(m_bindTrans.root, activeCloneName);
            if (activeClone == null)
            {
                m_ParentClone = new GameObject(activeCloneName);
                m_ParentClone.transform.parent = m_bindTrans.root;
            }
            else if(m_ParentClone == null)
            {
                m_ParentClone = activeClone.gameObject;
            }
        }
    }

    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        if (o == null)
        {
            return;
        }

        //设置角色父亲
        if (m_Parent != null && m_ParticleObj != null)
        {
            // activeInHierarchy is checked again because the bone may have changed state while the
            // effect was loading.
            if(m_bindTrans.gameObject.activeInHierarchy)
            {
                MyTrans.parent = m_bindTrans;
            }
            else
            {
                // A bone that was active at construction but is inactive now has no helper, so the
                // effect is dropped.
                if(m_ParentClone == null)
                {
                    Remove();
                    return;
                }
                MyTrans.parent = m_ParentClone.transform;
            }
			
			// Local position comes from m_offsetPos and scale from the particle info; all three
			// local values are set between the two SetParticleSimulationSpace calls.
			SetParticleSimulationSpace(false);
            MyTrans.localPosition = m_offsetPos;
            MyTrans.localRotation = Quaternion.identity;
            MyTrans.localScale = m_pParticleInfo.Scale;
			SetParticleSimulationSpace(true);
            SetActive(o, true);
        }

        //关联法术删除
        if (m_bPushCongener)
        {
            // The manager is asked to destroy other effects with the same key bound to the same
            // parent, with this particle passed along; the destroy callback is then fired with
            // this particle's index.
            SingletonObject<CParticleManager>.GetInst().DestroySameBindEffect(this, (uint)m_pParticleInfo.Key, m_Parent);
            if (m_destoryCallback != null)
                m_destoryCallback(m_uiParticleIndex);
        }        

        if(onEffectLoadComplete != null)
        {
            onEffectLoadComplete(o);
        }
    }

    public GameObject Parent { get { return m_Parent; } }

    public override void Update()
    {
        base.Update();
        if(m_ParentClone == null || m_bindTrans == null)
            return;
        // Only world position and Euler angles are copied each frame; scale is not followed.
        m_ParentClone.transform.position = m_bindTrans.position;
        m_ParentClone.transform.eulerAngles = m_bindTrans.eulerAngles;
    }

    public override void Remove(Type type = null)
    {
        // Counted before base.Remove so the hierarchy is read as it stands. The helper is
        // destroyed only if it has no children, or if its one child is this particle's object. A
        // helper holding two effects (childCount 2, limit 1) survives this removal.
        bool bLastUser = m_ParentClone != null && m_ParentClone.transform.childCount <= ((m_ParticleObj != null && m_ParticleObj.transform.parent == m_ParentClone.transform) ? 1 : 0);
        base.Remove(type);
        if (m_ParentClone != null && bLastUser)
            GameObject.Destroy(m_ParentClone);
    }
}
