// Stand-in for Unity's KeyCode (UnityEngine): the keys the host can press.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
}
