// Stand-in for the NGUI UI add-on: events (EventDelegate lists, UICamera delivering the host's clicks, presses and drags, UIEventListener, UIButton, UIButtonScale, UIPlaySound, UIToggledObjects, UIToggledComponents).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public Callback callback
    {
        get { return mCallback; }
    }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    // A callback already in the list is not added twice.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null) return null;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.mCallback != null && del.mCallback.Equals(callback)) return del;
        }
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        list.Add(ed);
        return ed;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.mCallback != null && del.mCallback.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    // Runs every callback in order; one-shot ones are dropped after they have run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                list.RemoveAt(i);
                continue;
            }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
    }

    public int eventReceiverMask = -1;
    public bool allowMultiTouch = true;

    public static UICamera current = null;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject hoveredObject = null;

    private static List<UICamera> mList = new List<UICamera>();

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    // Headless nothing is under the pointer.
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        return false;
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        // Only the object itself gets the message here, whereas NGUI also forwards it to
        // UICamera.genericEventHandler when one is set.
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // The UI camera whose event mask takes this object's layer; null when none does.
    public static UICamera FindCameraForLayer(int layer)
    {
        for (int i = 0; i < mList.Count; ++i)
        {
            UICamera cam = mList[i];
            // The layer is matched against eventReceiverMask here, whereas NGUI's
            // FindCameraForLayer tests the camera's culling mask.
            if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && (cam.eventReceiverMask & (1 << layer)) != 0)
                return cam;
        }
        return null;
    }

    // Whether NGUI's camera could hit this object: active, with an enabled collider, an enabled
    // UIButton if it has one, and on a layer some UI camera listens to (when any UI camera exists).
    public static bool CanReceive(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col == null || !col.enabled) return false;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        if (mList.Count > 0 && FindCameraForLayer(go.layer) == null) return false;
        return true;
    }

    // Host entry: a tap on the object, delivered as OnPress(true), OnPress(false) and OnClick.
    public static bool Click(GameObject go)
    {
        if (!CanReceive(go)) return false;
        BeginTouch(go);
        currentTouch.pressed = go;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        if (go.activeInHierarchy) Notify(go, "OnClick", null);
        currentTouch.pressed = null;
        EndTouch();
        return true;
    }

    // Host entry: a press held down (true) or released (false) on the object.
    public static bool Press(GameObject go, bool pressed)
    {
        if (pressed)
        {
            if (!CanReceive(go)) return false;
            BeginTouch(go);
            currentTouch.pressed = go;
            Notify(go, "OnPress", true);
            current = null;
            return true;
        }
        if (go == null) return false;
        current = FindCameraForLayer(go.layer);
        currentTouch.current = go;
        Notify(go, "OnPress", false);
        currentTouch.pressed = null;
        currentTouch.dragged = null;
        EndTouch();
        return true;
    }

    // Host entry: a drag by delta on the object; a drag on an object not held down is a whole
    // swipe (press, drag, release).
    public static bool Drag(GameObject go, Vector2 delta)
    {
        bool held = go != null && currentTouch.pressed == go;
        if (!held && !Press(go, true)) return false;
        current = FindCameraForLayer(go.layer);
        currentTouch.delta = delta;
        currentTouch.pos += delta;
        currentTouch.dragged = go;
        Notify(go, "OnDrag", delta);
        currentTouch.delta = Vector2.zero;
        if (!held) Press(go, false);
        else current = null;
        return true;
    }

    private static void BeginTouch(GameObject go)
    {
        current = FindCameraForLayer(go.layer);
        currentTouch.current = go;
        currentTouch.delta = Vector2.zero;
        hoveredObject = go;
    }

    private static void EndTouch()
    {
        currentTouch.current = null;
        current = null;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;

    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.grey;

    private bool mInit = false;
    private Color mDefaultColor = Color.white;
    private UIWidget mWidget;

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    // Enabled while the component is enabled and its collider (if any) is; a disabled button
    // gets no clicks.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            // A button with no collider counts as enabled here, whereas NGUI's UIButton counts a
            // button without any 3D or 2D collider as disabled.
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                UpdateColor(value, false);
            }
            else enabled = value;
        }
    }

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (mInit) return;
        mInit = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    // Gives the target widget the colour of the state: default when enabled, else disabled.
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        Init();
        if (mWidget == null) return;
        // The colour is set at once here and immediate is ignored, whereas NGUI tweens to it over
        // the button's duration unless immediate is true.
        mWidget.color = shouldBeEnabled ? mDefaultColor : disabledColor;
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = Vector3.one;
    public Vector3 pressed = Vector3.one;
    public float duration = 0.2f;

    private bool mStarted = false;
    private Vector3 mScale;

    private void Init()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Init();
        // On release the target returns to its rest scale and the hover scale is never used here,
        // whereas NGUI returns to the hover scale while the pointer is still over the object.
        Vector3 to = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
        TweenScale.Begin(tweenTarget.gameObject, duration, to).method = UITweener.Method.EaseInOut;
    }
}

/// <summary>
/// It plays nothing here: it has no clip or trigger, whereas NGUI's UIPlaySound plays its audio
/// clip on the chosen event.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
}

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        if (!enabled || UIToggle.current == null) return;
        bool val = UIToggle.current.value;
        for (int i = 0; i < activate.Count; ++i) NGUITools.SetActive(activate[i], val);
        for (int i = 0; i < deactivate.Count; ++i) NGUITools.SetActive(deactivate[i], !val);
    }
}

/// <summary>
/// It does nothing here, whereas NGUI's UIToggledComponents enables and disables its listed
/// components with the toggle's value.
/// </summary>
public class UIToggledComponents : MonoBehaviour
{
}
