/*
 * Drives one kind of NGUI tween (T: TweenAlpha, Width, Height, Position, Scale, Rotation or Color)
 * for an element. Begin finds or adds the T on the object, sets its from/to, timing, method, style,
 * group and curve (the given curve, else AnimationCurveTool's base curve) and starts it from the
 * beginning. The finish callbacks belong to the control and run when the tween begun last ends:
 * SetFinishCallBack adds one, SetFinishDelegate replaces them all (null clears), and
 * RemoveEventDelegate drops them; a one-shot callback is dropped after it has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITweenControl<T> where T : UITweener
{
    private class FinishCallback
    {
        public EventDelegate.Callback callback;
        public bool oneShot;
    }

    /// <summary>
    /// The tween Play started last; OnTweenFinished ignores finishes from any other tween, so a
    /// tween superseded by a newer Begin ends without running the callbacks.
    /// </summary>
    private T m_current;

    /// <summary>
    /// Tweens whose onFinished already carries this control's handler; the check keeps a second
    /// Begin on the same object from adding a second handler and running each callback twice.
    /// </summary>
    private List<T> m_hooked = new List<T>();

    private List<FinishCallback> m_callbacks = new List<FinishCallback>();

    public T AddTweener(GameObject go)
    {
        if (go == null)
        {
            return null;
        }

        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
            // A freshly added tween is disabled so it stays idle until Play has set it up and
            // enables it.
            tween.enabled = false;
        }

        if (!m_hooked.Contains(tween))
        {
            m_hooked.Add(tween);
            T hooked = tween;
            // The handler passes the finished tween so OnTweenFinished can compare it with
            // m_current.
            EventDelegate.Add(tween.onFinished, delegate() { OnTweenFinished(hooked); });
        }
        return tween;
    }

    public T Begin(GameObject go, float from, float to, float duration, float delay,
        AnimationCurveTool.CurveBaseType curveType = AnimationCurveTool.CurveBaseType.LinerCurve,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once,
        int group = 0, AnimationCurve curve = null)
    {
        T tween = AddTweener(go);
        if (tween == null)
        {
            return null;
        }

        // Only the cast matching T succeeds; if T is none of these three, from and to are ignored
        // and the tween plays with the values it already holds.
        TweenAlpha alpha = tween as TweenAlpha;
        TweenWidth width = tween as TweenWidth;
        TweenHeight height = tween as TweenHeight;
        if (alpha != null)
        {
            alpha.from = from;
            alpha.to = to;
        }
        else if (width != null)
        {
            // Width and height are whole pixels: Mathf.RoundToInt rounds halves to even, so 100.5
            // gives 100 and 101.5 gives 102.
            width.from = Mathf.RoundToInt(from);
            width.to = Mathf.RoundToInt(to);
        }
        else if (height != null)
        {
            height.from = Mathf.RoundToInt(from);
            height.to = Mathf.RoundToInt(to);
        }

        return Play(tween, duration, delay, curveType, method, style, group, curve);
    }

    public T Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay,
        AnimationCurveTool.CurveBaseType curveType = AnimationCurveTool.CurveBaseType.LinerCurve,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once,
        int group = 0, AnimationCurve curve = null)
    {
        T tween = AddTweener(go);
        if (tween == null)
        {
            return null;
        }

        TweenPosition position = tween as TweenPosition;
        TweenScale scale = tween as TweenScale;
        TweenRotation rotation = tween as TweenRotation;
        if (position != null)
        {
            position.from = from;
            position.to = to;
        }
        else if (scale != null)
        {
            scale.from = from;
            scale.to = to;
        }
        else if (rotation != null)
        {
            rotation.from = from;
            rotation.to = to;
        }

        return Play(tween, duration, delay, curveType, method, style, group, curve);
    }

    public T Begin(GameObject go, Color from, Color to, float duration, float delay,
        AnimationCurveTool.CurveBaseType curveType = AnimationCurveTool.CurveBaseType.LinerCurve,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once,
        int group = 0, AnimationCurve curve = null)
    {
        T tween = AddTweener(go);
        if (tween == null)
        {
            return null;
        }

        TweenColor color = tween as TweenColor;
        TweenAlpha alpha = tween as TweenAlpha;
        if (color != null)
        {
            color.from = from;
            color.to = to;
        }
        else if (alpha != null)
        {
            // A TweenAlpha driven through the colour overload takes only the alpha channels, for
            // example from.a 0 to to.a 1.
            alpha.from = from.a;
            alpha.to = to.a;
        }

        return Play(tween, duration, delay, curveType, method, style, group, curve);
    }

    /// <summary>
    /// A null callback is ignored; callbacks accumulate, and one that is not one-shot runs again at
    /// every later finish of the current tween.
    /// </summary>
    public void SetFinishCallBack(EventDelegate.Callback callback, bool oneShot = false)
    {
        if (callback == null)
        {
            return;
        }
        FinishCallback finish = new FinishCallback();
        finish.callback = callback;
        finish.oneShot = oneShot;
        m_callbacks.Add(finish);
    }

    public void SetFinishDelegate(EventDelegate.Callback callback, bool oneShot = false)
    {
        // Clearing first means a null callback leaves no callbacks at all.
        m_callbacks.Clear();
        SetFinishCallBack(callback, oneShot);
    }

    public void RemoveEventDelegate()
    {
        m_callbacks.Clear();
    }

    /// <summary>
    /// Rewinds and stops the object's T without touching m_current or the callbacks; an object with
    /// no T is left alone.
    /// </summary>
    public void Reset(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        T tween = go.GetComponent<T>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = false;
        }
    }

    private T Play(T tween, float duration, float delay, AnimationCurveTool.CurveBaseType curveType,
        UITweener.Method method, UITweener.Style style, int group, AnimationCurve curve)
    {
        tween.duration = duration;
        tween.delay = delay;
        tween.method = method;
        tween.style = style;
        tween.tweenGroup = group;
        // A given curve takes precedence, and curveType is then unused.
        tween.animationCurve = curve != null ? curve : AnimationCurveTool.BaseCurve(curveType);
        // Rewinding before enabling makes a reused tween start again from its from value instead
        // of carrying on from where it stopped.
        tween.ResetToBeginning();
        tween.enabled = true;
        // Set last; from here any earlier tween still running no longer counts as current.
        m_current = tween;
        return tween;
    }

    private void OnTweenFinished(T tween)
    {
        if (tween != m_current || m_callbacks.Count == 0)
        {
            return;
        }

        // The snapshot runs every callback present at the finish, while one-shots are removed
        // before any of them runs; a one-shot that calls SetFinishCallBack to add another one-shot
        // keeps the new one for the next finish.
        List<FinishCallback> running = new List<FinishCallback>(m_callbacks);
        m_callbacks.RemoveAll(delegate(FinishCallback finish) { return finish.oneShot; });
        for (int i = 0; i < running.Count; i++)
        {
            running[i].callback();
        }
    }
}
