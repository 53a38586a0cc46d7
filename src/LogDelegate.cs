/*
 * Log listener taking message text, stack trace and LogType, the same shape as Unity's log-message
 * callback.
 */
using UnityEngine;

public delegate void DebugMessage(string logString, string stackTrace, LogType type);
