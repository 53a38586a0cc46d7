/*
 * Wraps the NGUI UIInput on this element and exposes its text, character limit, validation and
 * password mode. Submit, change and click events are relayed to delegates that receive this
 * wrapper. Each Set method stores the delegate and registers a private callback on the matching
 * UIInput event list, and that callback forwards only when the delegate is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class CInput : CElementBase
{

    public delegate void OnSubmitDelegate(CInput input = null);
    public delegate void OnInputChange(CInput input, string text = null);
    public OnSubmitDelegate SubmitDelegate = null;
    public OnInputChange InputChangeDelegate = null;

    public delegate void OnClickDelegate(CInput input = null);
    public OnClickDelegate ClickDelegate = null;

    private UIInput uiInput = null;



    public CInput() { }

    public void SetSubmitDelegate(OnSubmitDelegate onSubmit)
    {
        UIEventListener eve = m_Obj.GetComponent<UIEventListener>();
        if (null == eve)
        {
            eve = m_Obj.AddComponent<UIEventListener>();
        }

        EventDelegate.Add(MyInput.onSubmit, OnSubmitCallBack);
        SubmitDelegate = onSubmit;
    }

    public void SetChangeDelegate(OnInputChange onInputChange)
    {
        UIEventListener eve = m_Obj.GetComponent<UIEventListener>();
        if (null == eve)
        {
            eve = m_Obj.AddComponent<UIEventListener>();
        }
        InputChangeDelegate = onInputChange;
        EventDelegate.Add(MyInput.onChange, OnInputChangeCallBack);
    }

    public void SetClickDelegate(OnClickDelegate onClick)
    {
        UIEventListener eve = m_Obj.GetComponent<UIEventListener>();
        if (null == eve)
        {
            eve = m_Obj.AddComponent<UIEventListener>();
        }
        this.ClickDelegate = onClick;
        EventDelegate.Add(MyInput.onClick, OnClickCallback);
    }

    /// <summary>
    /// Detaches OnClickCallback from onClick and leaves the stored ClickDelegate in place.
    /// </summary>
    public void RemoveClickDelegate(OnClickDelegate onClick)
    {
        EventDelegate.Remove(MyInput.onClick, OnClickCallback);
    }

    public override string Text
    {
        get { return MyInput.value; }
        set { MyInput.value = value; }
    }

    public string GetValue()
    {
        return MyInput.value;
    }

    public int MaxChars
    {
        get
        {
            return MyInput.characterLimit;
        }
        set
        {
            MyInput.characterLimit = value;
        }
    }

    /// <summary>
    /// Installs a custom onValidate callback, whereas SetInputValidator picks one of UIInput's
    /// built-in Validation modes.
    /// </summary>
    public void SetValidator(UIInput.OnValidate validator)
    {
        MyInput.onValidate = validator;
    }

    void OnInputChangeCallBack()
    {
        if (null != InputChangeDelegate)
        {
            // The value is read when the event fires, so it holds the text after the edit.
            InputChangeDelegate(this, MyInput.value);
        }
    }

    void OnSubmitCallBack()
    {

        if (null != SubmitDelegate)
        {
            SubmitDelegate(this);
        }
    }
    void OnClickCallback()
    {
        if (this.ClickDelegate != null)
        {
            ClickDelegate(this);
        }

    }

    /// <summary>
    /// Cached after the first lookup. It stays null, and the lookup is repeated, while the object
    /// has no UIInput.
    /// </summary>
    public UIInput MyInput
    {
        get
        {
            if (null == uiInput)
            {
                uiInput = m_Obj.GetComponent<UIInput>();
            }
            return uiInput;
        }

    }
    /// <summary>
    /// Write-only: true switches to Password input and false switches back to Standard.
    /// </summary>
    public bool IsPassword
    {
        set
        {
            if (true == value)
            {
                this.MyInput.inputType = UIInput.InputType.Password;
            }
            else
            {
                this.MyInput.inputType = UIInput.InputType.Standard;
            }
        }
    }

    public void SetInputValidator(UIInput.Validation validator)
    {
        MyInput.validation = validator;
    }

}
