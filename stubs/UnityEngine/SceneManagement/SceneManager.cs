// Stand-in for Unity's SceneManager and Scene (UnityEngine.SceneManagement): a scene is the list of prefabs Engine.SceneRoots names.
using System.Collections.Generic;
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "", pending;
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName)
        {
            if (!Known(sceneName)) return;
            pending = sceneName;
            loads.Clear();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName)) return null;
            var op = new AsyncOperation { scene = sceneName };
            loads.Add(op);
            return op;
        }
        /// <summary>
        /// Returns an already finished operation and unloads nothing, whatever the name; Unity
        /// destroys the named scene's objects over the following frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation { progress = 1, isDone = true };
        static bool Known(string n)
        {
            if (Engine.SceneRoots.ContainsKey(n)) return true;
            Debug.LogError("Scene '" + n + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }
        internal static void ApplyPending()
        {
            if (pending != null) { string n = pending; pending = null; Load(n); return; }
            AsyncOperation op = loads.Find(o => o.progress >= 0.9f && o.allowSceneActivation);
            if (op == null) return;
            loads.Remove(op);
            Load(op.scene);
            op.progress = 1;
            op.isDone = true;
        }
        internal static void EndFrame() { foreach (AsyncOperation o in loads) o.progress = 0.9f; }
        static void Load(string n)
        {
            foreach (GameObject g in Engine.Roots) if (!g.persistent) Engine.DestroyNow(g);
            Engine.Compact();
            active = n;
            var roots = new List<GameObject>();
            foreach (string path in Engine.SceneRoots[n])
            {
                var t = Resources.Load(path) as GameObject;
                if (t == null) Debug.LogError("Scene " + n + ": no prefab " + path);
                else roots.Add((GameObject)Cloner.Clone(t, t.name, false));
            }
            foreach (GameObject g in roots) Engine.WakeTree(g);
        }
        internal static void Clear() { active = ""; pending = null; loads.Clear(); }
    }
}
