// Stand-in for UnityEngine.Debug: logging to stderr, also handed to Application's log callbacks.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>When false, messages are not written to stderr (callbacks still fire).</summary>
        public static bool writeToConsole = true;

        /// <summary>
        /// No stack trace is passed, so log callbacks get an empty one, unlike Unity's default.
        /// </summary>
        public static void Log(object message) { Write(LogType.Log, message, null); }
        /// <summary>
        /// Context is ignored here; Unity links it to the console entry.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (writeToConsole)
            {
                string prefix = type == LogType.Log ? "" : "[" + type + "] ";
                Console.Error.WriteLine(prefix + text);
                if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) Console.Error.WriteLine(stackTrace);
            }
            Application.FireLog(text, stackTrace ?? "", type);
        }
    }
}
