// Stand-in for Unity's Component (UnityEngine): a part of a GameObject; engine messages are sent to any Component that declares them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        internal virtual bool IsEnabled => true;

        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                if (m != null) return m;
            }
            return null;
        }
        internal bool HasMessage(string msg)
        {
            var key = (GetType(), msg);
            if (!cache.TryGetValue(key, out MethodInfo m)) cache[key] = m = FindMethod(GetType(), msg, Type.EmptyTypes);
            return m != null;
        }
        // Calls a parameterless message by name if the class has it; an IEnumerator result runs as a coroutine.
        internal void Send(string msg)
        {
            if (!HasMessage(msg)) return;
            Call(cache[(GetType(), msg)], null);
        }
        internal void Call(MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(this, args);
                // A message method that returns IEnumerator always runs as a coroutine here, even
                // Awake, whereas Unity states that Awake cannot act as a coroutine.
                if (r is IEnumerator e && this is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
        }
    }
}
