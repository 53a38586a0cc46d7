// Stand-in for UnityEngine.Resources: loads JSON assets (objects, prefabs) and text from Application.dataPath; blank placeholders for art not shipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static readonly string[] s_ArtTypes =
        {
            "Texture", "Material", "Shader", "Font", "AudioClip", "Mesh", "RuntimeAnimatorController", "Sprite",
            "AnimationClip", "PhysicMaterial"
        };
        static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Unity's Load returns null for an asset it cannot find, but here a missing art type, or
        /// outside uiresources/ a GameObject or some untyped path, gives a blank placeholder; files
        /// come from Application.dataPath, not from Resources folders of a build.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string rel = path.Replace('\\', '/').ToLowerInvariant().TrimStart('/');
            string file = Locate(rel);
            string key = (file ?? "missing:" + rel) + "|" + type.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
            Object result = file != null ? LoadFile(file, type) : Placeholder(rel, type);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// The operation starts no unloading, so no unused asset is freed.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void ClearCache() { s_Cache.Clear(); }

        static string Locate(string rel)
        {
            string root = Application.dataPath;
            string[] candidates = { Path.Combine(root, rel), Path.Combine(root, "resources", rel) };
            foreach (string c in candidates)
                if (File.Exists(c)) return c;
            if (Path.GetExtension(rel).Length > 0) return null;
            foreach (string c in candidates)
            {
                string dir = Path.GetDirectoryName(c);
                if (!Directory.Exists(dir)) continue;
                string[] files = Directory.GetFiles(dir, Path.GetFileName(c) + ".*");
                Array.Sort(files, StringComparer.Ordinal);
                if (files.Length > 0) return files[0];
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            byte[] bytes = File.ReadAllBytes(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(TextAsset) || (type == typeof(Object) && ext != ".json" && Array.IndexOf(s_TextExtensions, ext) >= 0))
                return Named(new TextAsset(bytes), file);
            Object result = AssetJson.LoadAsset(bytes, type, Path.GetFileNameWithoutExtension(file));
            if (result == null && type == typeof(Object) && Array.IndexOf(s_TextExtensions, ext) >= 0)
                return Named(new TextAsset(bytes), file);
            return result;
        }

        static Object Named(Object o, string file)
        {
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }

        internal static bool IsArtType(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                if (Array.IndexOf(s_ArtTypes, t.Name) >= 0) return true;
            return false;
        }

        static Object Placeholder(string rel, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(rel);
            if (IsArtType(type) && !type.IsAbstract)
            {
                Object o;
                try
                {
                    o = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    o = (Object)RuntimeHelpers.GetUninitializedObject(type);
                }
                o.name = name;
                return o;
            }
            bool ui = rel.Contains("uiresources/");
            if (type == typeof(GameObject) && !ui) return new GameObject(name, false);
            if (type == typeof(Object) && !ui && !rel.Contains("staticdata/") && Array.IndexOf(s_TextExtensions, Path.GetExtension(rel)) < 0)
                return new GameObject(name, false);
            return null;
        }
    }
}
