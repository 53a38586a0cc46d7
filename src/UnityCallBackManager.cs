/*
 * Runs delayed callbacks measured in seconds of Time.time. AddCallBack gives each request an
 * increasing id and stores it. Each manager Update removes ids queued for removal, then updates
 * every callback. A callback whose wait has passed marks itself finished, queues its event, and
 * queues its own id for removal the next frame. Queued events run after the dictionary loop, so
 * handlers can add or remove callbacks while the dictionary is not being enumerated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// @brief 秒的浮点数的计时器回调
/// </summary>
public class stCallBackEvent
{
    public RegisterEvent    m_event;
    public object[]            m_args;
    /// <summary>
    /// Set once the manager's event pass has invoked the event.
    /// </summary>
    public bool                bDoIt;
}

public class UnityCallBack
{
    //唯一标识
    private UInt32  m_dwCallBackID;
    //开始时间
    private float   m_fStartTime;
    //回调等待时间
    private float   m_fLastTime;
    //回调方法
    private RegisterEvent  m_event;
    //回调参数列表
    private object[]        m_args;
    //是否回调结束了
    private bool        m_bFinish;
    //回调是否等待，暂停状态
    private bool        m_bPause;


    public UnityCallBack(UInt32 dwCallBackID, float fTime, RegisterEvent eve, params object[] args)
    {
        m_dwCallBackID = dwCallBackID;
        m_fLastTime = fTime;
        m_fStartTime = Time.time;
        m_event = eve;
        m_args = args;
        m_bFinish = false;
    }

    public RegisterEvent GetEvent()
    {
        return m_event;
    }

    public void Pause(bool pause)
    {
        m_bPause = pause;
    }

    public void Update()
    {
        if (m_bFinish)
            return;

        if (m_bPause)
            m_fStartTime += Time.deltaTime;

        if (Time.time - m_fStartTime >= m_fLastTime)
        {
            // Marking it finished first keeps the event from being queued again before the id is
            // removed next frame.
            m_bFinish = true;
            stCallBackEvent eve = new stCallBackEvent();
            eve.m_event = m_event;
            eve.m_args = m_args;
            eve.bDoIt = false;
            SingletonObject<UnityCallBackManager>.GetInst().AddEventList(eve);
            // The id is only queued here, because the manager is enumerating its dictionary during
            // this call.
            SingletonObject<UnityCallBackManager>.GetInst().AddDestroyList(m_dwCallBackID);
        }
    }



}

/// <summary>
/// @brief Unity回调管理器，用以处理延时等待后的回调
/// </summary>
public class UnityCallBackManager : SingletonObject<UnityCallBackManager>
{
    private Dictionary<UInt32, UnityCallBack>       m_CallBackDict = new Dictionary<UInt32, UnityCallBack>();
    private List<stCallBackEvent>     m_EventList = new List<stCallBackEvent>();
    private List<UInt32>      m_DestroyList = new List<uint>();
    //当前放回回调序列号
    private UInt32 m_uiCurrIndex = 0;
    bool m_bClear = false;
    //请求清除时的最大回调序列号
    UInt32 m_uiClearIndex = 0;

    //得到空闲回调索引序列
    UInt32 GetEmptyIndex()
    {
        m_uiCurrIndex++;
        // The first id is 1, and ids keep rising across Release, so an id is never handed out
        // twice while the counter does not wrap.
        return m_uiCurrIndex;
    }

    //添加回调
    public UInt32 AddCallBack(float fTime, RegisterEvent eve, params object[] args)
    {
        UInt32 dwIndex = GetEmptyIndex();
        UnityCallBack cb = new UnityCallBack(dwIndex, fTime, eve, args);
        if (!m_CallBackDict.ContainsKey(dwIndex))
            m_CallBackDict.Add(dwIndex, cb);

        return dwIndex;
    }

    //移除回调
    public void RemoveCallBack(UInt32 dwIndex)
    {
        if (m_CallBackDict.ContainsKey(dwIndex))
            m_CallBackDict.Remove(dwIndex);
    }

    //清除所有回调，主要是进场景用
    public void ClearCallBack()
    {
        // The clear is deferred: the next Update removes only ids up to the current one. With ids
        // 1 to 5 pending, ClearCallBack followed by AddCallBack (id 6) leaves only 6.
        m_uiClearIndex = m_uiCurrIndex;
        m_bClear = true;
    }


    public void AddDestroyList(UInt32 dwIndex)
    {
        if (!m_DestroyList.Contains(dwIndex))
            m_DestroyList.Add(dwIndex);
    }

    public void AddEventList(stCallBackEvent eve)
    {
        if (!m_EventList.Contains(eve))
            m_EventList.Add(eve);
    }

    public void Release()
    {
        m_CallBackDict.Clear();
        m_DestroyList.Clear();
        m_EventList.Clear();
    }

    public void Update()
    {
        if (m_bClear)
        {
            List<UInt32> keys = new List<UInt32>(m_CallBackDict.Keys);
            foreach (UInt32 key in keys)
            {
                if (key <= m_uiClearIndex)
                    m_CallBackDict.Remove(key);
            }
            m_DestroyList.Clear();
            m_EventList.Clear();
            m_bClear = false;
            // The clearing frame ends here, so in that frame no callback is updated and no event
            // fires.
            return;
        }

        int destroyCount = m_DestroyList.Count;
        if (destroyCount > 0)
        {
            for (int i = 0; i < destroyCount; i++)
            {
                // Removals happen before the update loop, so an id queued here cannot fire again.
                RemoveCallBack(m_DestroyList[i]);

            }

            m_DestroyList.Clear();
        }

        if (m_CallBackDict.Count > 0)
        {
            foreach(KeyValuePair<UInt32, UnityCallBack> pair in m_CallBackDict)
            {
                pair.Value.Update();
            }
        }

        int eventCount = m_EventList.Count;
        if (eventCount > 0)
        {
            // Events run in the order they were queued during this frame's loop; the list is then
            // emptied.
            for (int i = 0; i < eventCount; i++)
            {
                if (!m_EventList[i].bDoIt)
                {
                    m_EventList[i].m_event(m_EventList[i].m_args);
                    m_EventList[i].bDoIt = true;
                }
            }
            m_EventList.Clear();
        }
    }

    public void Pause(bool pause)
    {
        // Affects only pending callbacks; ones added later start unpaused.
        foreach (KeyValuePair<UInt32, UnityCallBack> pair in m_CallBackDict)
        {
            pair.Value.Pause(pause);
        }
    }
}
