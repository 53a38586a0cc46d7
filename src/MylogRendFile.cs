/*
 * Parses a log file written by MyLog.WriteToText back into LogStruct records. The constructor
 * opens the file. Read pulls records through ReadOne and either keeps all of them or skips any
 * equal to one already kept, then closes the stream, so each instance reads only once. Release
 * closes the stream, drops the list and sets m_isDispose, which stops both reading loops.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class MylogRendFile
{
    StreamReader m_Stream;
    List<LogStruct> m_logList = new List<LogStruct>();
    bool m_showRepect;
    bool m_isDispose;

    public MylogRendFile(string file, bool showRepect)
    {
        m_Stream = new StreamReader(file);
        m_showRepect = showRepect;
    }

    public void Release()
    {
        if (m_Stream != null)
        {
            m_Stream.Close();
            m_Stream = null;
        }
        m_logList.Clear();
        m_logList = null;
        m_isDispose = true;
    }

    public List<LogStruct> GetLogList()
    {
        return m_logList;
    }

    public void Read()
    {
        LogStruct tempLog;
        while (m_isDispose == false && ReadOne(out tempLog))
        {
            if (m_showRepect)
            {
                m_logList.Add(tempLog);
            }
            else
            {
                if (!m_logList.Contains(tempLog))
                {
                    m_logList.Add(tempLog);
                }
            }
        }
        if (m_Stream != null)
            m_Stream.Close();
        m_Stream = null;
    }

    bool ReadOne(out LogStruct oneLog)
    {
        oneLog = new LogStruct();
        string line = null;
        do
        {
            line = m_Stream.ReadLine();
            if (line == null)
                break;
            // Each substring offset equals its marker's length. For example, "[LogType]:Exception"
            // yields "Exception" for Enum.Parse, and a type that will not parse is swallowed and
            // leaves the default.
            if (line.Contains("[LogType]:"))
            {
                try
                {
                    string aa = line.Substring(10);
                    aa.Trim();
                    LogType type = (LogType)Enum.Parse(typeof(LogType), aa);
                    oneLog.type = type;
                }
                catch(Exception e)
                {

                }
            }
            else if (line.Contains("[Exception Occurred]:"))
            {
                try
                {
                    string aa = line.Substring(21);
                    oneLog.logString = aa;
                }
                catch(Exception e)
                {

                }
            }
            else if (line.Contains("[Stack Trace]:"))
            {
                try
                {
                    string aa = line.Substring(14);
                    oneLog.stackTrace = aa;
                }
                catch(Exception e)
                {

                }
            }
            else if (!string.IsNullOrEmpty(line))
            {
                // Lines without a marker are further stack-trace lines and are appended with no
                // separator.
                string aa = line;
                oneLog.stackTrace += aa;
            }
        } while (m_isDispose == false && m_Stream.EndOfStream == false && !string.IsNullOrEmpty(line) && line != "\r\n" && line != "\n");

        return line != null;
    }
}
