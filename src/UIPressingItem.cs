/*
 * Turns holding a press into repeated OnPressing(true) messages sent to the pressed object,
 * followed by OnPressing(false) on release. OnPress records the object and starts a pressTime
 * countdown. Update counts it down in real time, then switches to Pressing and sends one message
 * per intervalTime while the hovered object has the same name.
 */
using UnityEngine;

public class UIPressingItem : MonoBehaviour 
{
    public GameObject pressObject = null;
    public UICamera uiCamera = null;
    public bool bValue = false;

    /// <summary>
    /// The state starts at PressStart with a zero countdown, but nothing is sent until OnPress
    /// supplies pressObject.
    /// </summary>
    private PressType press = PressType.PressStart;

    public float pressTime = 0.2f;
    public float intervalTime = 1f;

    private float mPressTime = 0f;
    private float mTntervalTime = 0f;

    public enum PressType
    { 
        PressStart,
        Pressing,
        PressEnd,
    }

    void Start()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindInParents<UICamera>(gameObject);
        }
    }

    void Update()
    {
        if (press == PressType.PressStart)
        {
            mPressTime -= RealTime.deltaTime;
            if (mPressTime <= 0)
            {
                mPressTime = 0;
                // With the default values, the first message comes 0.2 s after the press and then
                // one each second.
                OnDurationPress();
            }
        }

        if (press == PressType.Pressing && RealTime.time > mTntervalTime)
        {
            OnDurationPress();
        }
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            press = PressType.PressStart;
            pressObject = UICamera.currentTouch.pressed;
            mPressTime = pressTime;
        }
        else
        {
            press = PressType.PressEnd;
            bValue = false;
            mTntervalTime = 0;
            // Release always sends false before clearing, so the receiver can stop even if no
            // repeat was ever sent.
            DurationPress(bValue);
            pressObject = null;
        }
    }

    private void OnDurationPress()
    {
        if (press == PressType.PressStart && pressObject != null && mPressTime == 0)
        {
            press = PressType.Pressing;
            //lastspace time
            mTntervalTime = RealTime.time + intervalTime;
        }

        // Matching is by name, so another object with the same name counts as still held. While
        // the hover doesn't match, the interval is not renewed, so a message is sent on the first
        // frame the pointer comes back.
        if (press == PressType.Pressing 
            && pressObject != null 
            && UICamera.hoveredObject != null
            && pressObject.name == UICamera.hoveredObject.name)
        {
            bValue = true;
            mTntervalTime = RealTime.time + intervalTime;
            DurationPress(bValue);
        }
        
    }

    public void DurationPress(bool press)
    {
        UICamera.Notify(pressObject, "OnPressing", press);
        if (press == false)
        {
            pressObject = null;
        }
    }
}
