// Stand-in for Unity's Application (UnityEngine): the save folder under HOME and Quit (ends the host through Engine.HasQuit).
using System;
using System.IO;
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".unityplayer", "Game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void Quit() => Engine.HasQuit = true;
    }
}
