// Stand-in for the iTween tween add-on: Hash, RotateTo and FadeTo add a component that moves the value each frame to the target over "time", then runs "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInExpo,
    }

    public enum LoopType
    {
        none,
    }

    private enum Kind
    {
        Rotate,
        Fade,
    }

    private Kind m_kind;
    private Hashtable m_args;
    private float m_duration;
    private float m_elapsed;
    private bool m_scaled = true;
    private EaseType m_ease = EaseType.linear;
    private bool m_done;

    private Vector3 m_fromEuler;
    private Vector3 m_toEuler;
    private bool m_local;

    private Renderer[] m_renderers;
    private float m_fromAlpha;
    private float m_toAlpha;

    /// <summary>Pairs of name and value; names are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return table;
    }

    /// <summary>Turns the object to the Euler angles "x", "y", "z" (those not given keep their
    /// value; world angles unless "islocal"). Angles are not wrapped, so a target several turns
    /// away spins that many turns.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        iTween tween = Launch(target, args, Kind.Rotate);
        tween.m_local = GetBool(args, "islocal", false);
        tween.m_fromEuler = tween.m_local ? target.transform.localEulerAngles : target.transform.eulerAngles;
        Vector3 to = tween.m_fromEuler;
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
        tween.m_toEuler = to;
    }

    /// <summary>Moves the alpha of the renderers' material colour (the object's own, and its
    /// children's unless "includechildren" is false) to "amount".</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        iTween tween = Launch(target, args, Kind.Fade);
        tween.m_renderers = GetBool(args, "includechildren", true)
            ? target.GetComponentsInChildren<Renderer>(true)
            : target.GetComponents<Renderer>();
        tween.m_fromAlpha = 1f;
        for (int i = 0; i < tween.m_renderers.Length; i++)
        {
            if (tween.m_renderers[i].material != null)
            {
                tween.m_fromAlpha = tween.m_renderers[i].material.color.a;
                break;
            }
        }
        tween.m_toAlpha = args.ContainsKey("amount") ? Convert.ToSingle(args["amount"]) : 0f;
    }

    private static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_kind = kind;
        tween.m_args = args;
        tween.m_duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        // "effecttimescale" false runs on real time, so Time.timeScale does not slow the tween.
        tween.m_scaled = GetBool(args, "effecttimescale", true);
        if (args.ContainsKey("easetype") && args["easetype"] is EaseType)
            tween.m_ease = (EaseType)args["easetype"];
        return tween;
    }

    private static bool GetBool(Hashtable args, string key, bool defaultValue)
    {
        return args.ContainsKey(key) ? Convert.ToBoolean(args[key]) : defaultValue;
    }

    private void Update()
    {
        if (m_done) return;
        m_elapsed += m_scaled ? Time.deltaTime : Time.unscaledDeltaTime;
        float t = m_duration > 0f ? Mathf.Clamp01(m_elapsed / m_duration) : 1f;
        Apply(Ease(t));
        if (t >= 1f)
        {
            m_done = true;
            Destroy(this);
            Complete();
        }
    }

    private float Ease(float t)
    {
        switch (m_ease)
        {
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : (t >= 1f ? 1f : Mathf.Pow(2f, 10f * (t - 1f)));
            default:
                return t;
        }
    }

    private void Apply(float f)
    {
        if (m_kind == Kind.Rotate)
        {
            Vector3 euler = m_fromEuler + (m_toEuler - m_fromEuler) * f;
            if (m_local) transform.localEulerAngles = euler;
            else transform.eulerAngles = euler;
        }
        else
        {
            float alpha = m_fromAlpha + (m_toAlpha - m_fromAlpha) * f;
            for (int i = 0; i < m_renderers.Length; i++)
            {
                Renderer r = m_renderers[i];
                if (r == null || r.material == null) continue;
                Color c = r.material.color;
                c.a = alpha;
                r.material.color = c;
            }
        }
    }

    // A delegate gets "oncompleteparams" as its one argument (none if it takes none); a method
    // name is sent to "oncompletetarget", or to this object when no target is given.
    private void Complete()
    {
        if (!m_args.ContainsKey("oncomplete")) return;
        object callback = m_args["oncomplete"];
        object param = m_args.ContainsKey("oncompleteparams") ? m_args["oncompleteparams"] : null;
        Delegate d = callback as Delegate;
        if (d != null)
        {
            if (d.Method.GetParameters().Length == 0) d.DynamicInvoke();
            else d.DynamicInvoke(new object[] { param });
            return;
        }
        string name = callback as string;
        if (string.IsNullOrEmpty(name)) return;
        GameObject target = m_args.ContainsKey("oncompletetarget") ? m_args["oncompletetarget"] as GameObject : null;
        if (target == null) target = gameObject;
        target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
    }
}
