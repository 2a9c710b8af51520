// Stand-in for Unity's Input (UnityEngine): axes, mouse and key presses set by the host or tests.
using System.Collections.Generic;
namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool mouseDown;
        public static Vector3 mousePosition { get; private set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Only button 0 can read as down here; buttons 1 and 2 always read false, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMouse(Vector3 position, bool down) { mousePosition = position; mouseDown = down; }
        public static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();
        internal static void Clear() { axes.Clear(); pressed.Clear(); mouseDown = false; mousePosition = Vector3.zero; }
    }
}
