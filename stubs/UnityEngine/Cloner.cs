// Part of the Object.Instantiate stand-in (UnityEngine): deep copy of a GameObject hierarchy. Every component's public and
// [SerializeField] fields of serializable types are copied; references into the copied hierarchy are remapped (lists and
// arrays are new; [Serializable] classes and UnityEngine classes such as UnityEvent are copied member by member).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    /// <summary>
    /// Only a GameObject or a Component can be cloned here; anything else throws
    /// NotSupportedException. Unity's Instantiate also copies other Objects, such as a
    /// ScriptableObject.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, string rootName = null, bool wake = true)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Node(src, null, map);
            foreach (var kv in map)
                if (kv.Key is Component c) CopyFields(c, kv.Value, typeof(Component), map, 0);
            root.name = rootName ?? src.name + "(Clone)";
            if (wake) Engine.WakeTree(root);
            return (Object)map[original];
        }

        static GameObject Node(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false, src.tr is RectTransform) { tag = src.tag, layer = src.layer, m_Active = src.m_Active };
            map[src] = g;
            if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            foreach (Component c in src.comps)
            {
                Component n = c is Transform ? g.tr : (Component)Activator.CreateInstance(c.GetType(), true);
                if (n != g.tr) g.Attach(n);
                map[c] = n;
            }
            foreach (Transform ch in src.tr.children) Node(ch.go, g.tr, map);
            return g;
        }

        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        // A plain class that Unity serializes member by member: [Serializable] (outside System) or an engine class.
        static bool Plain(Type t)
        {
            if (!t.IsClass || t.IsArray || t.IsGenericType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System"));
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
        }

        static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            // A null field of a [Serializable] class stays null in the copy here, whereas Unity's
            // serializer gives the copy a new default instance of that class.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
            if (v is Array a)
            {
                Type et = a.GetType().GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), et, map, depth), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                Type et = v.GetType().GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Copy(e, et, map, depth));
                return n;
            }
            // Plain objects nested seven levels down are not copied here: the clone shares them
            // with the original. Unity serializes such objects by value.
            if (depth >= 7 || !Plain(v.GetType())) return v;
            object c;
            try { c = Activator.CreateInstance(v.GetType(), true); } catch (MissingMethodException) { return v; }
            CopyFields(v, c, typeof(object), map, depth + 1);
            return c;
        }
    }
}
