/*
 * Keeps which full-screen image effects (the background blur windows put behind themselves) are
 * on, with their settings, the layer or priority they were asked with and their camera. Nothing
 * is drawn: CreateImageEffect turns an effect on, CloseEffect turns it off, and IsEffectActive
 * and GetCamera report the state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImageEffectManager
{
    private class ActiveEffect
    {
        public ImageEffectParam param;
        public int layer;
        public eImageEffectPriority priority;
    }

    private Dictionary<eImageEffect, ActiveEffect> m_effects = new Dictionary<eImageEffect, ActiveEffect>();

    public void CreateImageEffect(ImageEffectParam param, int layer = 0)
    {
        Create(param, layer, default(eImageEffectPriority));
    }

    public void CreateImageEffect(ImageEffectParam param, eImageEffectLayer layer)
    {
        Create(param, (int)layer, default(eImageEffectPriority));
    }

    public void CreateImageEffect(ImageEffectParam param, eImageEffectPriority priority)
    {
        Create(param, 0, priority);
    }

    public void CloseEffect(eImageEffect type, Camera camera = null, bool immediate = false)
    {
        ActiveEffect effect;
        if (!m_effects.TryGetValue(type, out effect))
        {
            return;
        }
        if (camera != null && effect.param.EffectCamera != camera)
        {
            return;
        }
        m_effects.Remove(type);
    }

    public bool IsEffectActive(eImageEffect type)
    {
        return m_effects.ContainsKey(type);
    }

    public Camera GetCamera(eImageEffect type)
    {
        ActiveEffect effect;
        if (m_effects.TryGetValue(type, out effect))
        {
            return effect.param.EffectCamera;
        }
        return null;
    }

    private void Create(ImageEffectParam param, int layer, eImageEffectPriority priority)
    {
        if (param == null)
        {
            return;
        }
        ActiveEffect effect = new ActiveEffect();
        effect.param = param;
        effect.layer = layer;
        effect.priority = priority;
        m_effects[param.EffectType] = effect;
    }
}
