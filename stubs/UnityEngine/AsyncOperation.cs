// Stand-in for Unity's AsyncOperation (UnityEngine): progress of an asynchronous scene load, advanced by the Engine.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
