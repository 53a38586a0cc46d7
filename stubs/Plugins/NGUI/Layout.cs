// Stand-in for the NGUI UI add-on: layout and scrolling (UIGrid, UIScrollView, UIDragScrollView, UICenterOnChild, SpringPanel, UIDragDropItem) moving transforms and clip offsets headless.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Lays the children out in cells, row by row (Horizontal) or column by column (Vertical),
    // maxPerLine to a line (0: one line), sorted by name when sorted is set.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        // Names are compared ordinally here, while NGUI's UIGrid sorts by name with
        // string.Compare, which is culture-aware, so mixed-case or accented names can come out in
        // another order.
        if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public Movement movement = Movement.Horizontal;
    /// <summary>
    /// No scroll bars exist in this stub and nothing reads this setting, whereas NGUI's
    /// UIScrollView uses it to show or hide its horizontal and vertical scroll bars.
    /// </summary>
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public bool disableDragIfFits = false;
    public bool restrictWithinPanel = true;
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;
    public OnDragFinished onDragFinished;

    // Project change: subclasses read the cached transform.
    protected Transform mTrans;
    protected UIPanel mPanel;

    private bool mPressed = false;
    private bool mDragged = false;

    void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
    }

    private void Cache()
    {
        if (mTrans == null) mTrans = transform;
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
    }

    // The content's bounds in the panel's space.
    public Bounds bounds
    {
        get
        {
            Cache();
            return NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
        }
    }

    // Moves the content by relative: the panel moves and its clip area moves back, so the view
    // stays where it is and the children slide through it.
    public virtual void MoveRelative(Vector3 relative)
    {
        Cache();
        mTrans.localPosition += relative;
        if (mPanel != null)
        {
            Vector2 co = mPanel.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            mPanel.clipOffset = co;
        }
    }

    // Project change: called by SpringPanel after each step it moved the content.
    public virtual void AdjustSpring(Vector3 relative)
    {
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // Puts the content's top-left corner at the clip area's top-left corner.
    public void ResetPosition()
    {
        Cache();
        Bounds b = bounds;
        if (b.size.x == 0f && b.size.y == 0f) return;
        Vector4 clip = mPanel != null ? mPanel.finalClipRegion : Vector4.zero;
        Vector3 offset = Vector3.zero;
        if (movement != Movement.Vertical) offset.x = (clip.x - clip.z * 0.5f) - b.min.x;
        if (movement != Movement.Horizontal) offset.y = (clip.y + clip.w * 0.5f) - b.max.y;
        currentMomentum = Vector3.zero;
        DisableSpring();
        if (offset.sqrMagnitude > 0f) MoveRelative(offset);
    }

    // The move that would bring the content back inside the clip area (top-left when it fits).
    private Vector3 ConstrainOffset()
    {
        Bounds b = bounds;
        Vector4 clip = mPanel != null ? mPanel.finalClipRegion : Vector4.zero;
        Vector3 offset = Vector3.zero;
        if (b.size.x == 0f && b.size.y == 0f) return offset;
        if (movement != Movement.Vertical)
        {
            float cmin = clip.x - clip.z * 0.5f;
            float cmax = clip.x + clip.z * 0.5f;
            if (b.size.x <= clip.z || b.min.x > cmin) offset.x = cmin - b.min.x;
            else if (b.max.x < cmax) offset.x = cmax - b.max.x;
        }
        if (movement != Movement.Horizontal)
        {
            float cmin = clip.y - clip.w * 0.5f;
            float cmax = clip.y + clip.w * 0.5f;
            if (b.size.y <= clip.w || b.max.y < cmax) offset.y = cmax - b.max.y;
            else if (b.min.y > cmin) offset.y = cmin - b.min.y;
        }
        return offset;
    }

    public bool RestrictWithinBounds(bool instant)
    {
        Cache();
        if (mPanel == null || mPanel.clipping == UIDrawCall.Clipping.None) return false;
        Vector3 offset = ConstrainOffset();
        if (offset.sqrMagnitude < 0.0001f) return false;
        if (instant)
        {
            MoveRelative(offset);
            currentMomentum = Vector3.zero;
        }
        else SpringPanel.Begin(gameObject, mTrans.localPosition + offset, 13f);
        return true;
    }

    private bool ContentFits()
    {
        Bounds b = bounds;
        Vector4 clip = mPanel != null ? mPanel.finalClipRegion : Vector4.zero;
        if (movement == Movement.Horizontal) return b.size.x <= clip.z;
        if (movement == Movement.Vertical) return b.size.y <= clip.w;
        return b.size.x <= clip.z && b.size.y <= clip.w;
    }

    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        Cache();
        if (pressed)
        {
            mPressed = true;
            mDragged = false;
            currentMomentum = Vector3.zero;
            DisableSpring();
            return;
        }
        mPressed = false;
        if (restrictWithinPanel && currentMomentum.sqrMagnitude < 0.0001f) RestrictWithinBounds(false);
        if (mDragged && onDragFinished != null) onDragFinished();
        mDragged = false;
    }

    // Drags the content by the current touch's delta, along the allowed axis.
    public void Drag()
    {
        if (!enabled || !gameObject.activeInHierarchy || !mPressed) return;
        Cache();
        if (disableDragIfFits && ContentFits()) return;
        // The touch's raw screen delta becomes the move. NGUI's UIScrollView instead casts the
        // touch onto the panel's plane and takes the difference of the hit points. There the
        // content follows the pointer at the camera's scale, not in screen pixels.
        Vector2 delta = UICamera.currentTouch.delta;
        Vector3 offset = new Vector3(delta.x, delta.y, 0f);
        if (movement == Movement.Horizontal) offset.y = 0f;
        else if (movement == Movement.Vertical) offset.x = 0f;
        if (offset.sqrMagnitude == 0f) return;
        mDragged = true;
        currentMomentum = Vector3.Lerp(currentMomentum, currentMomentum + offset * (0.01f * momentumAmount), 0.67f);
        MoveRelative(offset);
    }

    // After a release the content keeps sliding by its momentum, which fades over a few frames;
    // then it springs back inside the clip area.
    void LateUpdate()
    {
        if (mPressed) return;
        if (currentMomentum.sqrMagnitude < 0.0001f)
        {
            currentMomentum = Vector3.zero;
            return;
        }
        Cache();
        Vector3 step = currentMomentum * Mathf.Clamp01(9f * RealTime.deltaTime);
        currentMomentum -= step;
        MoveRelative(step);
        if (currentMomentum.sqrMagnitude < 0.0001f)
        {
            currentMomentum = Vector3.zero;
            if (restrictWithinPanel) RestrictWithinBounds(false);
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (enabled && scrollView != null) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && scrollView != null) scrollView.Drag();
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    private UIPanel mPanel;
    private UIScrollView mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIScrollView>();
    }

    // Each frame the content closes a share of the way to the target; at the target it stops and
    // runs onFinished.
    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        if (mDrag == null) mDrag = GetComponent<UIScrollView>();
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        Vector3 offset = after - before;
        t.localPosition = after;
        if (mPanel != null)
        {
            Vector2 co = mPanel.clipOffset;
            co.x -= offset.x;
            co.y -= offset.y;
            mPanel.clipOffset = co;
        }
        if (mDrag != null) mDrag.AdjustSpring(offset);
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    private UIScrollView mScrollView;

    void OnEnable()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView != null) mScrollView.onDragFinished = OnDragFinished;
    }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    // Centres on the active child nearest the middle of the clip area.
    public void Recenter()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView == null) return;
        UIPanel panel = mScrollView.GetComponent<UIPanel>();
        Transform pt = mScrollView.transform;
        Vector4 clip = panel != null ? panel.finalClipRegion : Vector4.zero;
        Vector3 centre = new Vector3(clip.x, clip.y, 0f);
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector3 local = pt.InverseTransformPoint(t.position);
            float d = (new Vector3(local.x, local.y, 0f) - centre).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = t;
            }
        }
        if (closest != null) CenterOn(closest);
    }

    // Springs the scroll view so that target sits in the middle of the clip area.
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView == null) return;
        UIPanel panel = mScrollView.GetComponent<UIPanel>();
        Transform pt = mScrollView.transform;
        Vector4 clip = panel != null ? panel.finalClipRegion : Vector4.zero;
        Vector3 local = pt.InverseTransformPoint(target.position);
        Vector3 offset = new Vector3(local.x - clip.x, local.y - clip.y, 0f);
        if (mScrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        else if (mScrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
        offset = Vector3.Scale(offset, pt.localScale);
        mScrollView.currentMomentum = Vector3.zero;
        SpringPanel.Begin(pt.gameObject, pt.localPosition - offset, springStrength);
    }
}

/// <summary>
/// This stub holds only the restriction setting and does nothing on press, drag or drop. NGUI's
/// UIDragDropItem moves the item with the touch and drops it onto whatever it is released over.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }

    public Restriction restriction = Restriction.None;
}
