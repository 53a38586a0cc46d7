/*
 * Static helpers that split a second count into days, hours, minutes and seconds and format the
 * result, plus conversions between Unix seconds and local DateTime. Each splitter repeats the same
 * arithmetic: whole days first, then hours, minutes and the leftover seconds.
 */
using System;
using UnityEngine;
 
public class StrHelper : SingletonObject<StrHelper>
{
    /// <summary>
    /// Days are folded back into hours, so hours can exceed 24. For example, 90061 s gives day 1
    /// with remainder 3661, which becomes 25:01:01.
    /// </summary>
    public static string SecondTohms(double seconds)//秒_转时分秒
    {
        int day = (int)(seconds / (3600 * 24));//天数
        double tSounds = (seconds - day * 3600 * 24) % (3600 * 24);

        int hours = (int)(tSounds / 3600);//小时数
        tSounds -= hours * 3600;

        int minites = (int)(tSounds / 60);//分钟数
        tSounds -= minites * 60;

        if (day > 0)
        {
            hours = hours + day*24;
        }

        string timeStr = string.Format("{0:00}:{1:00}:{2:00}", hours, minites, (int)tSounds);
		
        return timeStr;
    }

    /// <summary>
    /// Only values under one hour are formatted; for example, 125 gives 02:05. Anything longer logs
    /// an error and returns null, so callers must handle null.
    /// </summary>
    public static string SecondToms(double seconds)//秒_转分秒
    {
        int day = (int)(seconds / (3600 * 24));//天数
        double tSounds = (seconds - day * 3600 * 24) % (3600 * 24);

        int hours = (int)(tSounds / 3600);//小时数
        tSounds -= hours * 3600;

        int minites = (int)(tSounds / 60);//分钟数
        tSounds -= minites * 60;

        if (day == 0)
        {
            if (hours == 0)
            {
                string timeStr = string.Format("{0:00}:{1:00}", minites, (int)tSounds);
                return timeStr;
            }
            else
            {
                MyLog.LogError("Time Out of Range:hours has greater than 1");
            } 
        }
        else
        {
            MyLog.LogError("Time Out of Range:day has greater than 1");
        }
        return null;
    }

    /// <summary>
    /// Only values under one minute are formatted; for example, 42.7 gives 42. Anything longer logs
    /// an error and returns null.
    /// </summary>
    public static string SecondTos(double seconds)//秒_转秒
    {
        int day = (int)(seconds / (3600 * 24));//天数
        double tSounds = (seconds - day * 3600 * 24) % (3600 * 24);

        int hours = (int)(tSounds / 3600);//小时数
        tSounds -= hours * 3600;

        int minites = (int)(tSounds / 60);//分钟数
        tSounds -= minites * 60;

        if (day == 0)
        {
            if (hours == 0)
            {
                if (minites == 0)
                {
                    string timeStr = string.Format("{0:00}", (int)tSounds);
                    return timeStr; 
                }
                else
                {
                    MyLog.LogError("Time ouot of Range: mins has greater than 1");
                }
            }
            else
            {
                MyLog.LogError("Time Out of Range:hours has greater than 1");
            } 
        }
        else
        {
            MyLog.LogError("Time Out of Range:day has greater than 1");
        }
        return null;
    }

    /// <summary>
    /// Same split without folding days in, with results returned through the ref parameters. The
    /// fractional second is truncated.
    /// </summary>
    public static void SecondToDHMS(double seconds, ref int iday, ref int hour, ref int minute, ref int second)//秒_转天时分秒
    {
        int day = (int)(seconds / (3600 * 24));//天数
        double tSounds = (seconds - day * 3600 * 24) % (3600 * 24);

        int hours = (int)(tSounds / 3600);//小时数
        tSounds -= hours * 3600;

        int minites = (int)(tSounds / 60);//分钟数
        tSounds -= minites * 60;
 
        iday = day;
        hour = hours;
        minute = minites;
        second = (int)tSounds;  
    }

    public static string GetTime(long timeStamp)
    {
        // The epoch is shifted to local time, so the result is local. It is formatted with the
        // culture's short date and time pattern g.
        System.DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7 and turns them into 100-nanosecond
        // ticks for TimeSpan. For example, 60 becomes 600000000.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow).ToString("g");
    } 

    public static DateTime UnixTimeToDateTime(long timeStamp)
    {
        System.DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);  
    }

    /// <summary>
    /// Inverse of UnixTimeToDateTime, measured against the same local epoch. The seconds are
    /// truncated to int.
    /// </summary>
    public static int ConvertDateTimeInt(System.DateTime time)  
    {
        System.DateTime startDate = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startDate).TotalSeconds; 
    } 
}
