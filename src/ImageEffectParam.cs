/*
 * What one full-screen image effect is asked for: which effect and the camera it works on.
 */
using UnityEngine;

public class ImageEffectParam
{
    public eImageEffect EffectType;
    public Camera EffectCamera;

    public ImageEffectParam(eImageEffect effectType, Camera camera)
    {
        EffectType = effectType;
        EffectCamera = camera;
    }
}
