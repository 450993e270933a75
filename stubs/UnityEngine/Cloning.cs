// Part of the Unity engine stand-in (internal): Instantiate's deep clone with the serialized-field copy and reference remapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    internal static class Cloning {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly Engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation) {
            if (ReferenceEquals(original, null) || !original.IsAlive) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (original is Component comp) sourceRoot = comp.m_GameObject;
            if (sourceRoot == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(sourceRoot, null, map, pairs);
            clone.m_Name = sourceRoot.m_Name + "(Clone)";
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);
            Transform st = sourceRoot.transform, ct = clone.transform;
            if (!ReferenceEquals(st.m_Parent, null)) {     // the clone is a root: it keeps the original's world pose
                ct.m_LocalPosition = st.position;
                ct.m_LocalRotation = st.rotation;
                ct.m_LocalScale = st.LossyScale;
            }
            if (setPose) {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            World.RefreshTree(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
            var go = new GameObject(src.m_Name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            Transform st = src.transform;
            Transform t = st is RectTransform ? go.transform.ConvertToRectTransform() : go.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform srt && t is RectTransform rt) {
                rt.m_SizeDelta = srt.m_SizeDelta;
                rt.m_AnchorMin = srt.m_AnchorMin;
                rt.m_AnchorMax = srt.m_AnchorMax;
            }
            map[st] = t;
            if (parent != null) {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (var c in src.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in st.m_Children) CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }

        static Object CloneAsset(Object original) {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map) {
            if (src is Behaviour sb && dst is Behaviour db) db.m_Enabled = sb.m_Enabled;
            CopyFields(src, dst, map, 0);
        }

        static bool IsCoreType(Type t) {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        // Copies the fields that Unity would serialize (game types) or all own fields (stub types) from src to dst.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType) {
                if (IsCoreType(t)) continue;
                bool stub = t.Assembly == Engine;
                foreach (var f in t.GetFields(Declared)) {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    if (!stub) {
                        if (f.IsInitOnly) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!IsSerializable(f.FieldType, true)) continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, stub));
                }
            }
        }

        // A new game script gets what Unity's serializer gives it: empty strings, arrays and lists, and
        // instances of [Serializable] classes (such as UnityEvent) in place of null serialized fields.
        internal static void FillSerializedDefaults(Component c) {
            for (Type t = c.GetType(); t != null && t.Assembly != Engine; t = t.BaseType) {
                foreach (var f in t.GetFields(Declared)) {
                    if (f.IsLiteral || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    if (!IsSerializable(ft, true) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                }
            }
        }

        static bool IsSerializable(Type t, bool allowCollection) {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0], false);
            if (t.Assembly == typeof(object).Assembly) return false;
            if (t.IsValueType) return t.Assembly == Engine || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Copies one value: Object references are remapped into the clone, collections and serializable classes deep-copied.
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool stub) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            // A struct is copied whole here, so a List or an Object reference inside a
            // [Serializable] struct field still points at the original's, unlike Unity, whose
            // serialized copy deep-copies that list and points references into the cloned
            // hierarchy.
            if (t.IsValueType) return v;
            if (depth > 10) return null;
            if (v is Array arr) {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, stub), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1, stub));
                return list;
            }
            if (stub && v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null) {
                var d = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) d[e.Key] = CopyValue(e.Value, map, depth + 1, stub);
                return d;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
                object copy = t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;   // other reference types in stub fields are shared
        }
    }
}
