// Stand-in for Unity's UnityEvent (UnityEngine.Events): runtime listeners plus persistent calls set in a prefab. A persistent
// call names a target GameObject, a component type name on it and a method without arguments, invoked by reflection.
// Persistent calls run first, then the runtime listeners. Instantiate copies and remaps persistentCalls, not the listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string component, method;
    }

    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var p in persistentCalls.ToArray())
                if (p.target != null)
                    foreach (var c in p.target.GetComponents<Component>())
                        if (Find(c.GetType(), p) is MethodInfo m) { m.Invoke(c, null); break; }
            foreach (var l in listeners.ToArray()) l();
        }

        static MethodInfo Find(Type type, PersistentCall p)
        {
            bool match = false;
            for (var t = type; t != null; t = t.BaseType) match |= t.Name == p.component;
            for (var t = type; match && t != null; t = t.BaseType)
                if (t.GetMethod(p.method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) is MethodInfo m) return m;
            return null;
        }
    }
}
