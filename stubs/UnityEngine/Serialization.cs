// Stand-in for Unity's serializer (Unity engine): which fields are serialized, null-field filling on add, Instantiate cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050
namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && !fi.IsInitOnly && (fi.Attributes & FieldAttributes.NotSerialized) == 0 && IsSerializable(fi.FieldType))
                            list.Add(fi);
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool IsUserSerializable(Type t) =>
            (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsPrimitive && !t.IsEnum;

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) { var e = ElementType(t); return !e.IsArray && !IsList(e) && IsSerializable(e); }
            return IsUserSerializable(t) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        internal static void FillNullFields(object obj) => Fill(obj, 0);

        static void Fill(object obj, int depth)
        {
            // Filling stops below depth 7, so at most eight nested levels of serializable classes
            // get new instances. Unity's serializer limit is ten levels.
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (IsUserSerializable(t) && !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(obj, v);
                }
                var et = ElementType(t);
                if (et != null && v is IList items && IsUserSerializable(et) && !et.IsValueType)
                    foreach (var item in items) { if (item != null) Fill(item, depth + 1); }
                else if (IsUserSerializable(t) && !(v is Events.UnityEventBase))
                {
                    Fill(v, depth + 1);
                    if (t.IsValueType) f.SetValue(obj, v);
                }
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // MemberwiseClone copies every field, including unserialized ones, and leaves
                // reference-type fields such as lists shared with the original. Unity copies such
                // assets through serialization, which gives new lists and nested objects.
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var all = srcGo.Descendants(true).ToList();
            foreach (var g in all) CreateShell(g, map);
            foreach (var g in all)
            {
                var cg = (GameObject)map[g];
                for (int i = 1; i < g.components.Count; i++)
                {
                    var c = g.components[i];
                    if (c.destroyed) continue;
                    var cc = (Component)map[c];
                    foreach (var f in Serialization.Fields(c.GetType())) f.SetValue(cc, CloneValue(f.GetValue(c), map));
                    Serialization.FillNullFields(cc);
                    cg.AddInternal(cc, false);
                }
            }
            var root = (GameObject)map[srcGo];
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            if (parent != null)
            {
                root.activeSelfState = false;
                rt.SetParent(parent, worldPositionStays);
                root.activeSelfState = srcGo.activeSelfState;
            }
            if (position.HasValue) rt.position = position.Value;
            if (root.activeInHierarchy) Lifecycle.Propagate(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static void CreateShell(GameObject g, Dictionary<object, object> map)
        {
            var cg = new GameObject(g.name);
            cg.activeSelfState = g.activeSelfState;
            if (g.transform is RectTransform srt)
            {
                var crt = (RectTransform)cg.AddComponent(typeof(RectTransform));
                crt.sizeDelta = srt.sizeDelta;
            }
            var t = cg.transform;
            t.localPos = g.transform.localPos;
            var gp = g.transform.parentTransform;
            if (gp != null && map.TryGetValue(gp, out var cp)) { t.parentTransform = (Transform)cp; t.parentTransform.children.Add(t); }
            map[g] = cg; map[g.transform] = t;
            for (int i = 1; i < g.components.Count; i++)
            {
                var c = g.components[i];
                map[c] = World.Construct(c.GetType(), cg);
                var b = c as Behaviour;
                if (b != null) ((Behaviour)map[c]).enabledFlag = b.enabledFlag;
            }
        }

        internal static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (Serialization.IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (!Serialization.IsSerializable(t)) return v;
            var clone = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) clone = Activator.CreateInstance(t, true);
            foreach (var f in Serialization.Fields(t)) f.SetValue(clone, CloneValue(f.GetValue(v), map));
            return clone;
        }
    }
}
