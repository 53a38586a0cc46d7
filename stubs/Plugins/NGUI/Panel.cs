// Stand-in for the NGUI UI add-on: UIPanel (depth, alpha, clipping region and offset, render queue) and UIDrawCall's clipping modes; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        AlphaClip,
        SoftClip,
    }
}

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    protected float mAlpha = 1f;
    protected int mDepth = 0;
    protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    protected Vector2 mClipOffset = Vector2.zero;
    protected Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    // Centre (x, y) and size (z, w) of the clip area, before the scroll offset.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    // The clip area in the panel's space with the offset applied; an unclipped panel covers the screen.
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
                return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }
}
