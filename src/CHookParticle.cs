/*
 * Attaches a particle to a named bone of a parent object and, once loaded, prepares the CHook
 * component on its "hook" child before notifying the caller. The loaded object is parented, its
 * local transform is reset, and only then is it activated. The completion callback runs only when
 * the hook child is found, and Release drops the callback.
 */
using UnityEngine;

public class CHookParticle : CParticle
{
    GameObject m_Parent = null;
    LoadHookComplete m_callback = null;
    public CHookParticle(uint uiParticleIndex, uint uiParticleType, GameObject pParent, LoadHookComplete callback)
        : base(uiParticleIndex, uiParticleType, false)
    {
        m_Parent = pParent;

        m_callback = callback;
    }
    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        if (null == o)
            return;

        if (m_Parent != null)
        {
            string bindbonename = m_pParticleInfo.BindPoint;
            // The bone is looked up by the config's BindPoint; without a parent, the object stays
            // where it loaded.
            MyTrans.parent = Common.GetBone(m_Parent.transform, bindbonename);
        }
        SetParticleSimulationSpace(false);
        // Resetting local position, rotation and scale makes the effect sit exactly on the bone it
        // was parented to.
        MyTrans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        MyTrans.localRotation = Quaternion.identity;

        MyTrans.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
        
        SetParticleSimulationSpace(true);

        SetActive(o);
        Transform trans = Common.GetBone(MyTrans,"hook");
        if (null != trans)
        {
            CHook hook = trans.GetComponent<CHook>();
            if (null == hook)
            {
                // An existing CHook is reused; otherwise one is added. In both cases Init runs on
                // every load.
                hook = trans.gameObject.AddComponent<CHook>();
            }

            hook.Init();

            m_fLastTime = -1;

            // The callback fires only after Init, so the receiver sees an initialised hook. If the
            // hook child is missing, the error branch logs and the callback never fires.
            m_callback();
        }
        else
        {
            MyLog.LogError(" error ! HookParticle id : " + m_pParticleInfo.Key + " can not find [hook] transform !");
        }
    }

    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);

        // Clearing the callback means a released particle no longer holds a reference to its
        // receiver.
        m_callback = null;
    }

}
