// Stand-in for UnityEngine.Object: base of engine objects (name, identity, destroy, instantiate, null after destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;
        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                if ((object)c != null) return (object)c.m_GameObject != null ? c.m_GameObject.name : "";
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if ((object)c != null) { if ((object)c.m_GameObject != null) c.m_GameObject.name = value; return; }
                m_Name = value;
            }
        }

        public int GetInstanceID()
        {
            if (m_InstanceID == 0) m_InstanceID = ++s_NextInstanceID;
            return m_InstanceID;
        }

        internal void ResetInstanceID() { m_InstanceID = 0; }

        internal static bool IsNull(Object o)
        {
            if ((object)o == null || o.m_Destroyed) return true;
            Component c = o as Component;
            return (object)c != null && (object)c.m_GameObject == null;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }
        public override int GetHashCode() { return GetInstanceID(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored and any object is destroyed, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            PlayerLoop.DestroyNow(obj);
        }
        /// <summary>
        /// The body is empty, so the object is treated like any other; Unity moves it to a scene
        /// that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Clone(original, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, null);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject root in PlayerLoop.Roots())
                PlayerLoop.CollectActive(root, type, result);
            return result.ToArray();
        }
    }
}
