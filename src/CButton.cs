/*
 * Wraps a button GameObject (m_Obj) and adds NGUI and project components only when needed:
 * ButtonEvent for clicks and sound, UIPressingItem for long presses, UIDragDropItemExtend for drag
 * and drop, and a BoxCollider for hit areas. Each callback from those components comes back
 * through a private method, which adds this button as the sender and forwards to the delegate the
 * caller set. Greying out saves the UIButton's colours and restores them later.
 */
using UnityEngine;

public class CButton : CElementBase
{
    ClickDelegate m_ClickDelegate;
    ButtonEvent m_event;

    DurationPressDelegate m_DurationPressDelegate;

    /// <summary>
    /// Returns null until Event has been accessed, since this getter does not create the
    /// ButtonEvent.
    /// </summary>
    public Camera UiCamera
    {
        get
        {
            if (null != m_event)
                return m_event.UiCamera;

            return null;
        }
    }

    private UILabel uiLabel;
    private UIButton uiButton;
    private UISprite uiSprite;

    public UIPressingItem pressItem;
    
    public bool Enabled
    {
        get
        {
            return this.MyButton.isEnabled;
        }
        set
        {
            this.MyButton.isEnabled = value;
        }
    }

    /// <summary>
    /// Routes ButtonEvent clicks to OnClick, which calls OnceClick and then clickDelegate. A
    /// full-screen button gets a screen-covering collider and no sound id; otherwise an index of 0
    /// is replaced by the default 1041.
    /// </summary>
    public void SetClickDelegate(ClickDelegate clickDelegate, uint uisoundindex = 0,bool fullScreen = false, bool bButtonScale = true)
    {
        this.Event.ParentPanel = this.ParentPanel;
        this.Event.ClickCallback = OnClick;
        this.Event.bButtonScale = bButtonScale;

        if (fullScreen)
        {
            SetFullScreenButton();
        }
        else
        {
            if (uisoundindex == 0) m_audioSoundId = 1041;
            else m_audioSoundId = uisoundindex;
            this.Event.m_audioSoundId = m_audioSoundId;
        }

        this.m_ClickDelegate = clickDelegate;
    }

    /// <summary>
    /// The long-press value passed on is read from UIPressingItem.bValue, and MyPressing adds that
    /// component to the object if it is missing.
    /// </summary>
    public void SetDurationPressDelegate(DurationPressDelegate durationPressDelegate)
    {
        this.Event.DurationPressCallBack = DurationPressCallBack;
        this.m_DurationPressDelegate = durationPressDelegate;
    }

    /// <summary>
    /// Finds or adds the UIPressingItem once; with no m_Obj it returns whatever pressItem already
    /// holds.
    /// </summary>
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
    /// Finds or adds the ButtonEvent on first access, so m_Obj must be set by then.
    /// </summary>
    public ButtonEvent Event
    {
        get
        {
            if (null == m_event)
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
    /// Has no effect until the ButtonEvent exists, so call it after SetClickDelegate or an access
    /// to Event.
    /// </summary>
    public void EnableAudio(bool enable)
    {
        if(m_event != null)
        m_event.bplayAudio = enable;
    }

    /// <summary>
    /// OnceClick, from the base class, runs before the caller's delegate.
    /// </summary>
    private void OnClick()
    {
        if(this.OnceClick != null)
            this.OnceClick(this);

        if (m_ClickDelegate != null)
            m_ClickDelegate(this);
    }

    private void DurationPressCallBack()
    {
        if (m_DurationPressDelegate != null)
            m_DurationPressDelegate(this, MyPressing.bValue);
    }

    OnButtonDragDropStartDelegate DragDropStartDelegate;
    OnButtonDragDropMoveDelegate DragDropMoveDelegate;
    OnButtonDragDropReleaseDelegate DragDropReleaseDelegate;

    UIDragDropItemExtend drag;
    /// <summary>
    /// Each drag setter resets the restriction to Vertical, so set RestrictionType after calling
    /// them.
    /// </summary>
    public void SetDragDropStart(OnButtonDragDropStartDelegate OnDragDropStart)
    {
        AddDragDropComponent();
        this.drag.restriction = UIDragDropItem.Restriction.Vertical;
        drag.DragDropStartCallBack = DragDropStartCallBack;
        DragDropStartDelegate = OnDragDropStart;
    }

    public void SetDragDropMove(OnButtonDragDropMoveDelegate OnDragDropMove)
    {
        AddDragDropComponent();
        this.drag.restriction = UIDragDropItem.Restriction.Vertical;
        drag.DragDropMoveCallBack = DragDropMoveCallBack;
        DragDropMoveDelegate = OnDragDropMove;
    }

    public void SetDragDropRelease(OnButtonDragDropReleaseDelegate OnDragDropRelease)
    {
        AddDragDropComponent();
        this.drag.restriction = UIDragDropItem.Restriction.Vertical;
        drag.DragDropReleaseCallBack = DragDropReleaseCallBack;
        DragDropReleaseDelegate = OnDragDropRelease;
    }

    /// <summary>
    /// Reuses a UIDragDropItemExtend already on the object or adds one; nothing happens without
    /// m_Obj.
    /// </summary>
    private void AddDragDropComponent()
    {
        if (drag == null && m_Obj != null)
        {
            drag = m_Obj.GetComponent<UIDragDropItemExtend>();
            if (null == drag)
            {
                drag = m_Obj.AddComponent<UIDragDropItemExtend>();
            }
        }
    }

    /// <summary>
    /// Null until a drag setter, or the DragPrefab or RestrictionType getter, has created the
    /// component.
    /// </summary>
    public UIDragDropItemExtend GetDragComponent()
    {
        if (drag != null)
        {
            return drag;
        }
        MyLog.LogError("Drag Drop Item component is null ");
        return null;
    }

    /// <summary>
    /// Forwards to the caller's delegate with this button and drag.pressValue added alongside the
    /// clone.
    /// </summary>
    private void DragDropStartCallBack(GameObject clone)
    {
        if (DragDropStartDelegate != null)
            DragDropStartDelegate(this, drag.pressValue, clone);
    }

    private void DragDropMoveCallBack(Vector3 delta, GameObject clone = null)
    {
        if (DragDropMoveDelegate != null)
            DragDropMoveDelegate(this, drag.pressValue, delta, clone);
    }

    private void DragDropReleaseCallBack(GameObject surface = null, GameObject clone = null)
    {
        if (DragDropReleaseDelegate != null)
            DragDropReleaseDelegate(this, drag.pressValue, surface, clone);
    }
    
    /// <summary>
    /// Passing true adds a collider, which starts enabled, or re-enables the existing one; passing
    /// false only disables an existing collider and never adds one.
    /// </summary>
    public void EnabledEvent(bool click)
    {
        BoxCollider box = m_Obj.GetComponent<BoxCollider>();
        if (click)
        {
            if (null == box)
            {
                box = m_Obj.AddComponent<BoxCollider>();
            }
            else
            {
                box.enabled = click;
            }
        }
        else
        {
            if (null != box)
            {
                box.enabled = click;
            }
        }
    }

    /// <summary>
    /// Makes the sprite and a trigger collider cover the whole screen, so a tap anywhere lands on
    /// this button. The size comes from the AnchorCamera on the root's UICamera child, converted to
    /// the local scale of the sprite's parent and rounded up; without that camera a fixed oversize
    /// is used. Without a sprite, only the collider is added, at its default size.
    /// </summary>
    private void SetFullScreenButton()
    {
        BoxCollider box = m_Obj.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = m_Obj.AddComponent<BoxCollider>();
        }

        UISprite uisprite = MySprite;
        if (uisprite != null)
        {
            UIRoot root =  uisprite.root;
            GameObject chapterPanel = root.gameObject;

            AnchorCamera camera = chapterPanel.transform.Find("UICamera").GetComponent<AnchorCamera>();
            if (camera != null)
            {
                Vector3 screenRatio = camera.GetFullScreenScale();
                Vector3 localSize = camera.WorldScaleToLoaclScale(uisprite.transform.parent, screenRatio);
                uisprite.width = Mathf.CeilToInt(localSize.x);
                uisprite.height = Mathf.CeilToInt(localSize.y);
                box.size = localSize;
            }
            else
            {
                // Fallback sizes: under 1024 pixels wide a fixed 1524 by 1068; otherwise the
                // screen plus 500 and 300, so a 1280 by 720 screen gives 1780 by 1020.
                if (Screen.width < 1024)
                {
                    uisprite.width = 1524;
                    uisprite.height = 1068;
                    box.size = new Vector3(1524, 1068);
                }
                else
                {
                    uisprite.width = Screen.width+500;
                    uisprite.height = Screen.height+300;
                    box.size = new Vector3(Screen.width + 500, Screen.height + 300);
                }
            }
            box.isTrigger = true;
        }
    }

    /// <summary>
    /// Only enlarges the collider, to 1000 beyond the screen size each way, and leaves the sprite
    /// as it is.
    /// </summary>
    public virtual void SetFullScreenCollider()
    {
        BoxCollider box = m_Obj.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = m_Obj.AddComponent<BoxCollider>();
        }
        box.size = new Vector3(Screen.width + 1000, Screen.height + 1000);
    }
	
	/// <summary>
	/// Greying saves the button's four state colours and then replaces them with grey. Ungreying
	/// writes the saved colours back and sets the sprite to white rather than to any earlier
	/// colour.
	/// </summary>
	public void SetGrayscale(bool bGray)
	{
		if (this.MyButton == null)return;
		if (bGray)
		{
			if (this.MyButton.defaultColor != grey)
			{
				this.defaultColor = this.MyButton.defaultColor;
				this.disabledColor = this.MyButton.disabledColor;
				this.hover = this.MyButton.hover;
				this.pressed = this.MyButton.pressed;
			}
			this.MyButton.defaultColor = grey;
			this.MyButton.disabledColor = grey;
			this.MyButton.hover = grey;
			this.MyButton.pressed = grey;
		}
		else
		{
			// grey has a red of 0, so any saved colour with no red comes back with red 1.
			if (defaultColor.r <= 0f) defaultColor.r = 1f;
			if (disabledColor.r <= 0f) disabledColor.r = 1f;
			if (hover.r <= 0f) hover.r = 1f;
			if (pressed.r <= 0f) pressed.r = 1f;
			this.MyButton.defaultColor = defaultColor;
			this.MyButton.disabledColor = disabledColor;
			this.MyButton.hover = hover;
			this.MyButton.pressed = pressed;
		}
		
		if( MySprite != null )
		{	
			if (bGray)
				MySprite.color = grey;
			else
				MySprite.color = Color.white;
		}
		// Refreshes the button so the new colours show.
		MyButton.UpdateColor(true, true);
	}

    public override string Text
    {
        get
        {
            return this.MyLabel.text;
        }
        set
        {
            this.MyLabel.text = value;
        }
    }

    /// <summary>
    /// Setting the depth needs a parent panel; the label goes one above the sprite so the text
    /// draws over it.
    /// </summary>
    public int Depth
    {
        get
        {
            return this.MySprite.depth;
        }
        set
        {
            if (null != this.m_parentPanel)
            {
                this.MySprite.depth = value;
                if (null != this.MyLabel)
                {
                    this.MyLabel.depth = value + 1;
                }
            }
        }
    }

    /// <summary>
    /// Both press timings live on UIPressingItem, which is added to the object if missing.
    /// </summary>
    public float PressTime
    {
        get
        {
            return this.MyPressing.pressTime;
        }
        set
        {
            this.MyPressing.pressTime = value;
        }
    }

    public float IntervalTime
    {
        get
        {
            return this.MyPressing.intervalTime;
        }
        set
        {
            this.MyPressing.intervalTime = value;
        }
    }

    public UILabel MyLabel
    {
        get
        {
            if (null == this.uiLabel)
            {
                this.uiLabel = UITool.GetUILabel(m_Obj);
            }

            return this.uiLabel;
        }
    }

    public UIButton MyButton
    {
        get
        {
            if (null == this.uiButton)
            {
                this.uiButton = m_Obj.GetComponent<UIButton>();
            }

            return this.uiButton;
        }
    }

    /// <summary>
    /// Searches the object and its children, inactive ones included, and caches the first sprite; a
    /// null result is looked up again on the next access.
    /// </summary>
    public UISprite MySprite
    {
        get
        {
            if (null == this.uiSprite)
            {
                this.uiSprite = UITool.GetUISprite(m_Obj);
            }

            if(uiSprite == null)
                this.uiSprite = this.m_Obj.GetComponent<UISprite>();

            return this.uiSprite;
        }
    }

    /// <summary>
    /// Both a label and a sprite must exist.
    /// </summary>
    public void MakePixelPerfect()
    {
        MyLabel.MakePixelPerfect();
        MySprite.MakePixelPerfect();
    }

    /// <summary>
    /// The getter creates the drag component if needed; the setter does nothing until one exists.
    /// </summary>
    public GameObject DragPrefab
    {
        get
        {
            if (drag == null)
            {
                AddDragDropComponent();
            }
            return drag.prefab;
        }
        set
        {
            if (drag != null)
            {
                this.drag.prefab = value;
            }
        }
    }

    public UIDragDropItem.Restriction RestrictionType
    {
        get
        {
            if (drag == null)
            {
                AddDragDropComponent();
            }
            return drag.restriction;
        }
        set
        {
            if (drag != null)
            {
                this.drag.restriction = value;
            }
        }
    }
	
    /// <summary>
    /// Saved UIButton colours for SetGrayscale; if the button was never greyed, ungreying restores
    /// these defaults.
    /// </summary>
    private Color defaultColor = Color.white;
	private Color disabledColor = Color.grey;
	private Color hover = Color.white;
	private Color pressed = Color.white;
	private Color grey = new Color(0, 0.98039216f, 0.98039216f, 1f);	
    private uint m_audioSoundId;
}
