/*
 * Wraps an NGUI UISlider and relays its onChange events to a single delegate, which receives this
 * wrapper and the slider's current value.
 */
using UnityEngine;

public class CSlider : CElementBase
{
    public delegate void OnValueChange(CSlider pSlider, float value);
    private OnValueChange m_valuechangeDelegate = null;

    private UISlider uiSlider = null;

    public CSlider() { }

    public void SetValueChange(OnValueChange onValueChange)
    {
        EventDelegate.Add(MySlider.onChange, OnTransit);
        // Calling this again replaces the stored delegate, because OnTransit reads it at event
        // time.
        m_valuechangeDelegate = onValueChange;
        
    }
    void OnTransit()
    {

        if (m_valuechangeDelegate != null)
        {
            m_valuechangeDelegate(this, MySlider.value);
        }
    }

    public void ForceUpdate()
    {
        MySlider.ForceUpdate();
    }

    /// <summary>
    /// Cached after the first lookup. It stays null, and the lookup is repeated, while no UISlider
    /// is present.
    /// </summary>
    public UISlider MySlider
    {
        get
        {
            if (null == uiSlider)
            {
                uiSlider = m_Obj.GetComponent<UISlider>();
            }
            return uiSlider;
        }
    }
}
