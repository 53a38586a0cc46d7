/*
 * The settings of the background blur a window puts on a UI camera while it is open.
 */
using UnityEngine;

public class ImageEffectParamFastBlur : ImageEffectParam
{
    public int Downsample;
    public float BlurSize;
    public float BlurSpread;
    public bool Fade;
    public float FadeTime;
    public Texture MaskTexture;
    public Material BlurMaterial;

    public ImageEffectParamFastBlur(Camera camera, int downsample = 1, float blurSize = 3f, float blurSpread = 0.25f,
        bool fade = false, float fadeTime = 0f, Texture maskTexture = null, Material blurMaterial = null)
        : base(eImageEffect.FastBlur, camera)
    {
        Downsample = downsample;
        BlurSize = blurSize;
        BlurSpread = blurSpread;
        Fade = fade;
        FadeTime = fadeTime;
        MaskTexture = maskTexture;
        BlurMaterial = blurMaterial;
    }
}
