/*
 * Wraps the NGUI UITexture on this element's object and adds optional behaviours. Drag-to-rotate
 * works through SpinWithMouse and a BoxCollider, and clicks and long presses through ButtonEvent
 * and UIPressingItem. Assigned textures can be fitted while keeping their aspect ratio. Init
 * records the widget's size as the box that NeedPerfect fits textures into, and the Size setter
 * replaces that box. CheckDrag runs again after a texture or drag target changes, so the collider
 * is enabled only while the spinner has a target.
 */
using UnityEngine;

public class CUITexture : CElementBase
{
    private UITexture uiTexture;
    private Shader mShader;

    private SpinWithMouse spin;
    private BoxCollider collider;
    /// <summary>
    /// Last value given to Drag; only DragControl acts on it.
    /// </summary>
    private bool bDrag = false;


    public TextrueClickDelegate m_ClickDelegate;
    private TextrueDurationPressDelegate m_DurationPressDelegate;

    /// <summary>
    /// Filled lazily by MyPressing when still null.
    /// </summary>
    public UIPressingItem pressItem;

    private ButtonEvent m_event;
    public CUITexture()
    { }

    public override void Init()
    {
        base.Init();
        if (MyTexture != null)
        {
            // These become the box that aspect fitting uses when NeedPerfect is set.
            m_orignWidth = MyTexture.width;
            m_orignHeight = MyTexture.height;
        }
    }
    private void DragControl(bool drag)
    {
        if (drag)
        {
            collider = m_Obj.GetComponent<BoxCollider>();
            if (null == collider)
            {
                collider = m_Obj.AddComponent<BoxCollider>();
            }
            // The collider ends up sized to the widget's width and height, with depth 1.
            Bounds b = collider.bounds;
            b.size = new Vector3(Size.x, Size.y, 1);
            collider.size = b.size;

            spin = m_Obj.GetComponent<SpinWithMouse>();
            if (null == spin)
            {
                spin = m_Obj.AddComponent<SpinWithMouse>();

            }
            // Without a target the spinner is disabled, but the collider stays enabled.
            if (spin.target == null)
            {
                MyLog.LogWarning("the spin target is null  ,can't drag");
                spin.enabled = false;
            }
        }
        else
        {
            // Turning drag off adds a collider if none exists and then disables it.
            collider = m_Obj.GetComponent<BoxCollider>();
            if (null == collider)
            {
                collider = m_Obj.AddComponent<BoxCollider>();
            }
            collider.enabled = drag;
        }
    }

    void CheckDrag()
    {
        // Leaves everything as it is unless both a BoxCollider and a SpinWithMouse are present.
        collider = m_Obj.GetComponent<BoxCollider>();
        if (null == collider)
        {
            return;
        }

        spin = m_Obj.GetComponent<SpinWithMouse>();
        if (null == spin)
        {
            return;
        }

        if (spin.target == null)
        {
            MyLog.LogWarning("the spin target is null  ,can't drag");
            collider.enabled = false;
        }
        else
        {
            collider.enabled = true;
            spin.enabled = true;
        }
    }

    public void SetClickDelegate(TextrueClickDelegate clickDelegate)
    {
        // Event adds a ButtonEvent on first use. Clicks are routed through ClickCallback so the
        // delegate receives this texture.
        Event.ClickCallback = ClickCallback;
        m_ClickDelegate = clickDelegate;
    }
    /// <summary>
    /// 点击callback
    /// </summary>
    private void ClickCallback()
    {
        if (m_ClickDelegate != null)
        {
            m_ClickDelegate(this);
        }
    }

    public void SetDurationPressDelegate(TextrueDurationPressDelegate durationPressDelegate)
    {
        Event.DurationPressCallBack = DurationPressCallBack;
        m_DurationPressDelegate = durationPressDelegate;
    }

    private void DurationPressCallBack()
    {
        if (m_DurationPressDelegate != null)
        {
            // Each press callback passes the pressing component's bValue along with this texture.
            m_DurationPressDelegate(this, MyPressing.bValue);
        }
    }

    UIPressingItem MyPressing
    {
        get
        {
            if (m_Obj != null && null == pressItem)
            {
                pressItem = m_Obj.GetComponent<UIPressingItem>();
                if (null == pressItem)
                {
                    pressItem = m_Obj.AddComponent<UIPressingItem>();
                }
            }

            return pressItem;
        }
    }

    /// <summary>
    /// 更换当前贴图
    /// </summary>
    /// <param name="renderTarget"></param>
    public void SetTexture(Texture renderTarget)
    {
        MyTexture.mainTexture = renderTarget;
        // CheckDrag follows, so the collider state matches whether the spinner has a target.
        CheckDrag();
    }
    private int m_orignWidth;
    private int m_orignHeight;
    private bool m_bNeedPerfect;
    public Texture texture
    {
        get
        {
            return MyTexture.mainTexture;
        }
        set
        {
            MyTexture.mainTexture = value;

            // Fits the texture into the recorded box, keeping its aspect; NeedPerfect must be set
            // before assigning. A landscape texture fills the width: a 200 by 200 box and a 400 by
            // 100 texture give height 200 * 100 / 400 = 50 and width 200. Integer division
            // truncates.
            if (value != null && m_bNeedPerfect)
            {
                MyTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;

                if (value.width > value.height)
                {
                    MyTexture.height = (m_orignWidth * value.height) / value.width;

                    MyTexture.width = m_orignWidth;
                }
                else
                {
                    // A square or portrait texture fills the height instead; a 200 by 200 box and
                    // a 100 by 400 texture give width 50.
                    MyTexture.width = (m_orignHeight * value.width) / value.height;
                    MyTexture.height = m_orignHeight;
                }
            }
        }
    }

    /// <summary>
    /// 材质
    /// </summary>
    public Material Material
    {
        get
        {
            return MyTexture.material;
        }
        set
        {
            MyTexture.material = value;
        }
    }

    public void ResetTexture()
    {
        MyTexture.mainTexture = null;
    }
    public void MakePixelPerfect()
    {
        MyTexture.MakePixelPerfect();
    }


    /// <summary>
    /// 灰度化处理
    /// </summary>
    /// <param name="bGray"></param>
    public void SetGrayscale(bool bGray)
    {
        if (bGray)
        {
            MyTexture.color = new Color(0f, MyTexture.color.g, MyTexture.color.b, MyTexture.color.a);
        }
        else
        {
            MyTexture.color = new Color(1f, MyTexture.color.g, MyTexture.color.b, MyTexture.color.a);
        }
    }

    /// <summary>
    /// 材质颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        // Unlike CSprite.SetSpriteColor, each channel, alpha included, is rescaled from 0 to 255
        // on its own and only when it exceeds 1. For example, (255, 0.5, 0, 1) becomes (1, 0.5, 0,
        // 1).
        if (color.r > 1f)
        {
            color.r = color.r / 255f;
        }
        if (color.g > 1f)
        {
            color.g = color.g / 255f;
        }
        if (color.b > 1f)
        {
            color.b = color.b / 255f;
        }
        if (color.a > 1f)
        {
            color.a = color.a / 255f;
        }
        MyTexture.color = color;
    }
    private ButtonEvent Event
    {
        get
        {
            if (m_event == null)
            {
                m_event = m_Obj.GetComponent<ButtonEvent>();
                if (null == m_event)
                {
                    m_event = m_Obj.AddComponent<ButtonEvent>();
                }
            }
            return m_event;
        }
    }

    /// <summary>
    /// UV坐标
    /// </summary>
    public Rect uvRect
    {
        set
        {
            MyTexture.uvRect = value;
        }
    }
    /// <summary>
    /// 控件大小
    /// </summary>
    public Vector2 Size
    {
        get
        {
            Vector2 temp = Vector2.one;
            temp.x = MyTexture.width;
            temp.y = MyTexture.height;
            return temp;
        }
        set
        {
            MyTexture.width = (int)value.x;
            MyTexture.height = (int)value.y;
            // Setting the size also replaces the box used for aspect fitting.
            m_orignWidth = MyTexture.width;
            m_orignHeight = MyTexture.height;
        }
    }
    /// <summary>
    /// 材质shader，可以调试参数
    /// </summary>
    public Shader SetShader
    {
        set
        {
            MyTexture.shader = value;
        }
    }
    /// <summary>
    /// 是否可以拖动
    /// </summary>
    public bool Drag
    {
        get
        {
            return bDrag;
        }

        set
        {
            bDrag = value;
            DragControl(bDrag);
        }
    }

    /// <summary>
    /// depth 深度
    /// </summary>
    public int Depth
    {
        get
        {
            return MyTexture.depth;
        }

        set
        {
            MyTexture.depth = value;
        }
    }

    /// <summary>
    /// 拖拽目标
    /// </summary>
    public Transform DragTarget
    {
        get
        {
            // spin is assigned only by DragControl or CheckDrag, so one of them must have found or
            // added a SpinWithMouse before this is used. Without a target, the spinner's own
            // transform is returned.
            if (spin.target != null)
            {
                return spin.target;
            }
            return spin.gameObject.transform;
        }
        set
        {
            if (spin.target != value)
            {
                spin.target = value;
            }
            // Re-evaluates the collider after a target change, enabling it and the spinner once a
            // target exists.
            CheckDrag();
        }
    }
    /// <summary>
    /// 获取
    /// </summary>
    public UITexture MyTexture
    {
        get
        {
            // Looked up on first access while the object exists. If no UITexture is found it stays
            // null and the lookup is retried.
            if (null == uiTexture && m_Obj != null)
            {
                uiTexture = m_Obj.GetComponent<UITexture>();
            }

            return uiTexture;
        }
    }

    public bool NeedPerfect
    {
        set
        {
            m_bNeedPerfect = value;
        }
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    /// <param name="aplha"></param>
    public void SetAlpha(float aplha)
    {
        MyTexture.alpha = aplha;
    }

    public float PressTime
    {
        get
        {
            // Reading or writing the press timing adds a UIPressingItem if the object lacks one.
            return MyPressing.pressTime;
        }
        set
        {
            MyPressing.pressTime = value;
        }
    }
    public float IntervalTime
    {
        get
        {
            return MyPressing.intervalTime;
        }
        set
        {
            MyPressing.intervalTime = value;
        }
    }
}
