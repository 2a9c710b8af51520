// Part of the Resources stand-in (UnityEngine): reads a .prefab file, this stand-in's own JSON, into a GameObject template
// that is in no scene (Instantiate makes live copies). Format of a node (all keys optional):
//   { "name": "Top",                    default: the file name (root) or "GameObject"
//     "tag": "Untagged", "layer": "UI" (layer name or number), "active": true,
//     "position": [x,y,z], "rotation": [ex,ey,ez] (euler degrees), "scale": [x,y,z]   (local values)
//     "rect": { "sizeDelta": [w,h], ... }   the node gets a RectTransform; keys are its members
//     "components": [ { "type": "Image", "color": "#FFFFFFFF", "sprite": "Image/Icon1" }, ... ],
//     "children": [ node, ... ] }
// A component's "type" is a class name (simple or full) from any loaded assembly; other keys name its fields or properties
// (any access). Values by member type: numbers, bool, string, enum (name or number), Vector2/Vector3 [x,y(,z)],
// Quaternion [ex,ey,ez], Color "#RRGGBB(AA)" or [r,g,b(,a)], Rect [x,y,w,h], arrays/List<T> from arrays, plain classes from
// objects; GameObject/Component fields "@path" (relative to the root, "@." the root; a Component field takes the component
// of that type on the node); other assets (Material, Sprite, AudioClip, GameObject prefab...) a Resources.Load path.
// A UnityEvent (Button.onClick) takes a list of persistent calls: [ { "target": "@path", "component": "SetUI", "method": "M" } ].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string name)
        {
            var opts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), opts);
            var members = new List<(object, JsonElement)>();
            GameObject root = Node(doc.RootElement, null, name, members);
            foreach (var (target, e) in members)
                foreach (JsonProperty p in e.EnumerateObject())
                    if (p.Name != "type") Set(target, p.Name, p.Value, root, file);
            return root;
        }

        static GameObject Node(JsonElement e, Transform parent, string name, List<(object, JsonElement)> members)
        {
            if (e.TryGetProperty("name", out JsonElement n)) name = n.GetString();
            bool rect = e.TryGetProperty("rect", out JsonElement r);
            var g = new GameObject(name, true, rect);
            if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            if (rect) members.Add((g.tr, r));
            if (e.TryGetProperty("tag", out JsonElement v)) g.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) g.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            if (e.TryGetProperty("active", out v)) g.m_Active = v.GetBoolean();
            if (e.TryGetProperty("position", out v)) g.tr.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) g.tr.m_LocalRotation = (Quaternion)Convert(v, typeof(Quaternion), null);
            if (e.TryGetProperty("scale", out v)) g.tr.m_LocalScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string tn = c.GetProperty("type").GetString();
                    Type t = FindType(tn);
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || typeof(Transform).IsAssignableFrom(t)) { Debug.LogError("prefab " + name + ": unknown component " + tn); continue; }
                    var comp = (Component)Activator.CreateInstance(t, true);
                    g.Attach(comp);
                    members.Add((comp, c));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Node(c, g.tr, "GameObject", members);
            return g;
        }

        // A Component class by simple or full name, engine classes first; the game's scripts (Assembly-CSharp) are loaded if need be.
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (IOException) { }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Component).Assembly ? 0 : 1))
            {
                if (a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft")) continue;
                try { t = a.GetTypes().FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name && !x.IsNested)); }
                catch (ReflectionTypeLoadException) { }
                if (t != null) break;
            }
            return types[name] = t;
        }

        static void Set(object target, string member, JsonElement v, GameObject root, string file)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, All);
                if (f != null) { f.SetValue(target, Convert(v, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(member, All);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(v, p.PropertyType, root)); return; }
            }
            Debug.LogError(file + ": no member " + member + " on " + target.GetType().Name);
        }

        static float F(JsonElement a, int i, float def = 0) => i < a.GetArrayLength() ? a[i].GetSingle() : def;

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (t == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
            if (t == typeof(Quaternion)) return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
            if (t == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (t == typeof(Color)) return v.ValueKind == JsonValueKind.Array ? new Color(F(v, 0), F(v, 1), F(v, 2), F(v, 3, 1)) : Hex(v.GetString());
            if (typeof(UnityEvent).IsAssignableFrom(t))
            {
                var ev = (UnityEvent)Activator.CreateInstance(t);
                foreach (JsonElement c in v.EnumerateArray()) ev.persistentCalls.Add((PersistentCall)Convert(c, typeof(PersistentCall), root));
                return ev;
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                for (int i = 0; i < a.Length; i++) a.SetValue(Convert(v[i], et, root), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement c in v.EnumerateArray()) l.Add(Convert(c, t.GetGenericArguments()[0], root));
                return l;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string s = v.GetString();
                if (!s.StartsWith("@")) return Resources.Load(s, t) ?? Missing(s);
                Transform node = s == "@." ? root.tr : root.tr.Find(s.Substring(1));
                if (node == null) return Missing(s);
                return t == typeof(GameObject) ? node.go : node.go.GetComponent(t) ?? Missing(s + " " + t.Name);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject()) Set(o, p.Name, p.Value, root, "prefab " + root.name);
                return o;
            }
            throw new FormatException("prefab value " + v.GetRawText() + " for " + t.Name);
        }

        static Object Missing(string what) { Debug.LogError("prefab: missing " + what); return null; }

        static Color Hex(string s)
        {
            s = s.TrimStart('#');
            float C(int i) => i + 2 <= s.Length ? int.Parse(s.Substring(i, 2), NumberStyles.HexNumber) / 255f : 1;
            return new Color(C(0), C(2), C(4), C(6));
        }
    }
}
