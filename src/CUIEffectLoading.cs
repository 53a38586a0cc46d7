/*
 * Loads one UI particle effect through a CObject and attaches it under a parent object. A caller
 * builds it from an effect ID or a path and calls LoadUIEffect. OnEffectLoadComplete is called
 * when the load callback returns. Release, or the timed PlayOverRelease, tears the effect down,
 * and EffectStage tracks its progress.
 */
using UnityEngine;
using System;

public class CUIEffectLoading
{
    public enum EffectType
    {
        Loading,          // 载入资源中
        LoadComplete,   // 载入结束
        UnLoad,           // 未载入
        Free = UnLoad,    // 同 UnLoad
        NotLoad = UnLoad, // 同 UnLoad
    }

    public delegate void EffectLoadCompleteDelegate(params object[] args);
    public EffectLoadCompleteDelegate OnEffectLoadComplete;

    private CObject m_ParticleObj = null;
    private UIEffectContent effectInfo = null;      // 特效信息
    private GameObject parentObj = null;            // 父类对象，用于定义层级所有权
    private GameObject effectObj = null;            // 特效实例化后的对象
    private string effectPath = string.Empty;       // 特效地址
    private EffectType effectState = EffectType.UnLoad; //特效状态

    /// <summary>
    /// Only this constructor sets effectInfo, which PlayOverRelease needs; an unknown ID leaves the
    /// path empty.
    /// </summary>
    public CUIEffectLoading(uint effectID, GameObject parent, EffectLoadCompleteDelegate callback, params object[] args)
    {
        effectInfo = HolderManager.m_UIEffectHolder.GetStaticInfo(effectID);
        parentObj = parent;
        OnEffectLoadComplete = callback;

        if (effectInfo == null)
        {
            return;
        }

        this.effectPath = effectInfo.EffectPath;
    }

    public CUIEffectLoading(string effectpath, GameObject parent, EffectLoadCompleteDelegate callback, params object[] args)
    {
        effectPath = effectpath;
        parentObj = parent;
        OnEffectLoadComplete = callback;
    }

    /// <summary>
    /// parentObj must be non-null here, since its layer is read so the effect is created on the
    /// parent's layer.
    /// </summary>
    public void LoadUIEffect(params object[] args)
    {
        this.effectState = EffectType.Loading;//表示资源正在加载
        // 获取实例化特效
        m_ParticleObj = new CObject(effectPath);
        m_ParticleObj.Layer = parentObj.layer;
        m_ParticleObj.CallBack = LoadUIEffectCompleted;
        m_ParticleObj.ObjectType = eObjectType.UIParticle;
        m_ParticleObj.Args = args;
        m_ParticleObj.IsMemoryFactory = true;
        m_ParticleObj.Name = effectPath;
        m_ParticleObj.LoadObject();
    }

    private void LoadUIEffectCompleted(GameObject effect, params object[] args)
    {
        // A failed load still calls the callback with the same args, but the stage stays Loading
        // and EffectObj stays null.
        if (effect == null)
        {
            if (OnEffectLoadComplete != null)
            {
                OnEffectLoadComplete(args);
            }

            return;
        }

        // 特效加载完毕
        if (parentObj != null)
        {
            // Reparenting first and then resetting the local transform places the effect at the
            // parent's origin with unit scale.
            effect.transform.parent = parentObj.transform;
        }
        
        effectObj = effect;
        effectObj.SetActive(true);

        // 获取实例化后的粒子特效节点
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
        effect.transform.localScale = Vector3.one;
        DynamicShader.ReplaceUnSupportShader(effect);

        effectState = EffectType.LoadComplete;

        if (OnEffectLoadComplete != null)
        {
            OnEffectLoadComplete(args);
        }
    }

    /// <summary>
    /// effectObj itself is kept and still returned by EffectObj. The callback and static info are
    /// cleared, so a later PlayOverRelease does nothing.
    /// </summary>
    public void Release(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        if (effectObj != null)
        {
            effectObj.SetActive(false);
        }

        if (m_ParticleObj != null)
        {
            m_ParticleObj.DestroyGameObject(destroyType);
        }

        effectState = EffectType.UnLoad;
        effectInfo = null;
        OnEffectLoadComplete = null;
    }

    public void PlayOverRelease()
    {
        if(effectInfo == null)
        {
            return;
        }
        
        // The callback manager gets effectInfo.Time and later runs a Release that returns the
        // object to memory.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack
        (
            effectInfo.Time,
            delegate(object[] args)
            {
                Release(eObjectDestroyType.Memory);
            }
		);
    }

    public EffectType EffectStage
    {
        get { return effectState; }
    }

    public GameObject EffectObj
    {
        get { return effectObj; }
    }

    /// <summary>
    /// 设置是否显示
    /// </summary>
    public void SetActive(bool bActive)
    {
        if (effectObj == null)
            return;
        effectObj.SetActive(bActive);
    }

   
}
