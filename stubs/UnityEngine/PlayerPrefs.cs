// Stand-in for UnityEngine.PlayerPrefs: key/value store kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values are read lazily from the file at the current persistent path, typed by the int, float
    /// or string section they sit in. While dirty, they are written back in those same three
    /// sections.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_LoadedFrom;
        static bool s_Dirty;

        static PlayerPrefs()
        {
            // Flushing at process exit, and at the end of every frame through Step, puts changes
            // on disk without Save; Unity writes them only on Save or when the application quits.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static void EnsureLoaded()
        {
            string path = FilePath;
            if (s_LoadedFrom == path) return;
            if (s_LoadedFrom != null && s_Dirty) Flush();
            s_Values.Clear();
            s_LoadedFrom = path;
            s_Dirty = false;
            if (!File.Exists(path)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                    foreach (JsonProperty p in section.Value.EnumerateObject())
                    {
                        if (section.Name == "int") s_Values[p.Name] = p.Value.GetInt32();
                        else if (section.Name == "float") s_Values[p.Name] = p.Value.GetSingle();
                        else s_Values[p.Name] = p.Value.GetString();
                    }
            }
        }

        static void Set(string key, object value)
        {
            EnsureLoaded();
            s_Values[key] = value;
            s_Dirty = true;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            EnsureLoaded();
            object v;
            return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return s_Values.ContainsKey(key);
        }
        public static void DeleteKey(string key)
        {
            EnsureLoaded();
            if (s_Values.Remove(key)) s_Dirty = true;
        }
        public static void DeleteAll()
        {
            EnsureLoaded();
            s_Values.Clear();
            s_Dirty = true;
        }
        public static void Save()
        {
            EnsureLoaded();
            s_Dirty = true;
            Flush();
        }

        /// <summary>Writes pending changes (the frame loop calls it at the end of each frame).</summary>
        internal static void Flush()
        {
            if (!s_Dirty || s_LoadedFrom == null) return;
            Dictionary<string, int> ints = new Dictionary<string, int>();
            Dictionary<string, float> floats = new Dictionary<string, float>();
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> kv in s_Values)
            {
                if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
                else if (kv.Value is float) floats[kv.Key] = (float)kv.Value;
                else strings[kv.Key] = (string)kv.Value;
            }
            Dictionary<string, object> root = new Dictionary<string, object>();
            root["int"] = ints;
            root["float"] = floats;
            root["string"] = strings;
            Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedFrom));
            File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(root, new JsonSerializerOptions { WriteIndented = true }));
            s_Dirty = false;
        }

        /// <summary>Forgets what is in memory (the file stays); the next call reads the file again.</summary>
        internal static void Unload()
        {
            Flush();
            s_Values.Clear();
            s_LoadedFrom = null;
        }
    }
}
