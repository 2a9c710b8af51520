// Stand-in for Unity's Resources (UnityEngine): loads assets from the program's Resources folder by path without extension:
// .prefab -> GameObject template (PrefabLoader), .json -> TextAsset, .mat -> Material, .png -> Sprite, .wav -> AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly (string ext, Type type)[] kinds =
            { (".prefab", typeof(GameObject)), (".json", typeof(TextAsset)), (".mat", typeof(Material)), (".png", typeof(Sprite)), (".wav", typeof(AudioClip)) };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var (ext, type) in kinds)
            {
                if (!systemTypeInstance.IsAssignableFrom(type)) continue;
                string file = Path.Combine(Root, path + ext);
                if (cache.TryGetValue(file, out Object o) && !Object.Dead(o)) return o;
                if (!File.Exists(file)) continue;
                string name = Path.GetFileName(path);
                // A .mat or .png file gives an asset holding only its name, with the file contents
                // unread, unlike Unity, which loads the material's properties and the image.
                o = ext switch
                {
                    ".prefab" => PrefabLoader.Load(file, name),
                    ".json" => new TextAsset(File.ReadAllText(file)) { name = name },
                    ".mat" => new Material(name),
                    ".png" => new Sprite(name),
                    _ => AudioClip.FromWav(name, File.ReadAllBytes(file)),
                };
                return cache[file] = o;
            }
            return null;
        }
    }
}
