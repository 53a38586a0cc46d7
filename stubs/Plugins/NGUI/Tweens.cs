// Stand-in for the NGUI UI add-on: tweens (UITweener and TweenPosition/Scale/Rotation/Alpha/Width/Height/Color) that advance each frame and run their finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted = false;
    private float mStartTime = 0f;
    private float mFactor = 0f;
    private float mDirection = 1f;
    private bool mRestarted = false;

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -1f;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = 1f;
            }
        }

        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    // Runs the finish callbacks. Those that are not one-shot stay for the next run, unless a
    // callback started this tween afresh with Begin, which empties the list.
    private void Finish()
    {
        UITweener before = current;
        current = this;
        List<EventDelegate> fired = onFinished;
        onFinished = new List<EventDelegate>();
        mRestarted = false;
        EventDelegate.Execute(fired);
        if (!mRestarted)
        {
            List<EventDelegate> added = onFinished;
            onFinished = new List<EventDelegate>();
            for (int i = 0; i < fired.Count; ++i)
                if (fired[i] != null && !fired[i].oneShot) onFinished.Add(fired[i]);
            for (int i = 0; i < added.Count; ++i)
                if (!onFinished.Contains(added[i])) onFinished.Add(added[i]);
        }
        current = before;
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        // Easing here is quadratic: EaseIn gives t², EaseOut gives 1−(1−t)², and EaseInOut uses
        // the smoothstep t²(3−2t). NGUI's UITweener uses sine-based curves for these three, so the
        // values in between differ, although 0 and 1 still map to 0 and 1.
        switch (method)
        {
            case Method.EaseIn:
                val = val * val;
                break;
            case Method.EaseOut:
                val = 1f - (1f - val) * (1f - val);
                break;
            case Method.EaseInOut:
                val = val * val * (3f - 2f * val);
                break;
            case Method.BounceIn:
                val = 1f - Bounce(1f - val);
                break;
            case Method.BounceOut:
                val = Bounce(val);
                break;
        }
        if (animationCurve != null) val = animationCurve.Evaluate(val);
        OnUpdate(val, isFinished);
    }

    // Rises to 1 and bounces back three times, each bounce lower.
    private static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    /// <summary>
    /// This stub only sets the direction and enables the tween. NGUI's Play also clears the started
    /// flag when the tween was disabled, which restarts the delay, and it runs an update at once.
    /// Here the delay is not restarted and nothing moves until the next frame's Update.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // Finds or adds the tween on the object and starts it afresh: running forward once from the
    // start after its delay, with a linear curve and no finish callbacks.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = null;
        T[] comps = go.GetComponents<T>();
        for (int i = 0; i < comps.Length; ++i)
        {
            if (comps[i].tweenGroup == 0)
            {
                comp = comps[i];
                break;
            }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        comp.onFinished.Clear();
        comp.mRestarted = true;
        comp.enabled = true;
        return comp;
    }

    protected static void EndAtOnce(UITweener comp)
    {
        if (comp.duration > 0f) return;
        comp.Sample(1f, true);
        comp.enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor),
            Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.z, to.z, factor)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect mRect;

    private UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null) mRect = GetComponentInChildren<UIRect>(true);
            }
            return mRect;
        }
    }

    public float value
    {
        get { return cachedRect != null ? cachedRect.alpha : 1f; }
        set { if (cachedRect != null) cachedRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.width : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.height : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.height = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = UITweener.Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget mWidget;

    private UIWidget cachedWidget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = GetComponent<UIWidget>();
                if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(true);
            }
            return mWidget;
        }
    }

    public Color value
    {
        get { return cachedWidget != null ? cachedWidget.color : Color.white; }
        set { if (cachedWidget != null) cachedWidget.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        EndAtOnce(comp);
        return comp;
    }
}
