// Stand-in for the engine's Instantiate: deep copy of a GameObject tree, fields copied by reflection with references inside the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            Component srcComponent = original as Component;
            if (srcComponent != null) src = srcComponent.gameObject;
            if (src == null)
            {
                // This is a shallow copy, so arrays, lists and other objects it refers to stay
                // shared with the original, while Unity's Instantiate copies the serialized data.
                Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.ResetInstanceID();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            clone.name = src.name + "(Clone)";

            Transform ct = clone.transform;
            PlayerLoop.AddRoot(clone);
            if (position.HasValue) ct.position = position.Value;
            if (rotation.HasValue) ct.rotation = rotation.Value;
            PlayerLoop.EnterScene(clone);
            return srcComponent != null ? (Object)map[srcComponent] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.m_InScene = true;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                // No constructor or field initializer runs, and CopyFields later copies every
                // instance field, private and non-serialized ones too. Unity's Instantiate copies
                // only serialized fields and leaves the others at their initial values.
                Component copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                dst.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneTree(child.m_GameObject, map, pairs);
                cc.transform.m_Parent = dt;
                dt.m_Children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component)) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t == typeof(Object)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool IsSystemType(Type t)
        {
            string an = t.Assembly.GetName().Name;
            return an.StartsWith("System") || an == "mscorlib" || an == "netstandard";
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            Delegate d = v as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                {
                    object target;
                    Delegate part = one;
                    if (one.Target != null && map.TryGetValue(one.Target, out target))
                        part = Delegate.CreateDelegate(one.GetType(), target, one.Method);
                    result = Delegate.Combine(result, part);
                }
                return result;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                map[v] = copy;
                if (!t.GetElementType().IsValueType || !t.GetElementType().IsPrimitive)
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && v is IList && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsGenericType && v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry en in (IDictionary)v) copy[CopyValue(en.Key, map)] = CopyValue(en.Value, map);
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystemType(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
