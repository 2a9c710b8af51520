// Stand-in for the Unity player: a console host that loads the game's scenes on the engine stand-in and
// runs frames only when told, reading one command a line from stdin (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "LoadScene", new[] { "Prefab/UI_Loading" } },
        { "Game", new[] { "Prefab/Main Camera", "Prefab/Canvas", "Prefab/CreateGame" } },
    };

    public static void Main()
    {
        // Numbers are parsed and printed with '.' decimals here, whatever the machine's culture; a
        // Unity player runs under the device's own culture.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        typeof(UIManage).Assembly.GetTypes();
        Engine.SceneRoots = Scenes;
        SceneManager.LoadScene("LoadScene");
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] parts = line.Split(' ', 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            try
            {
                if (!Run(parts[0], rest)) return;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static bool Run(string command, string rest)
    {
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "wait": Engine.Run(float.Parse(rest)); break;
            case "click": Click(rest); break;
            case "type":
                int space = rest.IndexOf(' ');
                GameObject field = Find(space < 0 ? rest : rest.Substring(0, space));
                if (field) field.GetComponent<InputField>().text = space < 0 ? string.Empty : rest.Substring(space + 1);
                break;
            case "axis": Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), float.Parse(args[^1])); break;
            case "mouse": Input.SetMouse(new Vector3(float.Parse(args[0]), float.Parse(args[1]), 0), args[2] == "down"); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
            case "fps": Engine.FrameRate = float.Parse(rest); break;
            case "screen": Screen.SetSize(int.Parse(args[0]), int.Parse(args[1])); break;
            case "show": Show(); break;
            case "inspect": Inspect(rest); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + command); break;
        }
        return true;
    }

    // PATH#N picks the N-th active object on that path (1 = the first), for same-named objects such as store tiles.
    public static GameObject Find(string path)
    {
        int mark = path.LastIndexOf('#');
        GameObject go = mark < 0 ? GameObject.Find(path) : Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>())
            .Where(t => ("/" + PathOf(t)).EndsWith("/" + path.Substring(0, mark))).Skip(int.Parse(path.Substring(mark + 1)) - 1)
            .Select(t => t.gameObject).FirstOrDefault();
        if (!go) Console.WriteLine("no active object: " + path);
        return go;
    }

    public static void Click(string path)
    {
        GameObject go = Find(path);
        if (go) Click(go);
    }

    public static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button)
        {
            // The listeners are called directly, without the Button's enabled and active check, so
            // a disabled Button still fires here; in a Unity player a click reaches only an active
            // button that can be interacted with.
            button.onClick.Invoke();
            return;
        }
        IPointerClickHandler[] handlers = go.GetComponents<IPointerClickHandler>();
        if (handlers.Length == 0) Console.WriteLine("nothing to click on " + go.name);
        foreach (IPointerClickHandler handler in handlers) handler.OnPointerClick(new PointerEventData());
    }

    static string PathOf(Transform t)
    {
        return t.parent ? PathOf(t.parent) + "/" + t.name : t.name;
    }

    static void Show()
    {
        foreach (GameObject root in Engine.Roots.ToList())
        {
            if (!root.activeInHierarchy) continue;
            foreach (Text text in root.GetComponentsInChildren<Text>())
                Console.WriteLine(PathOf(text.transform) + ": " + text.text);
            foreach (InputField field in root.GetComponentsInChildren<InputField>())
                Console.WriteLine(PathOf(field.transform) + ": " + field.text);
        }
    }

    static void Inspect(string path)
    {
        GameObject go = Find(path);
        if (!go) return;
        Transform t = go.transform;
        Console.WriteLine($"{PathOf(t)} active={go.activeInHierarchy} position={t.position} rotation={t.rotation.eulerAngles} scale={t.localScale}");
        foreach (Component c in go.GetComponents<Component>())
        {
            string state = c switch
            {
                Renderer r when r is SpriteRenderer s => $"sprite={s.sprite?.name} color={s.color}",
                Renderer r => "materials=" + string.Join(",", r.materials.Select(m => m ? m.name : "null")),
                Image i => $"sprite={i.sprite?.name} color={i.color} fillAmount={i.fillAmount}",
                Text x => $"text={x.text} color={x.color}",
                AudioSource a => $"clip={a.clip?.name} playing={a.isPlaying}",
                _ => string.Empty,
            };
            Console.WriteLine("  " + c.GetType().Name + " " + state);
        }
        for (int i = 0; i < t.childCount; i++)
            Console.WriteLine("  child " + t.GetChild(i).name + (t.GetChild(i).gameObject.activeSelf ? "" : " (inactive)"));
    }
}
