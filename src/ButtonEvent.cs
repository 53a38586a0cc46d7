/*
 * Turns NGUI click and press messages into ClickCallback and DurationPressCallBack calls, with an
 * optional click sound. eventType tracks long presses so that the click following a release is
 * swallowed. OnPressing sets DurationPressEvent, and release moves it to PressOver. OnClick
 * ignores clicks in either state, and Update resets PressOver to None a frame later.
 */
using System.Collections.Generic;
using UnityEngine;
public class ButtonEvent : MonoBehaviour
{
    /// 点击事件的引起方式
    public enum EventType
    {
        None,//无
        ClickEvent,//来自编辑模式下的点击
        DurationPressEvent,//持续点击
        PressOver,//持续点击结束
    }
    /// <summary>
    /// Starts as ClickEvent, so the first OnClick fires the callback.
    /// </summary>
    EventType eventType = EventType.ClickEvent;

    /// <summary>
    /// Static, so one queue is shared by every ButtonEvent; only RemoveLockInfo touches it here.
    /// </summary>
    private static Queue<LockInfo> lockInfoList = new Queue<LockInfo>();

    public delegate void Click();

    private int pressTimeFrame = 0;

    public Click ClickCallback;

    public CPanel ParentPanel;//父节点panel
    public bool bButtonScale = false;//是否加载UIButtonScale


    /// 点击事件是否播放音效
    public bool bplayAudio = true;

    //是否持续点击
    public delegate void DurationPress();

    public DurationPress DurationPressCallBack;
    public Camera UiCamera
    {
        get
        {
            return m_uiCamera;
        }
    }

    private Camera m_uiCamera;

    void OnClick()
    {
        if (eventType == EventType.PressOver)
        {
            return;
        }

        if (m_uiCamera == null)
        {
            GetUICamera();
        }

        // During a long press the click is not forwarded, but the state returns to ClickEvent so
        // the next click fires.
        if (eventType != EventType.DurationPressEvent)
        {
            DelayCallback();
        }

        eventType = EventType.ClickEvent;
    }

    void DelayCallback()
    {
        if (ClickCallback != null)
        {
            ClickCallback();

            // The sound plays only after a callback has run, and only for a nonzero id with
            // bplayAudio set.
            if (m_audioSoundId != 0 && bplayAudio)
            {
                SingletonObject<CMusicManager>.GetInst().CreateUISound(m_audioSoundId);
            }
        }
    }

    private void RemoveLockInfo()
    {
        // Dequeues one entry only when exactly two are queued; any other count is left as it is.
        if (lockInfoList.Count == 2)
        {
            lockInfoList.Dequeue();
        }
    }

    void OnEnable()
    {
        if (bButtonScale)
        {
            GameObject go = gameObject;
            UIButtonScale bs = go.GetComponent<UIButtonScale>();
            // An existing UIButtonScale keeps its own settings; a new one grows to 1.1 times size
            // on press over 0.05 seconds.
            if (bs == null)
            {
                bs = go.AddComponent<UIButtonScale>();
                bs.tweenTarget = go.transform;
                bs.hover = Vector3.one;
                bs.pressed = Vector3.one * 1.1f;
                bs.duration = 0.05f;
            }
        }
    }
    /// <summary>
    /// 按下走的函数
    /// </summary>
    /// <param name="pressed"></param>
    public void OnPressing(bool pressed)
    {

        if (DurationPressCallBack != null)
        {
            if (pressed)
            {
                eventType = EventType.DurationPressEvent;
            }

            // While pressed, the callback runs on each call. On release it runs once more before
            // the state becomes PressOver.
            if (eventType == EventType.DurationPressEvent)
            {
                DurationPressCallBack();
            }

            //鼠标弹起设置状态为PressOver
            if (!pressed && eventType == EventType.DurationPressEvent)
            {
                eventType = EventType.PressOver;

                pressTimeFrame = Time.frameCount;
            }
        }
    }

    /// <summary>
    /// 持续点击两帧后清除状态
    /// </summary>
    void Update()
    {
        // PressOver lasts until at least the frame after release, so an OnClick arriving in the
        // release frame is still ignored.
        if (eventType == EventType.PressOver && Time.frameCount - pressTimeFrame >= 1)//保证Update 函数中UIPressingItem起作用之后，恢复状态
        {
            eventType = EventType.None;
        }
    }

    public uint m_audioSoundId
    {
        get;
        set;
    }

    /// <summary>
    /// 获取特效摄影机,当ui正在显示模糊效果的时候，事件需要转发到模糊摄像机
    /// </summary>
    private void GetUICamera()
    {
        if (m_uiCamera == null)
        {
            // The camera is set only while the FastBlur effect is active. Otherwise it stays null
            // and the lookup repeats on the next click.
            if (SingletonObject<ImageEffectManager>.GetInst().IsEffectActive(eImageEffect.FastBlur))
            {
                m_uiCamera = SingletonObject<ImageEffectManager>.GetInst().GetCamera(eImageEffect.FastBlur);
            }
        }
    }

    /// <summary>
    /// 立即执行Click
    /// </summary>
    public void SendToClick()
    {
        OnClick();
    }

    public bool Enable()
    {
        return this.enabled && this.gameObject.activeInHierarchy;
    }
}
