// Test harness: a fresh program start (new HOME, engine and the game's statics reset) up to the start menu, as the host does it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected const string Menu = "Canvas/UI_StartUI/Other/";
    protected readonly string Home = Path.Combine(Path.GetTempPath(), "gt" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter oldOut = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(Log);
        Boot();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(oldOut);
        Directory.Delete(Home, true);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    // A program start with the profile in HOME, run until the start menu is up.
    protected static void Boot(bool untilMenu = true)
    {
        Engine.Reset();
        typeof(GameAccountCahche).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ShowFPS.IsChangeRatio = false;
        MyDebug.isShow = false;
        Engine.SceneRoots = Program.Scenes;
        SceneManager.LoadScene("LoadScene");
        if (untilMenu) RunUntil(() => StartUI.instance);
    }

    // The next menu, as Continue after a match opens it.
    protected static void NextMenu()
    {
        LoadingUI.LoadScene("Game");
        Engine.Frame();
        RunUntil(() => StartUI.instance);
    }

    protected static void RunUntil(Func<bool> done, float seconds = 10)
    {
        for (float t = 0; !done(); t += 1 / Engine.FrameRate)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Frame();
        }
    }

    protected static GameCacheInfo Profile => GameAccountCahche.GetInstance().GameCacheInfo;
    protected static GameCache Tables => GameCache.GetInstance();
    protected static PlayerManage PM => PlayerManage.GetInstance();
    protected static Player Main => (Player)PM.MainPlayer;
    protected static GameCacheInfo Saved => LitJson.JsonMapper.ToObject<GameCacheInfo>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameCacheInfo.json")));

    protected static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go, "no active object " + path);
        return go;
    }

    protected static void Click(string path)
    {
        Find(path);
        Program.Click(path);
    }

    protected static string Text(string path) => Find(path).GetComponent<Text>().text;

    protected static T[] All<T>() where T : Component =>
        Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToArray();

    // Start button pressed, then the 5-second countdown until the match runs.
    protected static void StartMatch(string name = null)
    {
        if (name != null) Find(Menu + "PlayerName").GetComponent<InputField>().text = name;
        Click(Menu + "StartBtn");
        RunUntil(() => CreateGame.Instance.IsStartGame, 6);
        Engine.Frame();
    }

    // Bots kept still and out of the way (their AI off, far from the start).
    protected static void ParkBots()
    {
        for (int i = 0; i < PM.OtherPlayerList.Count; i++)
        {
            PM.OtherPlayerList[i].GetComponent<BaseAI>().isAlive = false;
            PM.OtherPlayerList[i].GetComponent<BaseAI>().navMesh.ResetPath();
            PM.OtherPlayerList[i].transform.position = new Vector3(-40 + 4 * i, 0, 40);
        }
    }

    // Where the player's (or a bot's) middle eat probe is, so a target put there is in its mouth.
    protected static Vector3 Mouth(BasePlayer p) => p.transform.Find("EatArea/Probe_5").position;
}
