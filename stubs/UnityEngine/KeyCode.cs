// Stand-in for Unity's KeyCode (UnityEngine): the keys the host can press.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }
}
