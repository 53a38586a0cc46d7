/*
 * Countdown timer with three separate ways of measuring time. SetTimer counts against Unity game
 * time and compares with Time.time. SetRealTimer adds up Time.deltaTime, but only inside IsExpired
 * calls. SetDateTimer measures wall-clock time from DateTime.Now and is read with GetLeftRealTime.
 * IsExpired and GetLeftTime follow whichever of the first two modes was set last, and the static
 * helpers convert durations by Common.TimeScale.
 */
using System;
using UnityEngine;



/**
 * @brief  相对时间的计时器，测试而不是处于频繁调用状态
 */
public class Timer
{
    float m_fIntervalTime;
    bool m_bStart;
    float m_fExpireTime;
    DateTime m_startTime;
    DateTime m_currentTime;
    DateTime m_serverTime;
    bool m_realTime;
    float m_lostTime;
    public Timer()
    {
        m_fIntervalTime = 0.0f;
        m_bStart = false;
        m_fExpireTime = 0.0f;
        m_lostTime = 0.0f;
    }
    public bool IsStart()
    {
        return m_bStart;
    }
    public void SetTimer(float fTime)//这个方法是配合Update使用的
    {
        m_fIntervalTime = fTime;
        m_bStart = true;
        // SetTimer(2) at Time.time 10 expires at 12.
        m_fExpireTime = Time.time + m_fIntervalTime;
        m_realTime = false;
    }

    public void SetRealTimer(float fTime)
    {
        m_fIntervalTime = fTime;
        m_bStart = true;
        // In real mode m_fExpireTime holds a duration rather than a time stamp, and m_lostTime
        // holds the elapsed part.
        m_fExpireTime = m_fIntervalTime;
        m_realTime = true;
        m_lostTime = 0.0f;
    }

    public void SetDateTimer(float time)
    {
        m_fIntervalTime = time;
        m_bStart = true;
        // m_realTime is left unchanged, so IsExpired and GetLeftTime keep their earlier mode.
        m_startTime = DateTime.Now;
    }
    public void SetDateTime(uint time)
    {
        m_serverTime = CDateTime.UnixTimeStampToDateTime(time);
        m_startTime = DateTime.Now;
    }

    public void ChangeInterval(float fIntervalTime)
    {
        m_fIntervalTime = fIntervalTime;
    }


    /**
     * @brief  获得计时器时长
     */
    public float GetIntervalTime()
    {
        return m_fIntervalTime;
    }


    public void AddExpireTime(float fTime)
    {
        m_fExpireTime += fTime;
    }


    public void ExpireNow()
    {
        // Moves the deadline to the current point, so the next IsExpired in either mode returns
        // true.
        m_fExpireTime = m_realTime ? m_lostTime : Time.time;
    }

    public bool IsExpired(bool bReset = true)
    {
        if (m_realTime)
        {
            if (m_bStart)
            {
                // Time is added once per IsExpired call. Two calls in one frame count that frame
                // twice, and frames with no call are not counted.
                m_lostTime += Time.deltaTime;
                if (m_lostTime >= m_fExpireTime)
                {
                    if (bReset)
                    {
                        m_fExpireTime = m_fIntervalTime;
                        m_lostTime = 0.0f;
                    }
                    return true;
                }
            }
        }
        else
        {
            if (m_bStart && Time.time >= m_fExpireTime)
            {
                // The next deadline is taken from the current time, not the old deadline: expiry
                // at 12 checked at 12.3 gives 14.3. With bReset false, every later call returns
                // true.
                if (bReset) m_fExpireTime = Time.time + m_fIntervalTime;
                return true;
            }
        }

        return false;
    }

    public void SetTimer(uint uiSeconds, TimerCallBack timerCallBack, params object[] args)
    {
        m_bStart = true;
    }

    /**
     * @brief  获得计时器剩余时间
     */
    public float GetLeftTime()
    {
        if (m_realTime)
        {
            // Not floored in real mode, so it can go negative after an overshoot when bReset was
            // false.
            return m_fExpireTime - m_lostTime;
        }
        float res = m_fExpireTime - Time.time;

        if (res < 0)
        {
            res = 0;
        }

        return res;
    }

    public float GetLeftRealTime()
    {
        m_currentTime = DateTime.Now;

        TimeSpan newTime = new TimeSpan(m_currentTime.Ticks);
        TimeSpan oldTime = new TimeSpan(m_startTime.Ticks);
        // Duration makes the difference absolute, so a clock set backward also counts as elapsed
        // time.
        TimeSpan ts = oldTime.Subtract(newTime).Duration();

        float res = (m_fIntervalTime - (float)ts.TotalSeconds);

        if (res < 0)
        {
            res = 0.0f;
        }

        return res;
    }

    public void Update(bool bLoop)
    {
        
    }

    public bool EnableCheckTime()
    {
        return m_bStart;
    }

    public void Release()
    {
        m_bStart = false;
    }

    public void ResetTimer()
    {
        // Restarts in game-time mode with the last interval, even if the timer was in real mode.
        SetTimer(m_fIntervalTime);
    }

// #######################################   STATIC FUNCTION
    public static float GetTimeForDateTime(float val)
    {
        // With Common.TimeScale 2, GetTimeForDateTime(10) is 5 and GetTimeForTime(10) is 20.
        return val / Common.TimeScale;
    }

    public static float GetTimeForTime(float val)
    {
        return val * Common.TimeScale;
    }

    public static float GetInternalLeftTime(DateTime _t1, DateTime _t2)
    {
        TimeSpan newTime = new TimeSpan(_t1.Ticks);
        TimeSpan oldTime = new TimeSpan(_t2.Ticks);
        // Absolute distance between the two times in seconds, whatever their order.
        TimeSpan ts = oldTime.Subtract(newTime).Duration();

        float res = (float)ts.TotalSeconds;

        if (res < 0)
        {
            res = 0.0f;
        }

        return res;
    }

}
