/*
 * Wraps an NGUI UIToggle on the element's GameObject and relays its events to delegates supplied
 * by the caller, each handler receiving this wrapper and usually the current checked value. The
 * components it needs are looked up on first use and cached, and ButtonEvent, UIDragDropItemExtend
 * and UIPressingItem are added when absent. Each setter registers a private callback on the
 * component and stores the delegate, and that callback forwards only when the delegate is set.
 * Setting IsChecked also shows or hides the linked activate and deactivate lists through
 * ToggleObj.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCheckbox : CElementBase
{

    private UIToggle uiCheckbox = null;
	private ButtonEvent m_event = null;
	public UIPressingItem pressItem;
	CheckboxClickDelegate m_ClickDelegate = null;
	OnCheckBoxStateChange m_stateChangeDelegate = null;
	OnCheckBoxDragDropStartDelegate DragDropStartDelegate = null;
	OnCheckBoxDragDropMoveDelegate DragDropMoveDelegate = null;
	OnCheckBoxDragDropReleaseDelegate DragDropReleaseDelegate = null;
	CheckboxDurationPressDelegate m_DurationPressDelegate = null;

	UIDragDropItemExtend drag = null;
	
	private BoxCollider collider=null;
	private UIToggledObjects toggledObj = null;


    private uint m_uiSoundId;
    /// <summary>
    /// IsStartCheck starts true and is cleared by OnTransit the first time a state-change delegate
    /// runs.
    /// </summary>
    public CCheckbox()
    {

        IsStartCheck = true;


    }

    /// <summary>
    /// Subscribes OnTransit to the toggle's onChange and places the toggle in the given radio group
    /// by the enum's integer value. A uisoundid of 0 selects the built-in default id, which is only
    /// stored here.
    /// </summary>
    public void SetStateChange(OnCheckBoxStateChange onStateChange, eToggleGroup group = eToggleGroup.None,uint uisoundid =0 )
    {
        if (uisoundid == 0)
        {
            m_uiSoundId = 1241u;
        }
        else
        {
            m_uiSoundId = uisoundid;
        }
        EventDelegate.Add(MyCheckBox.onChange, OnTransit);
        m_stateChangeDelegate = onStateChange;
        MyCheckBox.group = (int)group;
        
    }
    /// <summary>
    /// Reuses or adds a ButtonEvent, points its ClickCallback at this wrapper and copies the
    /// resolved sound id onto it, 0 again meaning the default. This does not fill m_event, so Event
    /// looks the same component up on its first access.
    /// </summary>
    public void SetClickDelegate(CheckboxClickDelegate clickDelegate = null, uint uisoundid = 0)
    {
		// send event
		ButtonEvent eve = m_Obj.GetComponent<ButtonEvent>();
		
		if(null == eve)
		{
			eve = m_Obj.AddComponent<ButtonEvent>();
		}

		eve.ClickCallback = ClickCallback;

		m_ClickDelegate = clickDelegate;   

        if (uisoundid == 0)
        {
            m_uiSoundId = 1241u;
        }
        else
        {
            m_uiSoundId = uisoundid;
        }
        eve.m_audioSoundId = m_uiSoundId;
    }

	public void SetDragDropStart(OnCheckBoxDragDropStartDelegate OnDragDropStart)
	{
		// Each drag setter makes sure the drag component exists and limits dragging to the
		// vertical axis before wiring its callback, so any of them can be called first.
		AddDragDropComponent();
		drag.restriction = UIDragDropItem.Restriction.Vertical;
		drag.DragDropStartCallBack = DragDropStartCallBack;
		DragDropStartDelegate = OnDragDropStart;
	}
	public void SetDragDropMove(OnCheckBoxDragDropMoveDelegate OnDragDropMove)
	{
		AddDragDropComponent();
		drag.restriction = UIDragDropItem.Restriction.Vertical;
		drag.DragDropMoveCallBack = DragDropMoveCallBack;
		DragDropMoveDelegate = OnDragDropMove;
	}
	public void SetDragDropRelease(OnCheckBoxDragDropReleaseDelegate OnDragDropRelease)
	{
		AddDragDropComponent();
		drag.restriction = UIDragDropItem.Restriction.Vertical;
		drag.DragDropReleaseCallBack = DragDropReleaseCallBack;
		DragDropReleaseDelegate = OnDragDropRelease;
	}
	/// <summary>
	/// The long-press hook goes on the ButtonEvent returned by Event, which creates the component
	/// if needed.
	/// </summary>
	public void SetDurationPressDelegate(CheckboxDurationPressDelegate durationPressDelegate)
	{
		Event.DurationPressCallBack = DurationPressCallBack ;
		m_DurationPressDelegate = durationPressDelegate;
	}
	void DurationPressCallBack()
	{
		if(m_DurationPressDelegate != null)
		{
			// Forwards the UIPressingItem's bValue, not the toggle state. MyPressing adds that
			// component if it is missing.
			m_DurationPressDelegate(this,MyPressing.bValue);
		}
	}
	/// <summary>
	/// Only returns the cached component and never creates one, unlike DragPrefab, so it logs and
	/// returns null until a drag setter or DragPrefab has run.
	/// </summary>
	public UIDragDropItemExtend GetDragComponent()
	{
		if(drag != null)
			return drag;
		MyLog.LogError("Drag Drop Item component is null ");
		return null;
	}
	
    public override string Text
    {
        get
        {
            return MyUILabel.text;
        }
        set
        {
            MyUILabel.text = value;
        }
    }
    /// <summary>
    /// Reads the uiCheckbox field directly rather than MyCheckBox, so MyCheckBox must have been
    /// accessed once before this is used.
    /// </summary>
    public bool StartState
    {
        get { return uiCheckbox.startsActive; }
        set
        {
            uiCheckbox.startsActive = value;
        }
    }
    public bool Enable
    {

        get { return MyCheckBox.enabled; }
        set 
        { 
            MyCheckBox.enabled = value;
        }
    }
    public bool IsChecked
    {

        get { return MyCheckBox.value; }
        set
        {
            // The assignment is followed by ToggleObj so the linked objects match the new state at
            // once.
            MyCheckBox.value = value;
            this.ToggleObj();
            
        }

    }
    private UIToggledObjects MyToggleObj
    {
        get
        {
            if (toggledObj == null)
            {
                toggledObj = m_Obj.GetComponent<UIToggledObjects>();
            }
            return toggledObj;
        }
    }
	/// <summary>
	/// Switches the cached BoxCollider that NGUI uses to deliver input to this control.
	/// </summary>
	public bool EnalbeCollider
	{
		get { return MyCollider.enabled; }
		set 
		{ 
			MyCollider.enabled = value;
		}
	}
 

    public bool IsStartCheck { get; set; }

    public override void Init()
    {
        
    }
   
    /// <summary>
    /// The setter writes value + 1 to the active sprite and value + 2 to the label. Setting 5 gives
    /// sprite 6 and label 7, so reading back yields 6.
    /// </summary>
    public int Depth
    {
        get
        {
            return  MyCheckBox.activeSprite.depth;
        }
        set 
        {
            MyCheckBox.activeSprite.depth = value + 1;
            MyUILabel.depth = value + 2;
        }
    }

    public GameObject DragPrefab
    {
        get
        {
            if (drag == null)
            {
                this.AddDragDropComponent();
            }
            return drag.prefab;
        }
        // The prefab is applied only when a drag component already exists, so setting it before
        // any drag setup has no effect, while the getter creates the component.
        set
        {

            if (drag != null)
            {
                drag.prefab = value;
            }
        }
    }

     /// <summary>
     /// Does nothing when the toggle is disabled or no UIToggledObjects is present. When checked,
     /// the activate list turns on and the deactivate list turns off, and when unchecked it is the
     /// reverse.
     /// </summary>
     public void ToggleObj()
    {
        if (MyCheckBox.enabled)
        {
            if (MyCheckBox.value)
            {
                if (this.MyToggleObj != null)
                {
                    for (int i = 0; i < ActivateElement.Count; ++i)
                    {
                        NGUITools.SetActive(ActivateElement[i], MyCheckBox.value);
                    }
                    for (int j = 0; j < DeactivateElement.Count; ++j)
                    {
                        NGUITools.SetActive(DeactivateElement[j], !MyCheckBox.value);
                    }
                }
            }
            else
            {
                if (this.MyToggleObj != null)
                {
                    for (int i = 0; i < ActivateElement.Count; ++i)
                    {
                        NGUITools.SetActive(ActivateElement[i], false);
                    }
                    for (int j = 0; j < DeactivateElement.Count; ++j)
                    {
                        NGUITools.SetActive(DeactivateElement[j], true);
                    }
                }

            }
        }
    }
	/// <summary>
	/// Only the activate list is driven here and the deactivate list is left as it is. The toggle
	/// value is assigned inside the loop, so with an empty list it stays unchanged.
	/// </summary>
	public void ToggleObj(bool bShow)
	{
		if(MyCheckBox.enabled)
		{
				if (this.MyToggleObj != null)
				{
					for (int i = 0; i < ActivateElement.Count; ++i)
					{
						NGUITools.SetActive(ActivateElement[i], bShow);
                        MyCheckBox.value = bShow;
					}
				}
		}
	}

	/// <summary>
	/// Prefers a UIDragDropItemExtend already on the object and adds one only if none is found,
	/// then caches it in drag.
	/// </summary>
	void AddDragDropComponent()
	{
		if(drag == null)
		{
			drag = m_Obj.GetComponent<UIDragDropItemExtend>();
			
			if(null == drag)
			{
				drag = m_Obj.AddComponent<UIDragDropItemExtend>();
			}
		}
	}



   


    void OnTransit()
    {
        
        if(m_stateChangeDelegate != null)
        {
            m_stateChangeDelegate(this, MyCheckBox.value);
            // IsStartCheck is cleared only when a delegate is registered, so with none set it
            // stays true.
            IsStartCheck = false;
        }

    }

    void ClickCallback()
    {
        if(m_ClickDelegate != null)
        {
            m_ClickDelegate(this);
            
        }
		
    }
	/// <summary>
	/// The three drag callbacks forward the current checked value together with the drag data NGUI
	/// supplies.
	/// </summary>
	void DragDropStartCallBack(GameObject clone = null)
	{
		if(DragDropStartDelegate != null)
		{
			DragDropStartDelegate(this, MyCheckBox.value, clone);
		}
	}
	void DragDropMoveCallBack(Vector3 delta, GameObject clone = null)
	{
		if(DragDropMoveDelegate != null)
		{
			DragDropMoveDelegate(this, MyCheckBox.value, delta, clone);
		}
	}
	void DragDropReleaseCallBack(GameObject surface = null, GameObject clone = null)
	{
		if(DragDropReleaseDelegate != null)
		{
			DragDropReleaseDelegate(this, MyCheckBox.value, surface, clone);
		}
	}


    /// <summary>
    /// Cached after the first lookup. If the object has no UIToggle it returns null and looks again
    /// on the next access.
    /// </summary>
    public UIToggle MyCheckBox
    {
        get
        {
            if (null == uiCheckbox)
            {
                uiCheckbox = m_Obj.GetComponent<UIToggle>();
            }
            return uiCheckbox;
        }
    }
    /// <summary>
    /// Not cached, so every access calls UITool.GetUILabel.
    /// </summary>
    private UILabel MyUILabel
    {
        get
        {
            return UITool.GetUILabel(m_Obj);
        }
    }
	private BoxCollider MyCollider
	{
		get {
			if(collider == null)
			{
				collider = m_Obj.GetComponent<BoxCollider>();
			}

			return collider;
		}	
	}
	/// <summary>
	/// Both lists come from UIToggledObjects and throw if that component is absent, which is why
	/// ToggleObj checks MyToggleObj first.
	/// </summary>
	public List<GameObject> ActivateElement
    {
        get { return MyToggleObj.activate; }
    }
    public List<GameObject> DeactivateElement
    {
        get { return MyToggleObj.deactivate; }
    }
    public ButtonEvent Event
    {
        get {

			if(null == m_event)
			{
				m_event = m_Obj.GetComponent<ButtonEvent>();
				
				if(null == m_event)
				{
					m_event = m_Obj.AddComponent<ButtonEvent>();
				}

			}
			return m_event;
		}
    }
	
	private UIPressingItem MyPressing
	{
		get
		{
			// When m_Obj is null the lookup is skipped and the public pressItem is returned as it
			// stands.
			if(m_Obj != null && pressItem == null)
			{
				pressItem = m_Obj.GetComponent<UIPressingItem>();
			
				if(null == pressItem)
				{
					pressItem = m_Obj.AddComponent<UIPressingItem>();
				}
			}
			return pressItem;
		}
	}
	/// <summary>
	/// PressTime and IntervalTime write straight to the UIPressingItem, which is created on first
	/// access.
	/// </summary>
	public float PressTime
	{
		
		get {
			
			return MyPressing.pressTime;
		}
		set {
			
			MyPressing.pressTime = value;
		}        
	}
	public float IntervalTime
	{	
		get {
			
			return MyPressing.intervalTime;
		}
		set {
			
			MyPressing.intervalTime = value;
		}        
	}
}
