// Stand-in for Unity's Canvas and CanvasGroup: a root canvas covers the screen in pixels (its RectTransform sizeDelta is the
// screen size and its position the screen centre), kept in sync each frame by the engine loop through SyncAll.

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        void Awake() => Sync();

        void Sync()
        {
            for (var t = transform.parent; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) return;
            if (transform is not RectTransform rt) return;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        public static void SyncAll()
        {
            foreach (var c in Engine.Live<Canvas>()) c.Sync();
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
