// Stand-in for UnityEngine.GameObject: a named node holding components, active state, layer and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_InScene;
        internal bool m_ActiveSelf = true;
        Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_InScene = inScene;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene) PlayerLoop.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored; Unity accepts only layers 0 to 31 and reports an error for others.
        /// </summary>
        public int layer { get; set; }
        public string tag
        {
            get { return m_Tag; }
            // Any non-empty tag is stored as given, whereas Unity throws for a tag that is not
            // defined in the project.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) PlayerLoop.HierarchyActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && typeof(Component).IsAssignableFrom(req) && !req.IsAbstract && GetComponent(req) == null)
                        AddComponent(req);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_InScene && activeInHierarchy) PlayerLoop.Activate(c);
            return c;
        }
        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = FindInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }
        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                c = child.m_GameObject.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> all = new List<Component>();
            if (includeInactive || activeInHierarchy) CollectInChildren(typeof(T), includeInactive, all);
            T[] r = new T[all.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)all[i];
            return r;
        }
        internal void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !m_ActiveSelf) return;
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.CollectInChildren(type, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            Component c = FindInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }
        Component FindInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = PlayerLoop.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            bool received = PlayerLoop.SendMessageTo(this, methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.Broadcast(methodName, parameter)) received = true;
            return received;
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name;
                bool rootOnly = path.StartsWith("/");
                path = path.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject root in PlayerLoop.Roots())
                {
                    GameObject g = FindPath(root, first, rest, rootOnly);
                    if (g != null) return g;
                }
                return null;
            }
            foreach (GameObject root in PlayerLoop.Roots())
            {
                GameObject g = FindByName(root, name);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindPath(GameObject go, string first, string rest, bool rootOnly)
        {
            if (!go.m_ActiveSelf) return null;
            if (go.name == first)
            {
                if (rest == null) return go;
                Transform t = go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            if (rootOnly) return null;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject g = FindPath(child.m_GameObject, first, rest, false);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.m_ActiveSelf) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject g = FindByName(child.m_GameObject, name);
                if (g != null) return g;
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Components are added by type only and no mesh or material is set here, while Unity's
            // CreatePrimitive gives the filter the primitive's mesh and the renderer a default
            // material; a type that is not found is skipped, whereas Unity always adds all three.
            Type filter = PlayerLoop.FindEngineType("UnityEngine.MeshFilter");
            if (filter != null) go.AddComponent(filter);
            Type renderer = PlayerLoop.FindEngineType("UnityEngine.MeshRenderer");
            if (renderer != null) go.AddComponent(renderer);
            string colliderName = null;
            switch (type)
            {
                case PrimitiveType.Sphere: colliderName = "UnityEngine.SphereCollider"; break;
                case PrimitiveType.Capsule: colliderName = "UnityEngine.CapsuleCollider"; break;
                case PrimitiveType.Cylinder: colliderName = "UnityEngine.CapsuleCollider"; break;
                case PrimitiveType.Cube: colliderName = "UnityEngine.BoxCollider"; break;
                default: colliderName = "UnityEngine.MeshCollider"; break;
            }
            Type collider = PlayerLoop.FindEngineType(colliderName);
            if (collider != null) go.AddComponent(collider);
            return go;
        }
    }
}
