// Stand-in for the NGUI UI add-on: helpers (NGUITools, NGUIMath, NGUIText text measuring from a fixed glyph width, RealTime, UIRoot, SpinWithMouse, UISpriteAnimation).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    // Instantiates prefab under parent at the parent's origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Gives the object a trigger box collider that covers its widgets.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        return FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    // The bounds, in relativeTo's space, of the enabled widgets under content (itself included).
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!w.enabled) continue;
            Vector3[] corners = w.localCorners;
            for (int j = 0; j < corners.Length; ++j)
            {
                Vector3 v = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corners[j]));
                if (!any)
                {
                    b = new Bounds(v, Vector3.zero);
                    any = true;
                }
                else b.Encapsulate(v);
            }
        }
        return b;
    }
}

// Shared text settings and measuring. Headless every glyph has a fixed width: the font size for
// wide (CJK, kana, hangul, full-width) characters, half of it for the others, plus the spacing.
public static class NGUIText
{
    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static float pixelDensity = 1f;
    public static int spacingX = 0;
    public static int spacingY = 0;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static bool encoding = true;
    public static int finalSize = 0;
    public static float finalSpacingX = 0f;
    public static float finalLineHeight = 0f;

    public static void Update()
    {
        finalSize = Mathf.RoundToInt(fontSize / pixelDensity);
        finalSpacingX = spacingX * fontScale;
        finalLineHeight = (finalSize + spacingY) * fontScale;
    }

    private static bool IsWide(char c)
    {
        return (c >= 0x1100 && c <= 0x11FF) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
            || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
            || (c >= 0xFFE0 && c <= 0xFFE6);
    }

    private static float GlyphWidth(char c)
    {
        return (IsWide(c) ? finalSize : finalSize * 0.5f) * fontScale;
    }

    private static bool IsHex(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
    }

    // Length of the markup code ([RRGGBB], [-], [b], [url=...] ...) starting at index, or 0.
    private static int CodeLength(string text, int index)
    {
        if (!encoding || text[index] != '[') return 0;
        int close = text.IndexOf(']', index);
        if (close < 0) return 0;
        string code = text.Substring(index + 1, close - index - 1);
        switch (code)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u":
            case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup": case "/url":
                return close - index + 1;
        }
        if (code.StartsWith("url=")) return close - index + 1;
        if (code.Length == 6 || code.Length == 8)
        {
            for (int i = 0; i < code.Length; ++i) if (!IsHex(code[i])) return 0;
            return close - index + 1;
        }
        return 0;
    }

    private static float LineWidth(string line)
    {
        float w = 0f;
        int glyphs = 0;
        for (int i = 0; i < line.Length; ++i)
        {
            int skip = CodeLength(line, i);
            if (skip > 0)
            {
                i += skip - 1;
                continue;
            }
            w += GlyphWidth(line[i]);
            ++glyphs;
        }
        if (glyphs > 1) w += finalSpacingX * (glyphs - 1);
        return w;
    }

    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        float w = 0f;
        for (int i = 0; i < lines.Length; ++i) w = Mathf.Max(w, LineWidth(lines[i]));
        float h = (lines.Length - 1) * finalLineHeight + finalSize * fontScale;
        return new Vector2(w, h);
    }

    // Project addition: where the printed text ends: x along the last line, y down to that line.
    public static Vector2 CalculateEndPosition(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        return new Vector2(LineWidth(lines[lines.Length - 1]), (lines.Length - 1) * finalLineHeight);
    }

    // Breaks the text into lines no wider than width: at the last space of the line when
    // breakAtSpaces, else before the glyph that doesn't fit.
    internal static string WrapText(string text, int width, bool breakAtSpaces)
    {
        if (string.IsNullOrEmpty(text) || width <= 0) return text ?? "";
        StringBuilder result = new StringBuilder();
        string[] paragraphs = text.Split('\n');
        for (int p = 0; p < paragraphs.Length; ++p)
        {
            if (p > 0) result.Append('\n');
            string rest = paragraphs[p];
            while (rest.Length > 0)
            {
                int end = FitLength(rest, width);
                if (end >= rest.Length)
                {
                    result.Append(rest);
                    break;
                }
                int cut = end;
                int resume = end;
                if (breakAtSpaces)
                {
                    int space = rest.LastIndexOf(' ', end);
                    if (space > 0)
                    {
                        cut = space;
                        resume = space + 1;
                    }
                }
                result.Append(rest.Substring(0, cut)).Append('\n');
                rest = rest.Substring(resume);
            }
        }
        return result.ToString();
    }

    // How many characters of the line fit in width (at least one glyph).
    private static int FitLength(string line, int width)
    {
        float w = 0f;
        int glyphs = 0;
        for (int i = 0; i < line.Length; ++i)
        {
            int skip = CodeLength(line, i);
            if (skip > 0)
            {
                i += skip - 1;
                continue;
            }
            float next = w + GlyphWidth(line[i]) + (glyphs > 0 ? finalSpacingX : 0f);
            if (next > width && glyphs > 0) return i;
            w = next;
            ++glyphs;
        }
        return line.Length;
    }
}

// Unscaled time: the frame clock without the time scale.
public class RealTime : MonoBehaviour
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

/// <summary>
/// This stub only reports the height. NGUI's UIRoot also rescales its own transform each frame to 2
/// / activeHeight, so widgets under it keep their unscaled sizes here.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles,
    }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // The height the UI is laid out for: the screen's, kept within the limits, when pixel
    // perfect; else the manual height.
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.PixelPerfect)
                return Mathf.Clamp(Screen.height, minimumHeight, Mathf.Max(minimumHeight, maximumHeight));
            return manualHeight;
        }
    }
}

// Turns target around its up axis as the object is dragged sideways.
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
    public float speed = 1f;

    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        Transform t = target != null ? target : transform;
        t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
    }
}

// Cycles the sprite on this object through the atlas sprites whose names start with namePrefix.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;

    protected string mPrefix = "";
    private UISprite mSprite;
    private List<string> mNames = new List<string>();
    private float mDelta = 0f;
    private int mIndex = 0;
    private bool mActive = true;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix == value) return;
            mPrefix = value ?? "";
            RebuildSpriteList();
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / framesPerSecond;
        // The loop advances as many frames as the gathered time covers, catching up several in one
        // Update. NGUI's UISpriteAnimation steps at most one frame per Update. For example, at 30
        // frames per second a 0.1 s frame moves three sprites here but one in NGUI.
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive) mSprite.spriteName = mNames[mIndex];
        }
    }

    private void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mNames.Clear();
        mIndex = 0;
        mActive = true;
        if (mSprite == null || mSprite.atlas == null) return;
        List<UISpriteData> sprites = mSprite.atlas.spriteList;
        for (int i = 0; i < sprites.Count; ++i)
            if (sprites[i] != null && sprites[i].name.StartsWith(mPrefix)) mNames.Add(sprites[i].name);
        mNames.Sort(System.StringComparer.Ordinal);
        if (mNames.Count > 0) mSprite.spriteName = mNames[0];
    }
}
