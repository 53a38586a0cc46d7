/*
 * Routes game log output and, on iOS and Android, turns exceptions and assertions into appended
 * text files. Awake prepares the debug folder and checks the platform. OnEnable hooks HandleLog
 * into Unity's log callback, and HandleLog queues exception and assert entries with WriteToText as
 * their callback. Update drains at most one queued entry per frame, runs its callback to append it
 * to a per-type, per-day file, and moves the entry into a history capped at 100. The static Log
 * methods print to the console while bDebug is set; otherwise, on mobile, they only record into
 * that history.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// A value type compared field by field, callback included, by the Contains checks on the queue,
/// the history and the file reader.
/// </summary>
public struct LogStruct
{
    public DebugMessage Cabblack;

    public string logString;
    public string stackTrace;
    public LogType type;

    public LogStruct(DebugMessage c, string l, string s, LogType t)
    {
        Cabblack = c;
        logString = l;
        stackTrace = s;
        type = t;
    }
}


public class MyLog : MonoBehaviour
{
    public static bool bDebug = true;
    public bool m_debug = true;
    private string logs = string.Empty;

    static int maxLogNum = 100;
    static List<LogStruct> m_logHistoryList = new List<LogStruct>();
    static Queue<LogStruct> m_logQueue = new Queue<LogStruct>();

    //是否收集Log日志 移动平台使用
    static bool m_collectLogMsg = false;

    static string sDebugFilePath;

    void Awake()
    {
        enabled = true;
        DontDestroyOnLoad(gameObject);
        sDebugFilePath = Application.persistentDataPath + "/debug";
        if (!Directory.Exists(sDebugFilePath))
        {
            Directory.CreateDirectory(sDebugFilePath);
        }
        bDebug = m_debug;
        // Collection is decided once in Awake from the running platform; on any platform other
        // than iPhone or Android it stays false.
        m_collectLogMsg = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    void Update()
    {
        // Only one entry is handled per frame, so a burst of exceptions reaches disk over several
        // frames.
        if (m_logQueue.Count > 0)
        {
            LogStruct eachLog = m_logQueue.Dequeue();
            if (eachLog.Cabblack != null)
            {
                eachLog.Cabblack(eachLog.logString, eachLog.stackTrace, eachLog.type);
                // Clearing the callback on this local copy means history entries always carry a
                // null callback.
                eachLog.Cabblack = null;
            }
            AddLogToHistory(eachLog);
        }
    }

    static void AddLogToHistory(LogStruct log)
    {
        // Drops the oldest entry to stay within maxLogNum; with 100 stored, adding a 101st removes
        // index 0 first.
        if (m_logHistoryList.Count >= maxLogNum)
        {
            m_logHistoryList.RemoveAt(0);
        }
        m_logHistoryList.Add(log);
    }

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {

        Application.RegisterLogCallback(null);
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (m_collectLogMsg)
        {
            if (type == LogType.Exception || type == LogType.Assert)
                AddLogToQueue(logString, stackTrace, type);
        }
        logs += logString + " " + stackTrace + "\n";
    }

    static void WriteToText(string l, string s, LogType t)
    {
        if (!Directory.Exists(sDebugFilePath))
        {
            Directory.CreateDirectory(sDebugFilePath);
        }

        // The month and day have no zero padding and the name has no year, so every message of one
        // type on one day shares a file.
        string day = "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString();
		// MylogRendFile parses this layout back: three marked lines, then a blank line.
		string logInfo = "[LogType]:" + t.ToString() + "\r\n[Exception Occurred]:"+l+"\r\n[Stack Trace]:"+s+ "\r\n\r\n";

        switch (t)
        {
            case LogType.Exception:
				MobileTextStream.CreateFile(sDebugFilePath, "LogException" + day + ".txt", logInfo.ToString(),false);
                break;
            case LogType.Assert:
                MobileTextStream.CreateFile(sDebugFilePath, "LogAssert" + day + ".txt", logInfo.ToString(), false);
                break;
            case LogType.Error:
                MobileTextStream.CreateFile(sDebugFilePath, "LogError" + day + ".txt", logInfo.ToString(), false);
                break;
            case LogType.Warning:
                MobileTextStream.CreateFile(sDebugFilePath, "LogWarning" + day + ".txt", logInfo.ToString(), false);
                break;
            case LogType.Log:
                MobileTextStream.CreateFile(sDebugFilePath, "LogLog" + day + ".txt", logInfo.ToString(), false);
                break;
            default:
                break;
        }
    }

    static void AddLogToQueue(string l, string s, LogType t)
    {
        try
        {
            LogStruct eachLog = new LogStruct(WriteToText, l, s, t);
            // An entry already waiting is skipped, because every queued entry holds the same
            // static WriteToText delegate and structs compare by value.
            if (m_logQueue.Contains(eachLog)) return;
            //重复的log 不添加到队列中，这样在下次发生不同的log，也好立刻保存到日志中
            //比如多个相同的 Invalid shader 的log
            if (m_logHistoryList.Contains(new LogStruct(null, l, s, t))) return;
            m_logQueue.Enqueue(eachLog);
        }
        catch
        {
        }
    }

    public static void Log(System.Object msg)
    {
        if (bDebug)
        {
            Debug.Log(msg);
        }
        else if (m_collectLogMsg)
        {
            LogStruct eachLog = new LogStruct(null, msg.ToString(), string.Empty, LogType.Log);
            AddLogToHistory(eachLog);
        }
    }

    public static void LogWarning(System.Object msg)
    {
        if (bDebug)
        {
            Debug.LogWarning(msg);
        }
        else if (m_collectLogMsg)
        {
            LogStruct eachLog = new LogStruct(null, msg.ToString(), string.Empty, LogType.Warning);
            AddLogToHistory(eachLog);
        }
    }

    public static void LogError(System.Object msg)
    {
        if (bDebug)
        {
            Debug.LogError(msg);
        }
        else if (m_collectLogMsg)
        {
            // Unlike Log and LogWarning, an error on mobile also goes to the console.
            Debug.LogError(msg);
            LogStruct eachLog = new LogStruct(null, msg.ToString(), string.Empty, LogType.Error);
            AddLogToHistory(eachLog);
        }
    }

    public static void DebugVector3(Vector3 v)
    {
        Log("(" + v.x + "," + v.y + "," + v.z + ")");
    }

    public static void DebugLogException(System.Exception ex)
    {
        if (m_collectLogMsg)
        {
            // On mobile the exception goes straight to the queue, and so to a file, whatever
            // bDebug is.
            AddLogToQueue(ex.Message,ex.StackTrace, LogType.Exception);
        }
        else
        {
            LogError("[Exception Occurred]:" + ex.Message + "\r\n[Stack Trace]:" + ex.StackTrace);
        }
    }

    public static void DebugLogException(string l, string s = "")
    {
        if (m_collectLogMsg)
        {
            AddLogToQueue(l, s, LogType.Exception);
        }
        else
        {
            LogError("[Exception Occurred]:" + l + "\r\n[Stack Trace]:" + s);
        }
    }
    public static void DebugLog(string l)
    {
        Debug.Log(l);
    }

    /// <summary>
    /// Returns the live static list, so callers see later additions and share any changes they
    /// make.
    /// </summary>
    public List<LogStruct> GetHistoryList()
    {
        return m_logHistoryList;
    }
}
