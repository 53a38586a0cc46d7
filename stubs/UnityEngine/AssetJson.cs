// Stand-in for the engine's asset deserializer: JSON asset files to objects and GameObject trees (fields by name, types by name).
// References inside a prefab: a field (or an array/list element) of an engine-object type may be written
// {"ref": "child/path"}, a path relative to the prefab's root ("" = the root itself). It is resolved once the
// whole tree is built, so it may point at any object of the tree: the field gets that GameObject, or, when the
// field's type is a component type, that object's first component of the type (null, with a warning, if the
// path finds nothing). Outside a prefab such a value stays null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetJson
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<Type, Dictionary<string, MemberInfo>> s_Members = new Dictionary<Type, Dictionary<string, MemberInfo>>();

        sealed class RefFixup
        {
            internal string path;
            internal Type type;
            internal Action<object> set;
        }

        // The {"ref": ...} values met while the current prefab is built; null outside a prefab.
        [ThreadStatic] static List<RefFixup> s_Fixups;

        internal static Object LoadAsset(byte[] bytes, Type askedType, string defaultName)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(bytes, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException)
            {
                return null;
            }
            using (doc)
            {
                JsonElement root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object) return null;
                if (IsPrefab(root))
                {
                    GameObject go = BuildPrefab(root, defaultName);
                    if (askedType.IsInstanceOfType(go)) return go;
                    if (typeof(Component).IsAssignableFrom(askedType)) return go.GetComponent(askedType);
                    return null;
                }
                Type t = TypeFromJson(root, askedType);
                if (t == null || !typeof(Object).IsAssignableFrom(t)) return null;
                Object o = (Object)ReadValue(root, t);
                if (o != null && string.IsNullOrEmpty(o.name)) o.name = defaultName;
                return askedType.IsInstanceOfType(o) ? o : null;
            }
        }

        static bool IsPrefab(JsonElement e)
        {
            JsonElement tmp;
            if (e.TryGetProperty("components", out tmp) || e.TryGetProperty("children", out tmp)) return true;
            if (e.TryGetProperty("type", out tmp) && tmp.ValueKind == JsonValueKind.String && tmp.GetString() == "GameObject") return true;
            return !e.TryGetProperty("type", out tmp) && e.TryGetProperty("name", out tmp);
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            found = SearchType(name);
            if (found == null && LoadReferencedAssemblies()) found = SearchType(name);
            s_Types[name] = found;
            return found;
        }

        static bool IsSystemAssembly(AssemblyName n)
        {
            return n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft") || n.Name == "mscorlib" || n.Name == "netstandard";
        }

        static Type SearchType(string name)
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in all)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            foreach (Assembly a in all)
            {
                if (IsSystemAssembly(a.GetName())) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name) return t;
            }
            return null;
        }

        /// <summary>Loads the assemblies the loaded ones reference (the game's add-ons may not be loaded yet); true if any was new.</summary>
        static bool LoadReferencedAssemblies()
        {
            bool any = false;
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in todo) seen.Add(a.GetName().Name);
            while (todo.Count > 0)
            {
                Assembly a = todo.Dequeue();
                if (IsSystemAssembly(a.GetName())) continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (IsSystemAssembly(r) || !seen.Add(r.Name)) continue;
                    try
                    {
                        todo.Enqueue(Assembly.Load(r));
                        any = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return any;
        }

        static Type TypeFromJson(JsonElement e, Type declared)
        {
            JsonElement tn;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("type", out tn) && tn.ValueKind == JsonValueKind.String)
            {
                Type t = FindType(tn.GetString());
                if (t != null && declared.IsAssignableFrom(t)) return t;
            }
            return declared;
        }

        internal static GameObject BuildPrefab(JsonElement e, string defaultName)
        {
            List<RefFixup> outer = s_Fixups;
            s_Fixups = new List<RefFixup>();
            try
            {
                GameObject go = BuildNode(e, defaultName);
                foreach (RefFixup f in s_Fixups) f.set(ResolveRef(go, f.path, f.type));
                return go;
            }
            finally
            {
                s_Fixups = outer;
            }
        }

        static object ResolveRef(GameObject root, string path, Type t)
        {
            Transform tr = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
            if (tr == null)
            {
                Debug.LogWarning("Asset " + root.name + ": no object at ref \"" + path + "\"");
                return null;
            }
            GameObject go = tr.gameObject;
            if (t.IsInstanceOfType(go)) return go;
            return go.GetComponent(t);
        }

        /// <summary>If e is {"ref": path} for a value of engine-object type t inside a prefab, keeps set for when the tree is built.</summary>
        static bool DeferRef(JsonElement e, Type t, Action<object> set)
        {
            JsonElement v;
            if (s_Fixups == null || !typeof(Object).IsAssignableFrom(t) || e.ValueKind != JsonValueKind.Object) return false;
            if (!e.TryGetProperty("ref", out v) || v.ValueKind != JsonValueKind.String) return false;
            s_Fixups.Add(new RefFixup { path = v.GetString(), type = t, set = set });
            return true;
        }

        static GameObject BuildNode(JsonElement e, string defaultName)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, false);
            if (e.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
            if (e.TryGetProperty("layer", out v)) go.layer = (int)ReadValue(v, typeof(int));
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            Transform tr = go.transform;
            if (e.TryGetProperty("localPosition", out v) || e.TryGetProperty("position", out v)) tr.m_LocalPosition = (Vector3)ReadValue(v, typeof(Vector3));
            if (e.TryGetProperty("localScale", out v)) tr.m_LocalScale = (Vector3)ReadValue(v, typeof(Vector3));
            if (e.TryGetProperty("localEulerAngles", out v)) tr.m_LocalRotation = Quaternion.Euler((Vector3)ReadValue(v, typeof(Vector3)));
            if (e.TryGetProperty("localRotation", out v)) tr.m_LocalRotation = (Quaternion)ReadValue(v, typeof(Quaternion));
            if (e.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    GameObject child = BuildNode(ce, "GameObject");
                    child.transform.m_Parent = tr;
                    tr.m_Children.Add(child.transform);
                }
            if (e.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    JsonElement tn;
                    if (!ce.TryGetProperty("type", out tn)) continue;
                    Type t = FindType(tn.GetString());
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogWarning("Asset " + name + ": unknown component type " + tn.GetString());
                        continue;
                    }
                    if (t == typeof(Transform)) continue;
                    Component c = (Component)Activator.CreateInstance(t, true);
                    go.AttachComponent(c);
                    Fill(c, ce);
                }
            return go;
        }

        static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void Fill(object target, JsonElement e)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type" && p.Value.ValueKind == JsonValueKind.String && FindType(p.Value.GetString()) == type) continue;
                MemberInfo m = FindMember(type, p.Name);
                if (m == null) continue;
                FieldInfo f = m as FieldInfo;
                Type mt = f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
                if (DeferRef(p.Value, mt, v => { if (f != null) f.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v); })) continue;
                try
                {
                    if (f != null) f.SetValue(target, ReadValue(p.Value, f.FieldType));
                    else
                    {
                        PropertyInfo pi = (PropertyInfo)m;
                        pi.SetValue(target, ReadValue(p.Value, pi.PropertyType));
                    }
                }
                catch (Exception ex)
                {
                    if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                    Debug.LogWarning("Asset field " + type.Name + "." + p.Name + ": " + ex.Message);
                }
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            Dictionary<string, MemberInfo> byName;
            if (!s_Members.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MemberInfo>();
                s_Members[type] = byName;
            }
            MemberInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                found = LookupMember(type, name);
                byName[name] = found;
            }
            return found;
        }

        /// <summary>
        /// Fields of any access are matched first, then writable non-indexed properties; Unity's
        /// serializer writes neither private fields lacking SerializeField nor properties.
        /// </summary>
        static MemberInfo LookupMember(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members);
                if (f != null) return f;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, Members);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        internal static object ReadValue(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            Type under = Nullable.GetUnderlyingType(t);
            if (under != null) return ReadValue(e, under);
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(object)) return Natural(e);
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(t, e.GetString(), true);
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True) return true;
                if (e.ValueKind == JsonValueKind.False) return false;
                if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
                return bool.Parse(e.GetString());
            }
            if (t == typeof(char))
            {
                string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                return s.Length > 0 ? s[0] : '\0';
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (t == typeof(long)) return e.GetInt64();
                if (t == typeof(ulong)) return e.GetUInt64();
                if (t == typeof(decimal)) return e.GetDecimal();
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadObjectRef(e, t);
            if (e.ValueKind == JsonValueKind.Array && IsFloatStruct(t)) return ReadFloatStruct(e, t);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                List<object> items = new List<object>();
                foreach (JsonElement ie in e.EnumerateArray()) items.Add(ReadValue(ie, et));
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                int k = 0;
                foreach (JsonElement ie in e.EnumerateArray()) { int at = k++; DeferRef(ie, et, v => arr.SetValue(v, at)); }
                return arr;
            }
            // Generic dictionaries are read from JSON objects, with keys parsed from the property
            // names; Unity's serializer does not serialize dictionaries.
            if (typeof(IDictionary).IsAssignableFrom(t) && t.IsGenericType)
            {
                Type[] args = t.GetGenericArguments();
                IDictionary d = (IDictionary)Activator.CreateInstance(t);
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    object k = args[0] == typeof(string) ? p.Name : args[0].IsEnum ? Enum.Parse(args[0], p.Name, true) : Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture);
                    d[k] = ReadValue(p.Value, args[1]);
                }
                return d;
            }
            if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement ie in e.EnumerateArray()) list.Add(ReadValue(ie, et));
                int k = 0;
                foreach (JsonElement ie in e.EnumerateArray()) { int at = k++; DeferRef(ie, et, v => list[at] = v); }
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
            Type actual = TypeFromJson(e, t);
            object o = NewInstance(actual);
            if (actual == typeof(Color))
            {
                JsonElement tmp;
                if (!e.TryGetProperty("a", out tmp)) o = new Color(0f, 0f, 0f, 1f);
            }
            Fill(o, e);
            return o;
        }

        static bool IsFloatStruct(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);
        }

        static object ReadFloatStruct(JsonElement e, Type t)
        {
            List<float> f = new List<float>();
            foreach (JsonElement ie in e.EnumerateArray()) f.Add(ie.GetSingle());
            while (f.Count < 4) f.Add(t == typeof(Color) && f.Count == 3 ? 1f : 0f);
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
            if (t == typeof(Quaternion)) return new Quaternion(f[0], f[1], f[2], f[3]);
            if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
            return new Rect(f[0], f[1], f[2], f[3]);
        }

        static object ReadObjectRef(JsonElement e, Type t)
        {
            // A string names an asset that is loaded by path through Resources.Load, whereas
            // Unity's own asset files refer to other assets by file and object ids.
            if (e.ValueKind == JsonValueKind.String) return Resources.Load(e.GetString(), t);
            if (e.ValueKind != JsonValueKind.Object) return null;
            if (IsPrefab(e))
            {
                GameObject go = BuildPrefab(e, "GameObject");
                if (t.IsInstanceOfType(go)) return go;
                if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
                return null;
            }
            Type actual = TypeFromJson(e, t);
            if (actual.IsAbstract || typeof(Component).IsAssignableFrom(actual) || actual == typeof(GameObject)) return null;
            object o = NewInstance(actual);
            Fill(o, e);
            return o;
        }

        static object Natural(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement ie in e.EnumerateArray()) list.Add(Natural(ie));
                    return list;
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Natural(p.Value);
                    return d;
                default: return null;
            }
        }
    }
}
