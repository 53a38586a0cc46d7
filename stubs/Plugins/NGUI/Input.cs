// Stand-in for the NGUI UI add-on: controls (UIProgressBar, UISlider, UIScrollBar, UIToggle, UIInput, UIPopupList) keeping their values and running their change, submit and click lists.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            ForceUpdate();
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public float alpha
    {
        get
        {
            if (foregroundWidget != null) return foregroundWidget.alpha;
            if (backgroundWidget != null) return backgroundWidget.alpha;
            return 1f;
        }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }

    // Shows the value on the foreground: a filled sprite is filled that far.
    public virtual void ForceUpdate()
    {
        UISprite sprite = foregroundWidget as UISprite;
        if (sprite != null && sprite.type == UISprite.Type.Filled) sprite.fillAmount = mValue;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
    protected float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize == val) return;
            mSize = val;
            ForceUpdate();
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    private static List<UIToggle> mList = new List<UIToggle>();

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted = false;

    // Before Start the value only sets startsActive. A toggle in a group can't be switched off
    // unless optionCanBeNone: another one of the group has to be switched on.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    private void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            UIToggle[] all = mList.ToArray();
            for (int i = 0; i < all.Length; ++i)
            {
                // A toggle of a scene the host dropped (PlayerLoop.Reset sends no OnDisable) is gone.
                UIToggle other = all[i];
                if (other != this && other != null && other.group == group) other.Set(false);
            }
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public OnValidate onValidate;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Project addition: run when the input is clicked.
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected string mValue = "";

    // Setting the value filters it through onValidate (or the validation rule) and the character
    // limit, shows it on the label and runs onChange when it changed.
    public string value
    {
        get { return mValue; }
        set
        {
            string val = Filter(value ?? "");
            if (mValue == val) return;
            mValue = val;
            UpdateLabel();
            UIInput before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    // Host entry: the typed text is confirmed (the return key), running onSubmit.
    public void Submit()
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = before;
    }

    void OnClick()
    {
        if (!enabled) return;
        UIInput before = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = before;
    }

    private string Filter(string text)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            string sofar = sb.ToString();
            if (onValidate != null) c = onValidate(sofar, sofar.Length, c);
            else if (validation != Validation.None) c = Validate(sofar, c);
            if (c == 0) continue;
            sb.Append(c);
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
        }
        return sb.ToString();
    }

    private char Validate(string text, char ch)
    {
        bool digit = ch >= '0' && ch <= '9';
        bool lower = ch >= 'a' && ch <= 'z';
        bool upper = ch >= 'A' && ch <= 'Z';
        switch (validation)
        {
            case Validation.Integer:
                if (digit || (ch == '-' && text.Length == 0)) return ch;
                return (char)0;
            case Validation.Float:
                if (digit || (ch == '-' && text.Length == 0) || (ch == '.' && text.IndexOf('.') < 0)) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return digit || lower || upper ? ch : (char)0;
            case Validation.Username:
                if (upper) return (char)(ch - 'A' + 'a');
                return digit || lower || ch == '_' ? ch : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch)) return ch;
                if (ch == ' ' && text.Length > 0 && text[text.Length - 1] != ' ') return ch;
                return (char)0;
        }
        return ch;
    }

    private void UpdateLabel()
    {
        if (label == null) label = GetComponentInChildren<UILabel>(true);
        if (label == null) return;
        label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public UIAtlas atlas;
    public Font trueTypeFont;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Project addition: the atlas this list uses, by name, loaded lazily by the panel.
    public string RecordAtlasName = "";

    protected string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            UIPopupList before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    // The open drop-down: a label for each item, named by its index, as NGUI builds it.
    protected GameObject mChild;

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
    }

    // A tap opens the list; a tap on the open list closes it.
    void OnClick()
    {
        if (mChild != null) Close();
        else Show();
    }

    void Show()
    {
        if (items.Count == 0) return;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        mChild = new GameObject("Drop-down List");
        mChild.layer = gameObject.layer;
        mChild.transform.parent = panel != null ? panel.transform : transform;
        mChild.transform.position = transform.position;
        for (int i = 0; i < items.Count; ++i)
        {
            GameObject item = new GameObject(i.ToString());
            item.layer = gameObject.layer;
            item.transform.parent = mChild.transform;
            item.transform.localPosition = new Vector3(0f, -20f * i, 0f);
            item.AddComponent<UILabel>().text = items[i];
            NGUITools.AddWidgetCollider(item);
            item.AddComponent<UIEventListener>().onClick = OnItemClick;
        }
    }

    void Close()
    {
        if (mChild != null) Object.Destroy(mChild);
        mChild = null;
    }

    // Choosing an item closes the list and sets the value, which fires onChange.
    void OnItemClick(GameObject go)
    {
        string item = go.GetComponent<UILabel>().text;
        Close();
        value = item;
    }
}
