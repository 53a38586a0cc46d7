/*
 * Wraps an NGUI UIToggle tab. Clicks go through an added ButtonEvent to a delegate that receives
 * this button, and value changes reach a state delegate along with the toggle's value. ToggleObj
 * shows or hides the objects listed in a UIToggledObjects on the same object. Each component is
 * looked up on first use and cached.
 */
using System.Collections.Generic;
using UnityEngine;
public class CTabButton : CElementBase
{
    private UILabel uiLabel;
    UIToggle uiToggle;
    UIToggledObjects toggledObj;
    private TabButtonClickDelegate m_ClickDelegate;
    private TabButtonStateChange m_StateChangeDelegate;

    UIToggledComponents uiToggleComp;


    BoxCollider collider;

    public CTabButton()
    { }
    private void ClickCallback()
    {
        if (null != m_ClickDelegate)
        {
            m_ClickDelegate(this);
        }
    }

    private void ToggleCallback()
    {
        if (null != m_StateChangeDelegate)
        {
            m_StateChangeDelegate(this, MyUIToggle.value);
        }
    }

    private void StateChange(bool state)
    {
        if (null != m_StateChangeDelegate)
        {
            m_StateChangeDelegate(this, MyUIToggle.value);
        }
    }

    public void SetClickDelegate(TabButtonClickDelegate clickDelegate = null, uint uisoundid=0)
    {

        // Adds a ButtonEvent only when missing and points it at ClickCallback, which forwards to
        // the delegate so it receives this tab. Calling this again replaces the delegate.
        ButtonEvent b = m_Obj.GetComponent<ButtonEvent>();
        if (null == b)
        {
            b = m_Obj.AddComponent<ButtonEvent>();
        }

        b.ClickCallback = ClickCallback;
        m_ClickDelegate = clickDelegate;

        // An id of 0 means no sound was given, and a fixed default id is used instead.
        if (uisoundid == 0)
        {
            b.m_audioSoundId = 1241;
        }
        else
        {
            b.m_audioSoundId = uisoundid;
        }

    }

    public void SetStateChange(TabButtonStateChange stateChange)
    {
        m_StateChangeDelegate = stateChange;
        // Each call registers ToggleCallback on the toggle's onChange list; the delegate gets the
        // toggle's value when the change fires.
        EventDelegate.Add(MyUIToggle.onChange, ToggleCallback);
    }

    public override void Init()
    {

    }
    /// <summary>
    ///   Called by the toggle button.
    /// </summary>

    public void ToggleObj()
    {
        // Does nothing while the toggle is disabled or the object has no UIToggledObjects.
        // Otherwise activate entries follow the toggle value, and deactivate entries take the
        // opposite.
        if (MyUIToggle.enabled)
            if (MyToggleObj != null)
            {
                for (int i = 0; i < ActivateElement.Count; i++)
                {
                    NGUITools.SetActive(ActivateElement[i], MyUIToggle.value);
                }
                for (int i = 0; i < DeactivateElement.Count; i++)
                {
                    NGUITools.SetActive(DeactivateElement[i], !MyUIToggle.value);
                }
            }
    }

    public void ToggleObj(bool bShow)
    {
        if (MyUIToggle.enabled)
            if (MyToggleObj != null)
            {
                // Only the activate list changes here. The toggle value is set inside the loop, so
                // with an empty activate list the value stays unchanged.
                for (int i = 0; i < ActivateElement.Count; i++)
                {
                    NGUITools.SetActive(ActivateElement[i], bShow);
                    MyUIToggle.value = bShow;
                }
            }
    }
    public override string Text
    {
        get
        {
            return MyLabel.text;
        }
        set
        {
            MyLabel.text = value;
        }
    }

    /// <summary>
    /// 是否可用
    /// </summary>
    public bool Enabled
    {
        get
        {
            return MyUIToggle.enabled;
        }

        set
        {
            // ToggleObj skips its work when disabling, so the listed objects keep their current
            // state.
            MyUIToggle.enabled = value;
            ToggleObj();
        }
    }

    /// <summary>
    /// 控制是否碰撞
    /// </summary>
    public bool EnableCollider
    {
        get
        {
            return MyBoxCollider.enabled;
        }
        set
        {
            MyBoxCollider.enabled = value;
        }
    }
    /// <summary>
    /// 是否选中
    /// </summary>
    public bool ToggleValue
    {
        get
        {
            return MyUIToggle.value;
        }
        set
        {
            // Setting the value re-syncs the listed objects at once, provided the toggle is
            // enabled.
            MyUIToggle.value = value;
            ToggleObj();
        }
    }

    public UILabel MyLabel
    {
        get
        {
            if (null == uiLabel)
            {
                // The label is found through UITool, not GetComponent.
                uiLabel = UITool.GetUILabel(m_Obj);
            }
            return uiLabel;
        }
    }

    public UIToggle MyUIToggle
    {
        get
        {
            if (null == uiToggle)
            {
                uiToggle = m_Obj.GetComponent<UIToggle>();
            }
            return uiToggle;
        }
    }

    public UIToggledObjects MyToggleObj
    {
        get
        {
            if (null == toggledObj)
            {
                toggledObj = m_Obj.GetComponent<UIToggledObjects>();
            }
            return toggledObj;
        }
    }

    public BoxCollider MyBoxCollider
    {
        get
        {
            if (null == collider)
            {
                collider = m_Obj.GetComponent<BoxCollider>();
            }

            return collider;
        }
    }

    public List<GameObject> ActivateElement
    {
        get
        {
            // Both lists come straight from the UIToggledObjects component, so MyToggleObj must be
            // present before they are read.
            return MyToggleObj.activate;
        }
    }

    public List<GameObject> DeactivateElement
    {
        get
        {
            return MyToggleObj.deactivate;
        }
    }
}
