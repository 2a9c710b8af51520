// Stand-in for Unity's Debug (UnityEngine): log lines to the console; errors prefixed "ERROR: ", warnings "WARNING: ".
using System;
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
