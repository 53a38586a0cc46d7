// Stand-in for the engine's player loop: the host's frame entry (Step), scene bookkeeping, lifecycle messages by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host drives frames through Step, which walks snapshots of the live list. Components that
    /// are started, enabled or destroyed during a frame therefore change what runs only from the
    /// next pass over the list. Activate, Deactivate, DestroyNow and MarkTree keep the live list,
    /// the root list and each component's flags in step, and FindMethod caches by type the message
    /// methods it finds by reflection.
    /// </summary>
    public static class PlayerLoop
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        sealed class DestroyEntry
        {
            public Object obj;
            public float due;
        }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Component> s_Live = new List<Component>();
        static readonly List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, bool> s_Ticks = new Dictionary<Type, bool>();
        static readonly Dictionary<string, Type> s_EngineTypes = new Dictionary<string, Type>();

        // ---- host entry points ----

        /// <summary>Runs one frame: Start, Update, due Invokes, LateUpdate, OnGUI, end-of-frame destroys.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            foreach (Component c in s_Live.ToArray())
            {
                if (!c.m_Live || c.m_Started || c.m_Destroyed) continue;
                c.m_Started = true;
                Call(c, "Start");
            }
            foreach (Component c in s_Live.ToArray())
                if (c.m_Live && c.m_Started) Call(c, "Update");
            RunInvokes();
            foreach (Component c in s_Live.ToArray())
                if (c.m_Live && c.m_Started) Call(c, "LateUpdate");
            RunGUI();
            ProcessDestroyQueue();
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Clears every scene object, pending destroy, invoke and loaded asset; resets Time and Input.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) MarkDestroyed(root, false);
            s_Roots.Clear();
            s_Live.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            Time.ResetClock();
            Input.ResetState();
            Resources.ClearCache();
            Application.ResetState();
            PlayerPrefs.Unload();
        }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit...) to every active component.</summary>
        public static void SendApplicationMessage(string methodName, object value)
        {
            List<Object> all = new List<Object>();
            foreach (GameObject root in s_Roots.ToArray()) CollectActive(root, typeof(MonoBehaviour), all);
            foreach (Object o in all)
            {
                Component c = (Component)o;
                if (c.m_Live) CallMessage(c, methodName, value, true);
            }
        }
        public static void SendApplicationMessage(string methodName) { SendApplicationMessage(methodName, null); }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static GameObject[] Roots() { return s_Roots.ToArray(); }

        // ---- scene bookkeeping ----

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }

        internal static void CollectActive(GameObject go, Type type, List<Object> result)
        {
            if (!go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)) result.Add(c);
            if (type.IsInstanceOfType(go)) result.Add(go);
            foreach (Transform child in go.transform.m_Children) CollectActive(child.m_GameObject, type, result);
        }

        internal static Type FindEngineType(string fullName)
        {
            Type t;
            if (s_EngineTypes.TryGetValue(fullName, out t)) return t;
            t = typeof(Object).Assembly.GetType(fullName);
            s_EngineTypes[fullName] = t;
            return t;
        }

        // ---- lifecycle ----

        static bool IsEnabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return b == null || b.m_Enabled;
        }

        internal static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
                if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            }
            if (!c.m_Live && IsEnabled(c))
            {
                c.m_Live = true;
                if (Ticks(c.GetType())) s_Live.Add(c);
                Call(c, "OnEnable");
            }
        }

        static bool Ticks(Type type)
        {
            bool ticks;
            if (s_Ticks.TryGetValue(type, out ticks)) return ticks;
            ticks = FindMethod(type, "Start") != null || FindMethod(type, "Update") != null || FindMethod(type, "LateUpdate") != null || FindMethod(type, "OnGUI") != null;
            s_Ticks[type] = ticks;
            return ticks;
        }

        internal static void Deactivate(Component c)
        {
            if (!c.m_Live) return;
            c.m_Live = false;
            s_Live.Remove(c);
            Call(c, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.m_InScene || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (nowActive)
                {
                    if (!go.activeInHierarchy) return;
                    Activate(c);
                }
                else Deactivate(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) HierarchyActiveChanged(child.m_GameObject, nowActive);
        }

        /// <summary>Runs Awake/OnEnable for a tree that just entered the scene (Instantiate).</summary>
        internal static void EnterScene(GameObject go)
        {
            if (go.activeInHierarchy) HierarchyActiveChanged(go, true);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            DestroyEntry e = new DestroyEntry();
            e.obj = obj;
            e.due = Time.time + delay;
            s_DestroyQueue.Add(e);
        }

        static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<DestroyEntry> due = new List<DestroyEntry>();
                foreach (DestroyEntry e in s_DestroyQueue)
                    if (e.due <= Time.time) due.Add(e);
                if (due.Count == 0) return;
                foreach (DestroyEntry e in due) s_DestroyQueue.Remove(e);
                foreach (DestroyEntry e in due)
                    if (!Object.IsNull(e.obj)) DestroyNow(e.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_InScene && go.activeInHierarchy) DisableTree(go);
                Transform t = go.transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                    t.m_Parent = null;
                }
                else RemoveRoot(go);
                MarkDestroyed(go, true);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Deactivate(c);
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Deactivate(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) DisableTree(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go, bool sendMessages)
        {
            if (sendMessages) SendOnDestroy(go);
            MarkTree(go);
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && c.m_Awoken) Call(c, "OnDestroy");
            foreach (Transform child in go.transform.m_Children.ToArray()) SendOnDestroy(child.m_GameObject);
        }

        static void MarkTree(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                if (c.m_Live)
                {
                    c.m_Live = false;
                    s_Live.Remove(c);
                }
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children) MarkTree(child.m_GameObject);
            go.m_Destroyed = true;
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.target = target;
            e.method = method;
            e.due = Time.time + time;
            e.repeat = repeat;
            s_Invokes.Add(e);
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.target == target && (method == null || e.method == method)) e.cancelled = true;
            s_Invokes.RemoveAll(e => e.cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && (object)e.target == target && (method == null || e.method == method)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (Object.IsNull(e.target))
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.due > Time.time) continue;
                if (e.repeat < 0f) e.cancelled = true;
                else e.due = e.repeat > 0f ? e.due + e.repeat : Time.time;
                Call(e.target, e.method);
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ---- OnGUI ----

        static void RunGUI()
        {
            List<Component> gui = new List<Component>();
            foreach (Component c in s_Live)
                if (c.m_Started && FindMethod(c.GetType(), "OnGUI") != null) gui.Add(c);
            if (gui.Count == 0) return;
            List<Event> events = new List<Event>();
            events.Add(new Event(EventType.Layout, KeyCode.None));
            // Only key presses and releases become OnGUI events between Layout and Repaint here;
            // Unity also sends mouse and other input events.
            foreach (KeyCode k in Input.FrameKeysDown()) events.Add(new Event(EventType.KeyDown, k));
            foreach (KeyCode k in Input.FrameKeysUp()) events.Add(new Event(EventType.KeyUp, k));
            events.Add(new Event(EventType.Repaint, KeyCode.None));
            foreach (Event ev in events)
            {
                foreach (Component c in gui)
                {
                    if (!c.m_Live) continue;
                    Event.current = ev;
                    Call(c, "OnGUI");
                }
            }
            Event.current = null;
        }

        // ---- messages by reflection ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_Methods[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (found == null || (n == 0 && found.GetParameters().Length == 1)) found = m;
                }
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        static void Call(Component c, string name) { CallMessage(c, name, null, false); }

        static bool CallMessage(Component c, string name, object value, bool withValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object v = value;
                Type pt = ps[0].ParameterType;
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                args = new object[] { v };
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                if (CallMessage(c, methodName, value, true)) received = true;
            }
            return received;
        }
    }
}
