// The engine loop that Unity's player runs (not a Unity API): the host and tests drive frames through it.
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, string[]> SceneRoots = new Dictionary<string, string[]>();
        public static float FrameRate = 60;
        public static bool HasQuit;
        public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && o.tr.parentT == null).ToList();

        internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }
        internal static double now;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        /// <summary>
        /// Each frame advances game time by exactly 1/FrameRate, so Time.deltaTime stays constant,
        /// unlike in Unity, where it changes from frame to frame.
        /// </summary>
        public static void Frame()
        {
            Screen.ApplyPending();
            SceneManagement.SceneManager.ApplyPending();
            float dt = 1 / FrameRate;
            Time.frameCount++;
            Time.deltaTime = dt;
            now += dt;
            Time.time = (float)now;
            foreach (Component c in components.ToArray())
                if (!c.started && c.onEnabled && !c.destroyed) { c.started = true; c.Send("Start"); }
            // Rigidbody.StepAll gets one call per frame with the frame's delta, and no FixedUpdate
            // or LateUpdate message is sent. Unity runs FixedUpdate on its own fixed timestep and
            // LateUpdate after Update.
            Rigidbody.StepAll(dt); AI.NavMeshAgent.StepAll(dt); AudioSource.StepAll(dt); Canvas.SyncAll();
            foreach (Component c in components.ToArray())
                if (c.started && c.onEnabled && !c.destroyed) c.Send("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || now + 1e-6 < i.due) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                i.owner.CallByName(i.method);
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.done = true;
                else if (r.Ready()) r.Step();
            }
            routines.RemoveAll(r => r.done);
            // OnGUI is sent once per frame here, whereas Unity may call it several times a frame,
            // once for each GUI event.
            foreach (Component c in components.ToArray())
                if (c.onEnabled && !c.destroyed) c.Send("OnGUI");
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            Compact();
            Input.EndFrame();
            SceneManagement.SceneManager.EndFrame();
        }

        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end && !HasQuit) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.tr.parentT == null) DestroyNow(g);
            objects.Clear(); components.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            now = 0; Time.time = 0; Time.frameCount = 0; FrameRate = 60; Time.deltaTime = 1 / FrameRate; HasQuit = false;
            SceneManagement.SceneManager.Clear(); Input.Clear(); Screen.Clear(); Resources.cache.Clear();
        }

        // Awake once, then OnEnable, for a component of an object active in the hierarchy.
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; c.Send("Awake"); }
            Refresh(c);
        }
        // Sends OnEnable/OnDisable when a woken component's active-and-enabled state changed.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || !c.awoken) return;
            bool active = c.go.activeInHierarchy, want = active && c.IsEnabled;
            if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (want && !c.onEnabled) { c.onEnabled = true; c.Send("OnEnable"); }
            else if (!want && c.onEnabled) { c.onEnabled = false; c.Send("OnDisable"); }
        }
        internal static void WakeTree(GameObject g) { if (g.activeInHierarchy) Propagate(g, true); }
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy != was) Propagate(g, !was);
        }
        static void Propagate(GameObject g, bool on)
        {
            if (g.activeInHierarchy != on) return;
            foreach (Component c in g.comps.ToArray()) if (on) Wake(c); else Refresh(c);
            foreach (Transform t in g.tr.children.ToArray()) Propagate(t.go, on);
        }
        static void Subtree(GameObject g, List<GameObject> list) { list.Add(g); foreach (Transform t in g.tr.children) Subtree(t.go, list); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (o is Component c)
            {
                Finish(new[] { c });
                c.go.comps.Remove(c);
                return;
            }
            if (!(o is GameObject g)) { o.destroyed = true; return; }
            var nodes = new List<GameObject>();
            Subtree(g, nodes);
            Finish(nodes.SelectMany(n => n.comps).ToArray());
            foreach (GameObject n in nodes) n.destroyed = true;
            g.tr.parentT?.children.Remove(g.tr);
            g.tr.parentT = null;
        }
        static void Finish(Component[] cs)
        {
            foreach (Component c in cs) if (c.onEnabled) { c.onEnabled = false; c.Send("OnDisable"); }
            foreach (Component c in cs) if (c.awoken) c.Send("OnDestroy");
            foreach (Component c in cs)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            }
        }
        // Components of type T that are not destroyed and whose object is active in the hierarchy, in creation order.
        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
    }
}
