/*
 * Countdown that advances by a shared, scaled frame delta at most once per frame. UpdateTimeFrame
 * must run once each frame before timers are checked: it advances a global frame counter and
 * stores Time.deltaTime times Common.CopyTimeScale. Each IsExpired call adds that delta only if
 * the counter has moved since this timer last looked, so repeated checks in one frame do not speed
 * the timer up.
 */
using UnityEngine;

/// <summary>
/// @brief 计时器扩充，用以解决计时器定时误差的问题，更加精确地使用计时器机制
/// </summary>
public class TimerEx
{
    //最大帧数设置，是为了防止超过int类型最大限制的情况
    private const uint MaxFrameSum = 100000u;


    //是否开始
    private bool m_bStart;
    //过期时间
    private double m_fExpireTime;
    //当前时间
    private double m_currentTimeSum;
    //当前帧数，是为了优化的
    private static uint FrameSum = 0;
    /// <summary>
    /// Counter value this timer last consumed. A new timer and the global counter both start at 0,
    /// so a check before the first UpdateTimeFrame returns false.
    /// </summary>
    private uint CurrentFrameSum = 0;
    //更新间隔
    public static double DeltaTime = 0;

    public TimerEx()
    {
        m_bStart = false;
        m_fExpireTime = 0;
        m_currentTimeSum = 0;
    }

    public bool IsStart()
    {
        return m_bStart;
    }

    public void SetTimer(double fTime)
    {
        m_bStart = true;
        m_fExpireTime = fTime;
        m_currentTimeSum = 0;
    }

    public void AddExpireTime(float fTime)
    {
        m_fExpireTime += fTime;
    }

    public void ExpireNow()
    {
        m_currentTimeSum = m_fExpireTime;
    }

    public bool IsExpired(bool bReset)
    {
        //判断计时器，是否重新刷新了帧数
        if (FrameSum == CurrentFrameSum)
            return false;
        CurrentFrameSum = FrameSum;

        // Time builds up even while the timer is not started; m_bStart only gates the result. With
        // expiry 1.0 and 0.4 per frame, the third frame (1.2) returns true, and a reset drops the
        // 0.2 overshoot.
        m_currentTimeSum += DeltaTime;
        if (m_currentTimeSum >= m_fExpireTime && m_bStart == true)
        {
            //在判断计时器过期的时候，设置下次开始计时的边界起点
            if (bReset)
                m_currentTimeSum = 0;
            return true;
        }
        return false;
    }

    public double GetLeftTime()
    {
        double res = m_fExpireTime - m_currentTimeSum;

        if (res < 0)
            res = 0;

        return res;
    }

    public void Release()
    {
        m_bStart = false;
    }

    public void ResetTimer()
    {
        // Restarts with the current expiry, including any time added by AddExpireTime.
        SetTimer(m_fExpireTime);
    }

    //——————————————————静态函数——————————————————
    public static void UpdateTimeFrame()
    {
        FrameSum++;
        // The counter wraps to 0 at MaxFrameSum.
        FrameSum = FrameSum >= MaxFrameSum ? 0 : FrameSum;
        DeltaTime = Time.deltaTime * Common.CopyTimeScale;
    }

}
