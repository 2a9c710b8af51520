// Stand-in for Unity's GameObject (UnityEngine): a node of the scene holding a Transform and Components.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool template, persistent;
        internal bool m_Active = true;
        /// <summary>
        /// Any int is accepted as the layer and any string as the tag here. Unity allows only
        /// layers 0 to 31 and throws when a tag that is not defined is set.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string name, bool template, bool rect)
        {
            this.name = name; this.template = template;
            if (!template) Engine.objects.Add(this);
            Attach(rect ? new RectTransform() : new Transform());
        }
        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) tr = t;
            comps.Add(c);
            if (!template) Engine.components.Add(c);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !template && !destroyed && m_Active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        // Depth first, this object first; inactive objects only when includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            l.AddRange(GetComponents<T>());
            foreach (Transform ch in tr.children) ch.go.Collect(l, includeInactive);
        }

        // Active objects only; "A/B" matches the end of an object's path, "/A/B" the whole path.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots)
            {
                GameObject g = Search(root.tr, parts, path.StartsWith("/"));
                if (g != null) return g;
            }
            return null;
        }
        static GameObject Search(Transform t, string[] parts, bool rooted)
        {
            if (!t.go.activeInHierarchy) return null;
            if (t.go.name == parts[parts.Length - 1])
            {
                Transform p = t;
                int i = parts.Length - 1;
                while (i > 0 && p.parentT != null && p.parentT.go.name == parts[i - 1]) { p = p.parentT; i--; }
                if (i == 0 && (!rooted || p.parentT == null)) return t.go;
            }
            foreach (Transform ch in t.children)
            {
                GameObject g = Search(ch, parts, rooted);
                if (g != null) return g;
            }
            return null;
        }

        // Calls the named method (no argument or one) on every component of this active object.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (Component c in comps.ToArray())
            {
                MethodInfo m = Component.FindMethod(c.GetType(), methodName, new[] { value?.GetType() ?? typeof(object) });
                if (m != null) { found = true; c.Call(m, new[] { value }); continue; }
                m = Component.FindMethod(c.GetType(), methodName, Type.EmptyTypes);
                if (m != null) { found = true; c.Call(m, null); }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
