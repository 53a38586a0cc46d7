// Stand-in for the NGUI UI add-on: widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UISpriteData) that keep their state and measure text headless.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public UIRoot root
    {
        get { return NGUITools.FindInParents<UIRoot>(gameObject); }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        // The value is stored exactly as given. NGUI's widget raises it to the minimum width,
        // applies keepAspectRatio to the other side and resizes around the pivot. This stub does
        // none of these, and neither does the height setter.
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    // Nothing is drawn headless, so no widget ever has a draw call.
    public UIDrawCall drawCall
    {
        get { return null; }
    }

    // Where the pivot sits inside the widget: (0,0) bottom-left, (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            float x = 0.5f;
            float y = 0.5f;
            if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = 0f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;
            if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = 1f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = 0f;
            return new Vector2(x, y);
        }
    }

    // The four corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    // Fits the box collider on this object (if any) to the widget's rectangle.
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector3[] c = localCorners;
        box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
        box.size = new Vector3(c[2].x - c[0].x, c[2].y - c[0].y, box.size.z);
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public Font trueTypeFont;
    public bool supportEncoding = true;
    public bool applyGradient = false;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;

    // Project additions: a second effect layer, and word wrapping that breaks lines at spaces.
    public Effect effectStylePart = Effect.None;
    public Color effectColorPart = Color.black;
    public bool ReplaceSpaceWithNewLine = false;

    protected string mText = "";
    protected int mFontSize = 16;
    protected int mSpacingX = 0;
    protected int mSpacingY = 0;
    protected Overflow mOverflow = Overflow.ShrinkContent;

    private bool mChanged = true;
    private string mProcessedText = "";
    private Vector2 mPrintedSize = Vector2.zero;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            MarkChanged();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { if (mFontSize != value) { mFontSize = value; MarkChanged(); } }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set { if (mSpacingX != value) { mSpacingX = value; MarkChanged(); } }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { if (mSpacingY != value) { mSpacingY = value; MarkChanged(); } }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { if (mOverflow != value) { mOverflow = value; MarkChanged(); } }
    }

    public override int width
    {
        get { if (mOverflow == Overflow.ResizeFreely) ProcessText(); return mWidth; }
        set { if (mWidth != value) { mWidth = value; MarkChanged(); } }
    }

    public override int height
    {
        get { if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText(); return mHeight; }
        set { if (mHeight != value) { mHeight = value; MarkChanged(); } }
    }

    // The text as it would be printed: wrapped to the label's width unless it resizes freely.
    public string processedText
    {
        get { ProcessText(); return mProcessedText; }
    }

    public Vector2 printedSize
    {
        get { ProcessText(); return mPrintedSize; }
    }

    private void MarkChanged()
    {
        mChanged = true;
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
    }

    // Loads this label's settings into NGUIText's shared state.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.fontScale = 1f;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.encoding = supportEncoding;
        NGUIText.Update();
    }

    /// <summary>
    /// ShrinkContent and ClampContent only wrap the text here, and the font scale stays fixed at 1.
    /// NGUI shrinks the text until it fits the rectangle, or drops the lines that overflow its
    /// height.
    /// </summary>
    private void ProcessText()
    {
        if (!mChanged) return;
        mChanged = false;
        UpdateNGUIText();
        if (mOverflow == Overflow.ResizeFreely)
        {
            mProcessedText = mText;
            mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);
            mWidth = Mathf.Max(Mathf.CeilToInt(mPrintedSize.x), 2);
            mHeight = Mathf.Max(Mathf.CeilToInt(mPrintedSize.y), 2);
            return;
        }
        mProcessedText = NGUIText.WrapText(mText, mWidth, ReplaceSpaceWithNewLine);
        mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);
        if (mOverflow == Overflow.ResizeHeight)
            mHeight = Mathf.Max(Mathf.CeilToInt(mPrintedSize.y), 2);
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        mChanged = true;
        ProcessText();
        if (mOverflow == Overflow.ResizeFreely) return;
        if (mOverflow != Overflow.ResizeHeight && mPrintedSize.x > 0f) mWidth = Mathf.CeilToInt(mPrintedSize.x);
        if (mPrintedSize.y > 0f) mHeight = Mathf.CeilToInt(mPrintedSize.y);
    }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0;
    public int y = 0;
    public int width = 0;
    public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public Texture texture
    {
        get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        for (int i = 0; i < spriteList.Count; ++i)
        {
            UISpriteData sd = spriteList[i];
            if (sd != null && sd.name == name) return sd;
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    // Project addition: the atlas this sprite uses, by name, loaded lazily by the panel.
    public string RecordAtlasName = "";

    protected UIAtlas mAtlas;
    protected string mSpriteName = "";
    protected Type mType = Type.Simple;
    protected float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType != Type.Simple && mType != Type.Filled) return;
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        // The sprite's bare size from its data is used. NGUI also adds the sprite's padding and
        // scales by the atlas pixel size.
        mWidth = sd.width;
        mHeight = sd.height;
    }
}

public class UITexture : UIWidget
{
    protected Texture mTexture;
    protected Material mMaterial;
    protected Shader mShader;
    protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
        set { mTexture = value; }
    }

    public Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    public Shader shader
    {
        get { return mShader != null ? mShader : (mMaterial != null ? mMaterial.shader : null); }
        set { mShader = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null) return;
        mWidth = Mathf.RoundToInt(tex.width * mRect.width);
        mHeight = Mathf.RoundToInt(tex.height * mRect.height);
    }
}
