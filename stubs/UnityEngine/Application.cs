// Stand-in for UnityEngine.Application: paths, platform, reachability, log callbacks, Quit recorded for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_DataPath;
        static string s_PersistentDataPath;
        static LogCallback s_RegisteredCallback;

        public static event LogCallback logMessageReceived;

        /// <summary>The repo's assets/ folder: settable; default GAME_ASSETS, else the first assets/ found walking up from the app's folder.</summary>
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null) s_DataPath = FindDataPath();
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        /// <summary>Where save data lives: settable; default GAME_DATA, else a folder under the temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "game-data");
                }
                if (!Directory.Exists(s_PersistentDataPath)) Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// platform, internetReachability and version are settable here, with fixed defaults
        /// (Android, reachable over LAN, "1.0"), while Unity's are read-only and report the running
        /// player.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";

        /// <summary>True once Quit() was called; the host decides what to do.</summary>
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }

        public static void RegisterLogCallback(LogCallback handler) { s_RegisteredCallback = handler; }

        internal static void FireLog(string condition, string stackTrace, LogType type)
        {
            LogCallback registered = s_RegisteredCallback;
            if (registered != null) registered(condition, stackTrace, type);
            LogCallback ev = logMessageReceived;
            if (ev != null) ev(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            quitRequested = false;
            s_RegisteredCallback = null;
            logMessageReceived = null;
        }

        static string FindDataPath()
        {
            string env = Environment.GetEnvironmentVariable("GAME_ASSETS");
            if (!string.IsNullOrEmpty(env)) return env;
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "assets");
                if (Directory.Exists(candidate)) return candidate;
                dir = dir.Parent;
            }
            return Path.Combine(AppContext.BaseDirectory, "assets");
        }
    }
}
